/// <summary>
/// The cover an AI point belongs to: the cover object's name and layer, and the point's index at
/// that cover.
/// </summary>
public struct Blindage
{
    public string name;
    public int layer;
    public int point;
}
