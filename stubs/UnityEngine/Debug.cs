// Stand-in for Unity's Debug (log to standard error), UnityException and Gizmos (drawn nowhere).
using System;
namespace UnityEngine {
public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
	public static void Log(object message, Object context) { Log(message); }
	public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
	public static void LogWarning(object message, Object context) { LogWarning(message); }
	public static void LogError(object message) { Engine.errors++; Console.Error.WriteLine("Error: " + message); }
	public static void LogError(object message, Object context) { LogError(message); }
	public static void LogException(Exception e) { LogError(e); }
}
public class UnityException : Exception { public UnityException(string message) : base(message) { } }
public static class Gizmos {
	public static Color color { get; set; }
	/// <summary>
	/// These draw nothing here; Unity draws them in the Scene view when called from OnDrawGizmos.
	/// </summary>
	public static void DrawLine(Vector3 from, Vector3 to) { }
	public static void DrawWireCube(Vector3 center, Vector3 size) { }
	public static void DrawWireSphere(Vector3 center, float radius) { }
}
}
