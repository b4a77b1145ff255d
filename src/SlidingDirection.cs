/// <summary>
/// Four sliding directions, with eLeft fixed at zero and the rest following in order.
/// </summary>
public enum SlidingDirection
{
    eLeft = 0,
    eRight,
    eUp,
    eDown
}
