// Stand-in for UnityScript's runtime (UnityScript.Lang): the growable untyped Array of the
// converted scripts, the `.length` extension and the builtins they call.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }

		public Array(IEnumerable items)
		{
			foreach (object o in items) InnerList.Add(o);
		}

		public Array(params object[] items) : this((IEnumerable)items) { }

		public int length
		{
			get { return InnerList.Count; }
			set
			{
				while (InnerList.Count > value) InnerList.RemoveAt(InnerList.Count - 1);
				while (InnerList.Count < value) InnerList.Add(null);
			}
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set { InnerList[index] = value; }
		}

		public void Add(object value) { InnerList.Add(value); }

		public int push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		public int Push(object value) { return push(value); }

		public object pop()
		{
			object last = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return last;
		}

		public object Pop() { return pop(); }

		public object shift()
		{
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		public object Shift() { return shift(); }

		public int Unshift(params object[] items)
		{
			InnerList.InsertRange(0, items);
			return InnerList.Count;
		}

		public int unshift(params object[] items) { return Unshift(items); }

		public void RemoveAt(int index, bool unused) { InnerList.RemoveAt(index); }

		public void Remove(object item) { InnerList.Remove(item); }

		public void Insert(int index, object item) { InnerList.Insert(index, item); }

		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++) result.SetValue(InnerList[i], i);
			return result;
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
		public static int get_length(ICollection c) { return c.Count; }
		public static int get_length(string s) { return s.Length; }
	}

	public static class UnityBuiltins
	{
		/// <summary>parseInt of UnityScript: the leading integer of a string (0 when none).</summary>
		public static int parseInt(string value)
		{
			if (value == null) return 0;
			string s = value.Trim();
			int end = 0;
			if (end < s.Length && (s[end] == '-' || s[end] == '+')) end++;
			while (end < s.Length && char.IsDigit(s[end])) end++;
			int result;
			return int.TryParse(s.Substring(0, end), out result) ? result : 0;
		}

		public static int parseInt(float value) { return (int)value; }

		public static float parseFloat(string value)
		{
			float result;
			return float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : float.NaN;
		}
	}

	public static class UnityRuntimeServices
	{
		/// <summary>Writes a loop variable back into the collection being enumerated: for the
		/// enumerators that UnityScript loops use (a Transform's children), nothing changes.</summary>
		public static void Update(IEnumerator e, object value) { }
	}
}
