/// <summary>
/// Holds, as static strings spelled like their own field names, the keys under which the profile's
/// settings and scores are stored. A renamed field keeps its key. A changed string leaves any
/// values saved under the old key unreachable.
/// </summary>
public class DatasProfile
{
    public static readonly string FLIP_VIRTUAL_CONTROL = "FLIP_VIRTUAL_CONTROL";
    public static readonly string SOUND_MUTE = "SOUND_MUTE";
    public static readonly string USER_NAME = "USER_NAME";
    public static readonly string LAST_LIST_SELECTED = "LAST_LIST_SELECTED";
    public static readonly string RUNNING_DISTANCE_BEST = "RUNNING_DISTANCE_BEST";
    public static readonly string RUNNING_DISTANCE_LAST_WRITE = "RUNNING_DISTANCE_LAST_WRITE";
    public static readonly string SPLATTE_COUNT_CURENT = "SPLATTE_COUNT_CURENT";
    public static readonly string SPLATTE_COUNT_BEST = "SPLATTE_COUNT_BEST";
    public static readonly string SPLATTE_COUNT_LAST_WRITE = "SPLATTE_COUNT_LAST_WRITE";
    public static readonly string ROOF_DISTANCE_BEST = "ROOF_DISTANCE_BEST";
    public static readonly string ROOF_DISTANCE_LAST_WRITE = "ROOF_DISTANCE_LAST_WRITE";
}
