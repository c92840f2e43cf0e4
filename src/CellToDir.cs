/// <summary>
/// Names up, down, left and right as the values 0 to 3.
/// </summary>
public enum CellToDir
{
    up,
    down,
    left,
    right,
}
