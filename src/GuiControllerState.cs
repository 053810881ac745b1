/// <summary>
/// Base controller state that draws immediate-mode GUI in a virtual space 640 units high. OnGUI
/// applies the skin and a scale matrix, then Compose calls whichever GuiHandler the gui property
/// holds. Subclasses override normalGui for their default screen. ShowMessage and YesNoQuestion
/// switch the delegate to a prompt screen and store a callback, which is read, cleared and then
/// invoked when the player taps a button. Setting gui also turns useGUILayout off while no handler
/// is set, and updateScrollPosition maps touch drags into the same virtual space.
/// </summary>
public class GuiControllerState : ControllerState
{
	public UnityEngine.GUISkin skin;
	public UnityEngine.Texture textureQuest;
	public UnityEngine.Texture textureYes;
	public UnityEngine.Texture textureNo;
	protected GuiHandler _gui;
	string message;
	Handler messageHandler;
	YesNoHandler yesNoHandler;
	public delegate void GuiHandler (UnityEngine.Rect bounds);
	public delegate void Handler ();
	public delegate void YesNoHandler (bool result);
	
	public static UnityEngine.Rect bounds {
		get { return GUIHelper.Scale(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), 640f / UnityEngine.Screen.height); }
	}

	public static float Scale {
		// Converts screen pixels to virtual units. On a 1080-pixel-high screen this is 640/1080 ≈
		// 0.593.
		get { return 640f / UnityEngine.Screen.height; }
	}
	
	/// <summary>
	/// This is the inverse of Scale (height/640), so something drawn at virtual y = 640 lands on
	/// the bottom screen row. z stays 1 because GUI drawing is flat.
	/// </summary>
	public static UnityEngine.Matrix4x4 GuiMatrix ()
	{
		float s = UnityEngine.Screen.height / 640f;
		
		return UnityEngine.Matrix4x4.Scale(new UnityEngine.Vector3(s, s, 1));
	}
	
	protected override void Start ()
	{
		base.Start();
		
		useGUILayout = true;
		// Installs the subclass's default screen, which Compose calls on every GUI event.
		gui = new GuiHandler(normalGui);
	}
	
	/// <summary>
	/// Only the first touch that is inside rect and in the Moved phase is applied, after which the
	/// method returns. Touches in other phases, or outside rect, are ignored.
	/// </summary>
	protected void updateScrollPosition (UnityEngine.Rect rect, ref UnityEngine.Vector2 scrollPosition)
	{
		foreach (UnityEngine.Touch touch in UnityEngine.Input.touches)
		{
			UnityEngine.Vector2 point = touch.position * 640f / UnityEngine.Screen.height;
			// Touch y counts up from the bottom, while GUI y counts down from the top. On a
			// 1080-high screen a touch at y = 270 becomes 160 virtual units, then flips to 480.
			point.y = 640f - point.y;
			
			if (rect.Contains(point))
			{
				switch (touch.phase)
				{
				case UnityEngine.TouchPhase.Moved:
					{
						UnityEngine.Vector2 delta = touch.deltaPosition;
						// Only x is negated because touch y already points up. Together with the
						// flipped point, this makes the content follow the finger.
						delta.x = -delta.x;
						
						delta *= 640f / UnityEngine.Screen.height;
						
						scrollPosition += delta;
						
						return;
					}
				}
			}
		}
	}
	
	protected void OnGUI ()
	{
		UnityEngine.GUI.skin = skin;
		UnityEngine.GUI.matrix = GuiMatrix();
		
		Compose(bounds);
	}
	
	protected GuiHandler gui {
		get { return _gui; }
		set
		{
			_gui = value;
			// With no handler, Unity skips the layout pass for this behaviour's OnGUI.
			useGUILayout = !(_gui == null);
		}
	}

	/// <summary>
	/// Virtual so subclasses can draw around or instead of the current handler.
	/// </summary>
	protected virtual void Compose (UnityEngine.Rect bounds)
	{
		if (_gui != null) _gui(bounds);
	}

	protected virtual void normalGui (UnityEngine.Rect bounds)
	{
	}
	
	protected void ShowMessage (string text, Handler handler)
	{
		// messageGui calls the stored handler without a null check, so a null handler would throw
		// on the tap.
		Assert.IsNotNull(handler);
		
		gui = new GuiHandler(messageGui);
		
		message = text;
		messageHandler = handler;
	}
	
	protected void YesNoQuestion (string text, YesNoHandler handler)
	{
		Assert.IsNotNull(handler);
		
		gui = new GuiHandler(yesNoGui);
		
		message = text;
		yesNoHandler = handler;
	}
	
	private void yesNoGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.GUI.Label(new UnityEngine.Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), message, "LabelTitle");

		// The else-if means at most one answer is delivered per GUI event.
		if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 0.25f, 1f, 200f, 200f), textureYes))
		{
			PlayTap();

			YesNoHandler handler = yesNoHandler;
			// Cleared before the call, so a handler may set a follow-up prompt; the screen stays
			// on this prompt unless the handler sets a different gui.
			yesNoHandler = null;
			handler(true);
		}
		else if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 0.75f, 1f, 200f, 200f), textureNo))
		{
			PlayTap();

			YesNoHandler handler = yesNoHandler;
			yesNoHandler = null;
			handler(false);
		}
	}
	
	private void messageGui (UnityEngine.Rect bounds)
	{
		UnityEngine.GUI.DrawTexture(bounds, textureQuest);
		
		UnityEngine.MonoBehaviour.print(message);
		
		UnityEngine.GUI.Label(new UnityEngine.Rect(100, 100, bounds.xMax - 200, bounds.yMax - 350), message, "LabelTitle");
		
		// A single confirm button, centred horizontally at 0.5, in place of the two answer
		// buttons.
		if (UnityEngine.GUI.Button(GUIHelper.Resize(bounds, 0.5f, 1f, 200f, 200f), textureYes))
		{
			PlayTap();

			// Same read-then-clear order as yesNoGui, so the callback may call ShowMessage again
			// without the new handler being wiped.
			Handler handler = messageHandler;
			messageHandler = null;
			handler();
		}
	}
}
