/// <summary>
/// Five vehicle types, from Bike (0) to SuperBike (4).
/// </summary>
public enum VehicleType
{
    Bike,
    Vespa,
    Chopper,
    MotoX,
    SuperBike
}
