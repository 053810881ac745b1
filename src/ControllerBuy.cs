/*
 * Runs a ship shop screen that pages through the port's ships, points the camera at the ship on
 * display and takes a purchase through a second step before handing the ship to the controller.
 * currentShip indexes ships, and selectedShip decides which panel Compose draws. When selectedShip
 * is null, Compose draws the browsing panel; otherwise it draws a level notice, a confirmation or
 * a full-game notice. Leaving by the exit button, Escape or a completed purchase switches the
 * controller to the Shipyard state.
 */
using UnityEngine;

public class ControllerBuy : GuiControllerState
{
	/// <summary>
	/// Index into ships of the ship on display; only setCurrentShip changes it.
	/// </summary>
	private int currentShip = 0;
	private ShipFake[] ships;
	/// <summary>
	/// Ship picked with the buy button. While it is non-null the browsing panel is replaced by one
	/// of the three dialogs, and each dialog's close button sets it back to null.
	/// </summary>
	private Ship selectedShip = null;

	public Texture wallpaper;
	public Texture textureExit;
	public Texture textureBuy;
	public Texture textureNext;
	public Texture texturePrev;

	protected override void Start ()
	{
		base.Start ();
		this.ships = this.port.ships;
		// Reads ships[0] at once, so the port needs at least one ship by this point.
		this.setCurrentShip (0);
	}
	protected override void OnDisable ()
	{
		base.OnDisable ();
	}
	protected override void Compose (Rect bounds)
	{
		GUI.Label (GUIHelper.Resize (GUIHelper.Inset (bounds, 10), 0, 0, 200, 80), 
		           string.Format ("$ {0}", this.controller.moneys), "labelTitle");
		
		// This guard keeps the indexing below inside the array.
		if (this.currentShip >= 0 && this.currentShip < this.ships.Length) {
			Ship source = this.ships [this.currentShip].shipSource;
			if (this.selectedShip == null) {
				GUI.DrawTexture (GUIHelper.Resize (bounds, 1, 0, 401, 482), this.wallpaper);
				GUI.Label (GUIHelper.Resize (bounds, 1, 0, 360, 100), 
				           source.title, "labelTitle");
				// The stats sit in a 320 px column against the right edge of bounds.
				Rect infoRect = new Rect (bounds.xMax - 320, 100, 320, 300); 
				// Speed is shown as four times the stored value, and the required level as one
				// more, so a stored level of 0 reads as 1.
				GUI.Label (infoRect, string.Format ("Armor:\t {0:#,##0}\nSpeed:\t {1:#,##0} Knots\n" + 
                                                    "Capacity:\t {2:#,##0}\nCannons:\t {3:#,##0}\n" +
				                                    "Power:\t {4:#,##0}\nRequired level:\t{5}\nPrice:\t {6:#,##0}$", 
				                                    source.life, source.speed * 4, 
				                                    source.cargoCapacity, source.cannonCount, 
                                                    source.cannonDamage, source.requiredLevel + 1, 
				                                    this.controller.GetShipPrice (source)));
				float height = 200;
				// The && skips drawing the previous button on the first ship and the next button
				// on the last, so stepping never leaves the range.
				if (this.currentShip > 0 && GUI.Button (new Rect (0, bounds.yMax - height, height, height), this.texturePrev)) {
					this.setCurrentShip (this.currentShip - 1);
					this.PlayTap ();
				}
				if (this.currentShip < this.ships.Length - 1 && GUI.Button (new Rect (300, bounds.yMax - height, height, height), this.textureNext)) {
					this.setCurrentShip (this.currentShip + 1);
					this.PlayTap ();
				}
				if (GUI.Button (new Rect (bounds.xMax - height, bounds.yMax - height, height, height), this.textureExit)) {
					this.PlayTap ();
					this.exit ();
				}
				if (Input.GetKeyDown (KeyCode.Escape)) {
					this.PlayTap ();
					this.exit ();
				}
				// The buy button only appears when money covers the price; the level is checked
				// afterwards, in the dialog.
				if (this.controller.moneys >= this.controller.GetShipPrice (source))
					if (GUI.Button (new Rect (bounds.xMax - (height * 2), bounds.yMax - height, height, height), this.textureBuy)) {
						this.selectedShip = source;
						this.PlayTap ();
					}
			} else if (this.selectedShip.requiredLevel > this.controller.level) {
				// This check runs before the full-game test, so a ship above the player's level
				// shows this notice whatever the version.
				GUI.DrawTexture (bounds, this.textureQuest);
				string text = string.Format ("You can not control this ship, yet...");
				GUI.Label (new Rect (100, 100, bounds.xMax - 200, bounds.yMax - 350), text, "LabelTitle");
				float height = 200;
				if (GUI.Button (new Rect ((bounds.xMax - height) / 2, bounds.yMax - height, height, height), this.textureYes)) {
					this.PlayTap ();
					this.selectedShip = null;
				}
			} else if (!selectedShip.availableInFullGame || Game.IsFullVersion ()) {
				// The confirmation shows when the ship is not marked availableInFullGame or the
				// game is the full version; otherwise the last branch shows the full-game-only
				// notice.
				GUI.DrawTexture (bounds, this.textureQuest);
				string text = string.Format ("A you sure want to buy {0} for {1}$?", this.selectedShip.title, this.controller.GetShipPrice (this.selectedShip));
				GUI.Label (new Rect (100, 100, bounds.xMax - 200, bounds.yMax - 350), text, "LabelTitle");
				float height = 200;
				if (GUI.Button (new Rect (200, bounds.yMax - height, height, height), this.textureYes)) {
					this.PlayTap ();
					this.buyShip (this.selectedShip);
				}
				if (GUI.Button (new Rect (bounds.xMax - 200 - height, bounds.yMax - height, height, height), this.textureNo)) {
					this.PlayTap ();
					this.selectedShip = null;
				}
			} else {
				GUI.DrawTexture (bounds, this.textureQuest);
				string text = string.Format ("{0} is only available in the full game.", this.selectedShip.title);
				GUI.Label (GUIHelper.Inset (bounds, 100, 100, 100, 200), text, "LabelTitle");
				float height = 200;
				if (GUI.Button (new Rect ((bounds.xMax - height) / 2, bounds.yMax - height, height, height), this.textureYes)) {
					this.PlayTap ();
					this.selectedShip = null;
				}
				if (Input.GetKeyDown (KeyCode.Escape)) {
					this.PlayTap ();
					this.selectedShip = null;
				}
			}
		}
	}
	private void setCurrentShip (int value)
	{
		this.currentShip = value;
		ShipFake ship = this.ships [this.currentShip];
		Transform shipTransform = ship.transform;
		// The camera point sits 5 units ahead of the ship, 3 to its left and 2 up. The look target
		// is 2 units left of the ship and 1 up.
		this.oper.point = shipTransform.position + shipTransform.forward * 5 - shipTransform.right * 3 + new Vector3 (0, 2, 0);
		this.oper.look = shipTransform.position - shipTransform.right * 2 + Vector3.up;
	}
	private void exit ()
	{
		this.controller.SetState ("Shipyard");
	}
	private void buyShip (Ship source)
	{
		// The controller receives the ship first, and then the screen leaves for Shipyard.
		this.controller.NewShip (source);
		this.exit ();
	}
}
