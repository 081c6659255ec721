/// <summary>
/// A cell of the ball grid: x is the row and y the column. Two cells are equal when both match,
/// so List.Contains finds a cell already queued.
/// </summary>
public class Tuple
{
    public int x;
    public int y;

    public Tuple(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public override bool Equals(object obj)
    {
        Tuple other = obj as Tuple;
        if (other == null)
        {
            return false;
        }
        return x == other.x && y == other.y;
    }

    public override int GetHashCode()
    {
        return x * 31 + y;
    }
}
