/*
 * Shows the current quest's dialog and acts on the player's answer. Start picks one of three draw
 * methods by quest state, plays the matching music and then nearly stops game time; OnDisable
 * restores time and clears the controller's quest. Each draw method stores the rect it scrolls in,
 * and Update hands that rect and the scroll position to updateScrollPosition. Accepting saves the
 * game, dismissing a completed quest destroys it and dismissing a failed one resets it. exit then
 * returns to Port or Sail depending on whether the controller still has a port.
 */
using UnityEngine;

public class ControllerQuest : GuiControllerState {
    public Texture questBackground;
    public Texture slideBackground;
    private Rect scrollRect;
    private Vector2 scrollPosition;
	
    protected override void Start() {
        base.Start();
		
		// Only Failed, Completed and None pick a draw method; any other state leaves gui
		// unchanged.
		if (quest.state == Quest.State.Failed) {
			print("Quest State Failed");
			gui = failedGui;
			Game.sharedGame.PlayMusic(quest.failMusic);
			
		} else if (quest.state == Quest.State.Completed) {
			print("Quest State Completed");
			gui = completedGui;
			Game.sharedGame.PlayMusic(quest.completeMusic);
			
		} else if (quest.state == Quest.State.None) {
			print("Quest State Normal");
			gui = descriptionGui;
			Game.sharedGame.PlayMusic(quest.descriptionMusic);
			
		}
        // A tiny but nonzero scale keeps the world practically frozen behind the dialog.
        Time.timeScale = 0.0001f;
    }

    protected override void OnDisable() {
        Time.timeScale = 1.0f;
        // Once this state closes, the quest property no longer returns the quest that was shown.
        controller.quest = null;
        base.OnDisable();
    }

    protected override void Update() {
        base.Update();
        // scrollRect is whichever rect the last draw stored, so scrolling follows the panel
        // currently shown.
        updateScrollPosition(scrollRect, ref scrollPosition);
    }

    protected void descriptionGui(Rect bounds) {
		base.normalGui(bounds);
		
       if (quest.descriptionSlide) {
       		// The slide form offers only the accept button; without a slide the full panel is
       		// drawn, which can also offer declining.
       		drawSlide(bounds, quest.descriptionSlide, quest.description);
	       if (GUI.Button(bounds.Resize(1, 0, 200, 200), textureYes)) {
			   PlayTap();
		       quest.Accept();
			   controller.Save();
		       exit();
	       }
       } else {
           drawQuest(bounds);
       }
    }

    protected void failedGui(Rect bounds) {
        drawQuestFailed(bounds);
    }

    protected void completedGui(Rect bounds) {
        if (quest.completeSlide) {
            drawSlide(bounds, quest.completeSlide, quest.completeMessage);

		    if (GUI.Button(bounds.Resize(1, 0, 200, 200), textureYes)) {
				PlayTap();
		        // Dismissing the completion slide destroys the quest before leaving, as the
		        // completed panel's Yes button does.
		        controller.DestroyQuest(quest);
		        exit();
		    }

        } else {
            drawQuestCompleted(bounds);
        }
    }

    void drawQuest(Rect bounds) {
        // Nothing is drawn when there is no quest, not even the background.
        if (quest) {
            GUI.DrawTexture(bounds, questBackground);
			scrollRect = bounds.Inset(80, 90, 80, 80);
			
            GUILayout.BeginArea(scrollRect);
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            GUILayout.BeginHorizontal();
            if (quest.actor) {
                GUILayout.Label(quest.actor, GUILayout.Width(128), GUILayout.Height(128));
            }
            		
			GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
            GUILayout.EndHorizontal();
            GUILayout.Label(quest.description);
			GUILayout.Space(20);
			GUILayout.Label(string.Format("Objective: {0}", quest.task));
			GUILayout.Space(20);
			GUILayout.Label(string.Format("Reward: {0}", quest.points));
            GUILayout.Space(20);

            GUILayout.BeginHorizontal();

			GUILayout.FlexibleSpace();
            if (GUILayout.Button(textureYes, GUILayout.Width(200))) {
				PlayTap();
                quest.Accept();
				controller.Save();
            	exit();
                // Return right after exit() so no more of this quest's layout is drawn this frame;
                // the open groups are closed first.
                GUILayout.EndHorizontal();
                GUILayout.EndScrollView();
                GUILayout.EndArea();
                return;
            }
            GUILayout.FlexibleSpace();
            // Mandatory quests offer only the accept button, so they cannot be declined.
            if (!quest.mandatory) {
                if (GUILayout.Button(textureNo, GUILayout.Width(200))) {
					PlayTap();
                	quest.Cancel();
                	exit();
                    GUILayout.EndHorizontal();
                    GUILayout.EndScrollView();
                    GUILayout.EndArea();
                    return;
                }
                GUILayout.FlexibleSpace();
            }
			
            GUILayout.EndHorizontal();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }
    void drawQuestCompleted(Rect bounds) {
        GUI.DrawTexture(bounds, questBackground);
		scrollRect = bounds.Inset(80, 90, 80, 80);
        GUILayout.BeginArea(scrollRect);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);    
        GUILayout.BeginHorizontal();
		// The completed panel prefers completeActor and falls back to the quest's regular actor
		// when it is unset.
		Texture actor = quest.completeActor;
		if (!actor) {
			actor = quest.actor;
		}
        if (actor) {
            GUILayout.Label(actor, GUILayout.Width(128), GUILayout.Height(128));
        }
		
		GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
        GUILayout.EndHorizontal();
        GUILayout.Label(quest.completeMessage);
		GUILayout.Space(20);

        GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
        if (GUILayout.Button(textureYes, GUILayout.Width(200))) {
			PlayTap();
            controller.DestroyQuest(quest);
            exit();
        }
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    void drawQuestFailed(Rect bounds) {
        GUI.DrawTexture(bounds, questBackground);
		scrollRect = bounds.Inset(80, 90, 80, 80);

        GUILayout.BeginArea(scrollRect);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);    
        GUILayout.BeginHorizontal();
        if (quest.actor) {
            GUILayout.Label(quest.actor, GUILayout.Width(128), GUILayout.Height(128));
        }
		GUILayout.Label(quest.title, "LabelTitle", GUILayout.Height(128));
        GUILayout.EndHorizontal();
        GUILayout.Label(quest.failMessage);
		GUILayout.Space(20);

        GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();
        if (GUILayout.Button(textureYes, GUILayout.Width(200))) {
			PlayTap();
            // A failed quest is reset rather than destroyed.
            controller.ResetQuest(quest);
            exit();
        }
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    void drawSlide(Rect bounds, Texture slide, string message) {
        GUI.DrawTexture(bounds, slide);
		GUI.DrawTexture(bounds.Resize(0, 1, bounds.width, 160), slideBackground);
		// The portrait is always quest.actor, even on the completion slide.
		GUI.DrawTexture(bounds.Inset(10).Resize(0, 1, 128, 128), quest.actor);
		
		// The message area is 150 narrower than the slide, which leaves room for the 128-wide
		// portrait inset by 10.
		var labelBounds = bounds.Resize(1, 1, bounds.width-150, 140);
		
		scrollRect = bounds.Resize(0, 1, bounds.width, 250);
        GUILayout.BeginArea(labelBounds);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);     
		GUILayout.Label(message, "questLabel");
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }
	
	void exit() {
		// Sail's Start clears controller.port, so a quest raised at sea returns to Sail and one
		// raised in port returns to Port.
		if (controller.port) {
			controller.SetState("Port");
		} else {
			controller.SetState("Sail");
		}
	}
}
