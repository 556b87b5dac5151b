/// <summary>Fixed sizes of the racing title.</summary>
public static class Consts
{
    /// <summary>The most cars in a race: the results screens have a row for eight.</summary>
    public const int MAX_NUM_CARS = 8;
}
