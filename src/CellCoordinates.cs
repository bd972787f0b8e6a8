/// <summary>
/// Grid cell position as integer row and column; a default value is (0, 0).
/// </summary>
public struct CellCoordinates
{
    public int row;
    public int col;
}
