/*
 * Screen orientation helpers: one blocks both portrait autorotations, and one matches the screen
 * to the device's landscape side on iOS.
 */
using UnityEngine; 

public static class iPhone { 
    public static void disableKeyboardRotation () { 
        Screen.autorotateToPortrait = false; 
        Screen.autorotateToPortraitUpsideDown = false; 
    } 

    public static void setScreenCanDarken (bool val) {} 

    public static void CheckLandscapeOrientation () { 
        if (Application.platform == RuntimePlatform.IPhonePlayer) { 
            // Face-up, portrait or unknown orientations leave the screen unchanged.
            if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) { 
                Screen.orientation = ScreenOrientation.LandscapeRight; 
            } else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) { 
                Screen.orientation = ScreenOrientation.LandscapeLeft;  
            } 
        } 
    } 
} 
