 /*
  * On start, keeps the screen awake and turns off portrait autorotation.
  */
 using UnityEngine; 

public class GameSetting : MonoBehaviour 
{ 
    void Start() { 
        iPhone.setScreenCanDarken(false); 
        iPhone.disableKeyboardRotation(); 
        Screen.sleepTimeout = -1; 
    } 
} 
