/// <summary>
/// One car's progress in the race ranking of Base_GameLogic_NEW: the lap markers it has passed in
/// all (-1 before the first; thirteen a lap), its car number and its rank (index) before the last
/// sort. Sorting puts the car with the most markers first; cars level on markers keep their order.
/// </summary>
[System.Serializable]
public class CarLapInfo : System.IComparable
{
    public int markersPassed;
    public int carNo;
    public int index;

    public int NumLapsCompleted()
    {
        return markersPassed / Base_GameLogic_NEW.maxNoOfMarkers;
    }

    public int CompareTo(object other)
    {
        CarLapInfo o = (CarLapInfo)other;
        if (markersPassed != o.markersPassed) return o.markersPassed.CompareTo(markersPassed);
        return index.CompareTo(o.index);
    }
}
