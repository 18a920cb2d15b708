/// <summary>
/// Match3 event.
/// </summary>
public class Match3Event
{
    /// <summary>
    /// Type of the event.
    /// </summary>
    public Match3EventType EventType;

    /// <summary>
    /// Event arguments.
    /// </summary>
    public object EventArgs;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="eventType">Type of the event.</param>
    /// <param name="o">Event arguments.</param>
    public Match3Event(Match3EventType eventType, object o)
    {
        // EventArgs holds a List<Point>, a Dictionary<Point, Match3ItemType> or null, depending on
        // EventType.
        EventType = eventType;
        EventArgs = o;
    }
}
