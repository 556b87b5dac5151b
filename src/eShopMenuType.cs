/// <summary>
/// Page of the shop.
/// </summary>
[System.Serializable]
public enum eShopMenuType
{
	SHOP_MENU_MAIN
}
