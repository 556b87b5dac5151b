using UnityEngine;

[System.Serializable]
public class bonus : MonoBehaviour
{
	public AudioSource sound_pick;
	/// <summary>
	/// Added to the player's static coin total on pickup; zero grants no coins.
	/// </summary>
	public int coins = 0;

	// statics
	public static GameObject s_bonus_1;
	public static GameObject s_bonus_health;
	public static GameObject s_bonus_life;
	public static GameObject s_bonus_weapon;
	public static GameObject s_bonus_coin_10;
	public static GameObject s_bonus_coin_50;
	public static GameObject s_bonus_coin_100;
	public static GameObject s_bonus_coin_200;
	public static GameObject s_bonus_bomb;

	public virtual void OnPickUp()
	{
		if(sound_pick)
		{
			// Stopping first restarts the clip when another pickup happens while it is still
			// playing.
			sound_pick.Stop();
			sound_pick.Play();
		}
		
		if( coins != 0)
			player_controller.s_player_coins += coins;

	}
	
	public static void SpawnGroundBonus(eBonusType bonus_type, Vector3 spawn_pos)
	{
		// Passes true as the third argument, and skips the coroutine path that SpawnBonus uses for
		// boss types.
		BonusManager.s_instance.SpawnBonus(bonus_type, spawn_pos, true, false);	
	}
	
	public static void SpawnBonus(eBonusType bonus_type, Vector3 spawn_pos)
	{		
		if( bonus_type == eBonusType.BONUS_BOSS_5 || bonus_type == eBonusType.BONUS_BOSS_10 )
		{
			// Boss rewards run as a coroutine on the manager singleton instead of one direct
			// SpawnBonus call.
			BonusManager.s_instance.StartCoroutine_Auto( BonusManager.s_instance.SpawnMultiBonus(bonus_type, spawn_pos) );
		}
		else
		{
			BonusManager.s_instance.SpawnBonus(bonus_type, spawn_pos, false, false);
		}
	}
}
