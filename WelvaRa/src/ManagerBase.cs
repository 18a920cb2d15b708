/*
 * Gives each derived manager its own Statements and Logger instances, created at construction.
 */
using WelvaRa.Engine.Xml.Interfaces;

public class ManagerBase
{
    protected readonly IStatements statments;
    protected readonly ILogger logger;

    public ManagerBase()
    {
        statments = new Statements();
        logger = new Logger();
    }
}
