/*
 * Upgrade screen with three skills, cannon, armor and sail, each with four levels drawn as stars.
 * Buying the next level charges getPrice of the current level and then increments it. skill draws
 * the stars and returns true only when its button is clicked while an upgrade is available and
 * affordable.
 */
using UnityEngine;

public class ControllerUpgrade : GuiControllerState {
    public Texture wallpaper;
    public Texture textureSail;
    public Texture textureArmor;
    public Texture textureCannon;
    public Texture textureExit;
    public Texture textureStar;
    public Texture textureStarBW;

    protected override void Start() {
        base.Start();
        oper.look = ship.transform.position + new Vector3(0, 2, 0) + ship.transform.forward*2;
        oper.point = oper.look + ship.transform.right*4 + ship.transform.forward*2 + Vector3.up*2;
    }

    int getPrice(int level) {
        // The price doubles per level from a sixteenth of the ship's price: a ship priced 1600
        // gives 100, 200, 400 and 800 for levels 0 to 3.
        return ship.price * (1<<level) / 16;
    }

    bool skill(float x, float y, int value, Texture tex) {
        var rect = new Rect(x, y, 200, 200);
        int price = 0;

        // Stars start 520 left of the button and step 120 to the right.
        var tx = x -3*160-40;
        for (int i=0; i < 4; i++) {
            Texture texStar = textureStar;
            if (i >= value) {
                texStar = textureStarBW;
            }
            var starRect = new Rect(tx, y, 200, 200);
            GUI.DrawTexture(starRect, texStar);
            // The price shows only on the first unearned star, and only when the player can afford
            // it.
            if (i == value) {
                price = getPrice(i);
                if (controller.moneys >= price) {
                    GUI.Label(starRect, string.Format("$ {0}", price), "LabelMiddleCenter");
                }
            }
            tx += 120;
        }

        // At level 4 no star matches value, so price stays 0 and the texture is drawn without a
        // button.
        if (value < 4 && controller.moneys >= price) {
            return GUI.Button(rect, tex);
        }
        GUI.DrawTexture(rect, tex);
        return false;
    }

    protected override void Compose (Rect bounds) {
        GUI.DrawTexture(bounds.Resize(1, 0, 298, bounds.height), wallpaper);

        GUI.Label(new Rect(0, bounds.yMax-100, 300, 100), string.Format("$ {0}", controller.moneys), "LabelTitle");
        
        // skills
        if (skill(bounds.xMax-320, -20,  ship.levelCannon, textureCannon)) {
			PlayTap();
            // The price is read before the level increments, so it matches the figure shown on the
            // star.
            var price = getPrice(ship.levelCannon);
            controller.moneys -= price;
            ship.levelCannon++;
        }

        if (skill(bounds.xMax-240, 140, ship.levelArmor, textureArmor)) {
			PlayTap();
            var price = getPrice(ship.levelArmor);
			controller.moneys -= price;
            ship.levelArmor++;
        }

        if (skill(bounds.xMax-200, 300, ship.levelSail, textureSail)) {
			PlayTap();
            var price = getPrice(ship.levelSail);
            controller.moneys -= price;
            ship.levelSail++;
        }

        if (GUI.Button(new Rect(bounds.xMax-200, 460, 200, 200), textureExit)) {
			PlayTap();
            exit();
        }
    }

    void exit() {
        controller.SetState("Shipyard");
    }

    void repair() {
    }

    void buy() {
        controller.SetState("Buy");
    }
}
