/*
 * Logging contract with separate methods for plain messages and errors.
 */
namespace WelvaRa.Engine.Xml.Interfaces
{
    public interface ILogger
    {
        void Log(string msg);
        void LogError(string msg);
    }
}
