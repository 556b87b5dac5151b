using System;
using System.Collections.Generic;

/// <summary>
/// Moves every flying bullet of the weapons once per frame (the player drives it, also after its
/// death, so shots in the air go on).
/// </summary>
[Serializable]
public class BulletsManager
{
	private static List<bullet> s_bullets = new List<bullet>();

	public static void AddBullet(bullet _bullet)
	{
		if (!s_bullets.Contains(_bullet))
		{
			s_bullets.Add(_bullet);
		}
	}

	public static void UpdateInternalAll()
	{
		int i = 0;
		while (i < s_bullets.Count)
		{
			bullet b = s_bullets[i];
			// Bullets that hit, ran out or went with their scene leave the list.
			if (!b || !b.gameObject.active)
			{
				s_bullets.RemoveAt(i);
				continue;
			}
			b.UpdateInternal();
			i++;
		}
	}
}
