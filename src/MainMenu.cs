/// <summary>
/// Main menu run as a set of GuiHandler screens held in gui. OnGUI applies the shared 640-high
/// matrix from GuiControllerState and the skin, then calls the current screen. Each screen draws
/// itself and, on a tap or Escape, assigns the next screen, which is drawn from the next GUI event
/// on. The flow goes from the main screen to the slot list, then either to loading, which calls
/// StartGame, or to a delete confirmation. Options opens settingsGui, and store callbacks fill
/// message and show messageGui.
/// </summary>
public class MainMenu : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUISkin skin;
	
	public UnityEngine.AudioClip audioClick;
	public UnityEngine.AudioClip audioBell;
	public UnityEngine.AudioClip audioTap;
	public UnityEngine.AudioClip music;
	
	public UnityEngine.Texture wallpaper;
	public UnityEngine.Texture textureQuest;
	public UnityEngine.Texture textureNo;
	public UnityEngine.Texture textureYes;
	public UnityEngine.Texture textureExit;
	
	private GuiControllerState.GuiHandler gui;

	string message;
	bool restoreButtonTapped;
	
	private void Start ()
	{
		Game.sharedGame.PlayMusic(music);
		
		gui = new GuiControllerState.GuiHandler(normalGui);
	}
	
	private void OnDisable ()
	{
	}
	
	protected void PlayTap ()
	{
		Game.sharedGame.PlayTap();
	}
	
	private void normalGui (UnityEngine.Rect bounds)
	{
		restoreButtonTapped = false;
		
		// Fixed virtual coordinates: a 422-wide strip starting at x = 400 over the full 640
		// height.
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(400, 0, 422, 640), wallpaper);
		
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(400, 250, 422, 390));
		
		if (UnityEngine.GUILayout.Button("Play", "ButtonBig"))
		{
			PlayTap();
			
			gui = new GuiControllerState.GuiHandler(selectSlotGui);
			
			// The early return must close the area itself, or BeginArea and EndArea would be
			// unbalanced for this event.
			UnityEngine.GUILayout.EndArea();
			return;
		}
		else
		{
			UnityEngine.GUILayout.FlexibleSpace();
		}
		
		if (UnityEngine.GUILayout.Button("Options"))
		{
			PlayTap();
			
			gui = new GuiControllerState.GuiHandler(settingsGui);
		}
		
		UnityEngine.GUILayout.FlexibleSpace();
		
		// The full-version button and its spacing appear only when the game is not the full
		// version.
		if (! Game.IsFullVersion())
		{
			if (UnityEngine.GUILayout.Button("Full Version"))
			{
				PlayTap();

				UnityEngine.Application.OpenURL("market://details?id=com.prilelor.wind2");
			}

			UnityEngine.GUILayout.FlexibleSpace();
		}
		
		UnityEngine.GUILayout.FlexibleSpace();

		
		UnityEngine.GUILayout.EndArea();
		
		// GetKeyDown is true only on the frame the key goes down, not while it is held.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
	}
	
	/// <summary>
	/// slot stays −1 until a slot button sets it before startGameGui runs. removingSlot is likewise
	/// set before removeSlotGui.
	/// </summary>
	int slot = -1;
	int removingSlot;
	
	private void selectSlotGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUILayout.BeginArea(GUIHelper.Inset(bounds, 100, 100, 100, 100));
		
		// Offers slots 1 to 4. A null or empty title is shown as "Empty", and that text also
		// decides whether a delete button is drawn.
		for (int i = 1; i < 5; ++i)
		{
			string title = Game.GetSlotTitle(i);
			if (string.IsNullOrEmpty(title)) title = "Empty";
			
			UnityEngine.GUILayout.BeginHorizontal();
			
			if (UnityEngine.GUILayout.Button(title))
			{
				PlayTap();
				
				slot = i;
				
				gui = new GuiControllerState.GuiHandler(startGameGui);
			}
			
			if (title != "Empty")
			{
				if (UnityEngine.GUILayout.Button(textureNo, UnityEngine.GUILayout.MaxWidth(64), UnityEngine.GUILayout.MaxHeight(64)))
				{
					PlayTap();

					removingSlot = i;
					
					gui = new GuiControllerState.GuiHandler(removeSlotGui);
				}
			}
			
			UnityEngine.GUILayout.EndHorizontal();
		}
		
		UnityEngine.GUILayout.FlexibleSpace();
		
		if (UnityEngine.GUILayout.Button("Back"))
		{
			PlayTap();
			
			gui = new GuiControllerState.GuiHandler(normalGui);
		}
		
		UnityEngine.GUILayout.EndArea();
		
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			PlayTap();

			gui = new GuiControllerState.GuiHandler(normalGui);
		}
	}
	
	private void connectingGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Connecting...", "LabelTitle");
	}
	
	/// <summary>
	/// Draws the loading label, then calls StartGame on every GUI event for as long as this screen
	/// is current.
	/// </summary>
	private void startGameGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Loading...", "LabelTitle");
		
		StartGame(slot);
	}

	private void settingsGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUILayout.BeginArea(GUIHelper.Inset(bounds, 200, 150, 200, 150));

		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.Label("Music:", "LabelBig");
		// Each row shows the current value, and tapping it flips the matching Game setting. The
		// button text follows on the next event.
		if (Game.Music)
		{
			if (UnityEngine.GUILayout.Button("ON"))
			{
				Game.Music = false;
				PlayTap();
			}
		}
		else
		{
			if (UnityEngine.GUILayout.Button("OFF"))
			{
				Game.Music = true;
				PlayTap();
			}
		}
		UnityEngine.GUILayout.EndHorizontal();

		UnityEngine.GUILayout.FlexibleSpace();
		
		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.Label("Effects:", "LabelBig");
		if (Game.Effects)
		{
			if (UnityEngine.GUILayout.Button("ON"))
			{
				Game.Effects = false;
				PlayTap();
			}
		}
		else
		{
			if (UnityEngine.GUILayout.Button("OFF"))
			{
				Game.Effects = true;
				PlayTap();
			}
		}
		UnityEngine.GUILayout.EndHorizontal();
		
		UnityEngine.GUILayout.FlexibleSpace();
		
		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.Label("Control:", "LabelBig");
		if (Game.UseWheel)
		{
			if (UnityEngine.GUILayout.Button("Wheel"))
			{
				Game.UseWheel = false;
				PlayTap();
			}
		}
		else
		{
			if (UnityEngine.GUILayout.Button("Tilt"))
			{
				Game.UseWheel = true;
				PlayTap();
			}
		}
		UnityEngine.GUILayout.EndHorizontal();
		
		UnityEngine.GUILayout.FlexibleSpace();
		
		UnityEngine.GUILayout.EndArea();
	
		// Resize at (1, 1) places the exit button in the bottom-right corner of the virtual
		// bounds.
		if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 1f, 1f, 200f, 200f), textureExit))
		{
			PlayTap();

			gui = new GuiControllerState.GuiHandler(normalGui);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			PlayTap();

			gui = new GuiControllerState.GuiHandler(normalGui);
		}
	}
	
	private void messageGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), message, "LabelTitle");
		
		if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 0.5f, 1f, 200f, 200f), textureYes))
		{
			PlayTap();
			
			gui = new GuiControllerState.GuiHandler(normalGui);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			PlayTap();

			gui = new GuiControllerState.GuiHandler(normalGui);
		}
	}
	
	private void removeSlotGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUI.Label(GUIHelper.Inset(bounds, 100, 100, 100, 250), "Do you really want to delete a saved game?", "LabelTitle");
		
		if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 0.2f, 1f, 200f, 200f), textureYes))
		{
			PlayTap();
			
			// Both data and title are cleared, so the slot lists as "Empty" when the slot list is
			// shown again.
			Game.SetSlotData(removingSlot, null);
			Game.SetSlotTitle(removingSlot, null);
			
			gui = new GuiControllerState.GuiHandler(selectSlotGui);
		}
		
		if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 0.8f, 1f, 200f, 200f), textureNo))
		{
			PlayTap();
			
			gui = new GuiControllerState.GuiHandler(selectSlotGui);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			PlayTap();

			gui = new GuiControllerState.GuiHandler(selectSlotGui);
		}
	}
	
	protected void OnGUI ()
	{
		UnityEngine.GUI.matrix = GuiControllerState.GuiMatrix();
		UnityEngine.GUI.skin = skin;
		
		UnityEngine.Rect bounds = GuiControllerState.bounds;
		
		if (gui != null) gui(bounds);
		
		// Orientation is checked here and in Update.
		iPhone.CheckLandscapeOrientation();
	}
	
	/// <summary>
	/// Success plays applause and shows a thank-you message. Cancel and error show their error text
	/// in the same message screen, whose confirm button returns to the main screen.
	/// </summary>
	private void HandleStoreKitManagerpurchaseSuccessful (string productIdentifier, string receipt, int quantity)
	{
		message = "Thank you for your purchase!!!";
		
		Game.sharedGame.PlayApplause();
		
		gui = new GuiControllerState.GuiHandler(messageGui);
	}
	
	private void HandleStoreKitManagerCanceled (string error)
	{
		message = error;
		
		gui = new GuiControllerState.GuiHandler(messageGui);
	}
	
	private void HandleStoreKitManagerError (string error)
	{
		message = error;
		
		gui = new GuiControllerState.GuiHandler(messageGui);
	}
	
	public void StartGame (int slot)
	{
		// Unused assets are freed first. The chosen slot is stored on the shared game object
		// before the "Sail" scene is loaded.
		UnityEngine.Resources.UnloadUnusedAssets();
		Game.sharedGame.slot = slot;
		UnityEngine.Application.LoadLevel("Sail");
	}
	
	protected void Update ()
	{
		iPhone.CheckLandscapeOrientation();
	}
}
