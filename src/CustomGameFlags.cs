/// <summary>
/// Bit-flag options for a custom game; each value occupies its own bit, so options combine with
/// bitwise OR.
/// </summary>
[System.Flags]
public enum CustomGameFlags
{
    eBlackTiles = 1 << 0,
    eWhiteTiles = 1 << 1, 
    eTraps = 1 << 2,
    e55 = 1 << 3
}
