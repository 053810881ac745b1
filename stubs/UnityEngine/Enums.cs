// Stand-in for Unity's enums the scripts use (SendMessageOptions, RuntimePlatform, ScreenOrientation).
namespace UnityEngine {
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
}
