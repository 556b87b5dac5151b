/*
 * Holds one shop entry's text, weapon slot and upgrade levels, textures, price and lock state with
 * its unlock condition, as a serializable plain data class.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopData
{
    public string button_name;
    public string item_name;
    public string description;

    public int weapon_slot;
    public int weapon_update;
    public int max_update;

    public Texture item_texture;
    public Texture item_icon;

    public int price;

    public bool locked;
    public bool locked_new;
    public string locked_button_name;
    public string locked_description;
    public eEnemyType locked_condition_enemy;
    public int locked_condition_cnt;
    public float unlock_progress;

    public ShopData()
    {
        // Sets the unlock-condition enemy to ET_NONE explicitly instead of relying on the enum's
        // default value.
        locked_condition_enemy = eEnemyType.ET_NONE;
    }
}
