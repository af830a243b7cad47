/// <summary>
/// Holds the tag name "Guy" that Program puts on the guy object.
/// </summary>
public class Tags
{
    public static readonly string GUY = "Guy";
}
