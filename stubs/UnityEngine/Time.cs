// Stand-in for Unity's Time on a simulated clock (Engine.frameTime per frame, scaled by timeScale).
namespace UnityEngine {
public static class Time {
	internal static double now, real, levelStart;
	static float scale = 1;
	public static float time { get { return (float)now; } }
	public static float deltaTime { get; private set; }
	public static float fixedDeltaTime { get; set; }
	public static float realtimeSinceStartup { get { return (float)real; } }
	public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
	public static int frameCount { get; private set; }
	public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
	/// <summary>
	/// A fixedDeltaTime the game sets is overwritten here each frame; Unity keeps it as set.
	/// </summary>
	internal static void advance() { frameCount++; fixedDeltaTime = deltaTime = Engine.frameTime * scale; now += deltaTime; real += Engine.frameTime; }
	internal static void reset() { now = real = levelStart = 0; frameCount = 0; scale = 1; fixedDeltaTime = deltaTime = Engine.frameTime; }
}
}
