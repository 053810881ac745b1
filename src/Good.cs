/// <summary>
/// Cargo kinds: trade goods Sugar to Silk, then three ammunition shots.
/// </summary>
public enum Good
{
    Sugar = 0,
    Coffee = 1,
    Rum = 2,
    Tobacco = 3,
    Spices = 4,
    Silk = 5,
    Knippel = 6,
    Carcass = 7,
    Bomb = 8
}
