/// <summary>
/// The eight straight directions a word runs in (N is up, so Y decreases), then C, a winding path.
/// </summary>
public enum Direction
{
    W,
    S,
    E,
    N,
    Sw,
    Nw,
    Se,
    Ne,
    C
}
