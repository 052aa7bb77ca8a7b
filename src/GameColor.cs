/// <summary>
/// The colours of stations, gauges and the repair ray. Values 0 to 2 index the gauge arrays.
/// </summary>
public enum GameColor
{
    Red,
    Green,
    Blue
}
