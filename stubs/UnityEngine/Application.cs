// Stand-in for Unity's Application: scene loading through Engine, the platform named by PLAYER_PLATFORM (WindowsPlayer when unset), OpenURL and Quit recorded.
namespace UnityEngine {
public static class Application {
	public static int loadedLevel { get; internal set; }
	public static string loadedLevelName { get; internal set; }
	public static RuntimePlatform platform { get { return System.Enum.TryParse(System.Environment.GetEnvironmentVariable("PLAYER_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.WindowsPlayer; } }
	public static int targetFrameRate { get; set; }
	public static void LoadLevel(int index) { Engine.requestLevel(index); }
	public static void LoadLevel(string name) { int i = Engine.levelIndex(name); if (i >= 0) Engine.requestLevel(i); }
	public static void OpenURL(string url) { Engine.openedUrl = url; }
	public static void Quit() { Engine.quitRequested = true; }
}
}
