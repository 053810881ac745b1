/*
 * Difficulty picker: nearly freezes time while shown, stores 0, 1 or 2 for Easy, Normal or Hard in
 * the controller, and starts a new game; OnDisable restores normal time.
 */
using UnityEngine;

public class ControllerSelectDifficult : GuiControllerState {
    protected override void Start() {
        base.Start();

        Time.timeScale = 0.001f;
    }

    protected override void OnDisable() {
        base.OnDisable();
        Time.timeScale = 1;
    }

    protected override void normalGui(Rect bounds) {
		base.normalGui(bounds);
		
        GUI.DrawTexture(bounds, textureQuest);
		// Flexible spaces spread the three buttons evenly down the area inset 100 from the quest
		// texture.
		GUILayout.BeginArea(bounds.Inset(100));
		
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Easy", "ButtonBig")) {
			PlayTap();
			controller.difficult = 0;
			exit();
		}
		GUILayout.FlexibleSpace();
		
		if (GUILayout.Button("Normal", "ButtonBig")) {
			PlayTap();
			controller.difficult = 1;
			exit();
		}
		GUILayout.FlexibleSpace();
		
		if (GUILayout.Button("Hard", "ButtonBig")) {
            PlayTap();
			controller.difficult = 2;
			exit();
		}
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
    }
	
	void exit() {
		controller.BeginNewGame();
	}
}
