using UnityEngine;

/// <summary>
/// Log helpers, written through UnityEngine.Debug.
/// </summary>
public static class EzDebug {

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LOG_WARN(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LOG_ERR(string message)
	{
		Debug.LogError(message);
	}
}
