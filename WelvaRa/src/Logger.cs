/*
 * Sends engine log messages to Unity's console, printing ordinary logs only when logger debugging
 * is on.
 */
using UnityEngine;
using WelvaRa.Engine.Xml.Interfaces;

/// <summary>
/// Logger.
/// </summary>
public class Logger : ILogger
{
  public void Log(string msg)
  {
		if (DebugEngine.ShowLoggerLogs) {
      Debug.Log(msg);
    }
  }
  
  public void LogError(string msg)
  {
    Debug.LogError(msg);
  }
}
