/*
 * Lists help entries in a scroll view, each pairing one image with one text, and returns to the
 * Port state from its exit button or Escape.
 */
using UnityEngine;

public class ControllerHelp : GuiControllerState
{
	public Texture[] images;
	public string[] infos;

	public Texture textureExit;
	private Rect scrollRect;
	private Vector2 scrollPosition;
	
	protected override void Update ()
	{
		base.Update ();
		// Uses the scrollRect saved during the latest GUI pass.
		this.updateScrollPosition (this.scrollRect, ref this.scrollPosition);
	}
	protected override void normalGui (Rect bounds)
	{
		base.normalGui (bounds);
		GUI.DrawTexture(bounds, this.textureQuest);
		// This value is saved for Update, and the layout area below uses the same inset.
		this.scrollRect = GUIHelper.Inset (bounds, 80, 100, 80, 80);
		GUILayout.BeginArea(GUIHelper.Inset(bounds, 80, 100, 80, 80));
		this.scrollPosition = GUILayout.BeginScrollView (this.scrollPosition);
		for (int i = 0; i < images.Length; i++) {
			GUILayout.BeginHorizontal (); 
			GUILayout.Label (images [i], GUILayout.Width (150), GUILayout.Height (150));
			GUILayout.Space(20);
			// infos is read with the images index, so it needs at least as many entries as images.
			GUILayout.Label (infos [i]);
			GUILayout.EndHorizontal ();
		}
		GUILayout.EndScrollView ();	
		GUILayout.EndArea ();
		if (GUI.Button (new Rect (bounds.xMax - 200, 460, 200, 200), this.textureExit)) {
			this.PlayTap ();
			this.controller.SetState ("Port");
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.PlayTap ();
			this.controller.SetState ("Port");
		}
	}
}
