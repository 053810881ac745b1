/*
 * Shows a death screen with a portrait and a scrolling message, and reloads level 1 when its
 * button is pressed. Time scale is forced back to 1 both on start and on disable, so the game runs
 * at normal speed after either.
 */
using UnityEngine;

public class ControllerFail : GuiControllerState
{
	public Texture slideBackground;
	private Vector2 scrollPosition;
	public Texture actor;
	
	protected override void Start ()
	{
		base.Start ();
		Time.timeScale = 1;
	}
	protected override void OnDisable ()
	{
		Time.timeScale = 1;
		base.OnDisable ();
	}
	protected override void normalGui (Rect bounds)
	{
		GUI.DrawTexture (GUIHelper.Resize (bounds, 0, 1, bounds.width, 160), this.slideBackground);
		GUI.DrawTexture (GUIHelper.Resize (GUIHelper.Inset (bounds, 10), 0, 1, 128, 128), this.actor);
		
		GUILayout.BeginArea (GUIHelper.Resize (bounds, 1, 1, bounds.width - 150, 120));
		this.scrollPosition = GUILayout.BeginScrollView (this.scrollPosition);
		GUILayout.Label ("You died...", "questLabel");
		GUILayout.EndScrollView ();
		GUILayout.EndArea ();
		if (GUI.Button (GUIHelper.Resize (bounds, 1, 1, 200, 200), this.textureYes)) {
			this.PlayTap ();
			Application.LoadLevel (1);
		}
	}
}
