/*
 * Static helpers that forward messages unchanged to Unity's Debug log, warning and error calls.
 */
using UnityEngine;

public class Logger

{

	

	public Logger ()
	{

	}

	public static void Log(string log)
	{
		Debug.Log (log);

	}

	public static void LogWarning(string log)
	{
		Debug.LogWarning (log);
	}

	public static void LogError(string log)
	{
		Debug.LogError (log);
	}
	


}
