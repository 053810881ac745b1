// Stand-in for Unity's Screen (a 1280x720 landscape screen) and SystemInfo.
namespace UnityEngine {
public static class Screen {
	/// <summary>
	/// Always 1280 wide and 720 high, whatever the display, unlike Unity's real screen size.
	/// </summary>
	public static int width { get { return 1280; } }
	public static int height { get { return 720; } }
	public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	public static bool autorotateToPortrait { get; set; }
	public static bool autorotateToPortraitUpsideDown { get; set; }
	public static int sleepTimeout { get; set; }
}
public static class SystemInfo {
	public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
}
}
