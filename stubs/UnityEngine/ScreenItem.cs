// Part of the stand-in for the Unity engine, not a Unity class: how a drawn component describes
// itself when the host prints the screen (GUIText, GUITexture, and the EZ GUI stand-ins).
using System.Globalization;

namespace UnityEngine
{
	public interface IScreenItem
	{
		/// <summary>A line for the printed screen, or null when nothing shows.</summary>
		string ScreenText();
	}

	public static class ScreenItem
	{
		public static string Describe(Component c)
		{
			IScreenItem item = c as IScreenItem;
			if (item == null || (c is Behaviour && !((Behaviour)c).enabled)) return null;
			return item.ScreenText();
		}

		/// <summary>A rect measured from the bottom of the screen (GUIElement, Input.mousePosition)
		/// in GUI coordinates, measured from the top, as the host prints and clicks.</summary>
		public static Rect FromBottom(Rect r) { return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height); }

		public static string Format(string kind, Rect r, string text, Object texture)
		{
			string s = string.Format(CultureInfo.InvariantCulture, "{0} [{1:0},{2:0} {3:0}x{4:0}]", kind, r.x, r.y, r.width, r.height);
			if (!string.IsNullOrEmpty(text)) s += " \"" + text + "\"";
			if (texture != null) s += " <" + texture.name + ">";
			return s;
		}
	}
}
