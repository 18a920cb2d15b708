/// <summary>
/// Switches for the optional debug logs: Logger messages, Statements calls, common game events and
/// resource paths. Each is off by default.
/// </summary>
public class DebugEngine
{
    public static bool ShowLoggerLogs = false;

    public static bool ShowStatementsLogs = false;

    public static bool ShowCommonLogs = false;

    public static bool ShowResourcesLogs = false;
}
