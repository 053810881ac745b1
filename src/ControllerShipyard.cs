/*
 * Shipyard screen that frames the ship from its side and offers repair, upgrade, ship purchase and
 * exit. Repair runs as a dialog chain: a check for need and money, then a yes/no question showing
 * the price. After that comes a charge of at most the player's money and a matching repair; each
 * message returns to normalGui when dismissed.
 */
using UnityEngine;

public class ControllerShipyard : GuiControllerState {
	public Texture wallpaper;
    public Texture textureUpgrade;
    public Texture textureRepair;
    public Texture textureBuy;
    public Texture textureExit;

    protected override void Start() {
        base.Start();
		
        oper.look = ship.transform.position + new Vector3(0, 2, 0) + ship.transform.forward*3;
        oper.point = oper.look + ship.transform.right*6+ ship.transform.forward*4+Vector3.up*2;
		
		gui = normalGui;
	}

    protected override void normalGui (Rect bounds) {
        GUI.DrawTexture(bounds.Resize(1, 0, 298, bounds.height), wallpaper);

        // The && short-circuits, so the repair button is drawn only for a damaged ship.
        if (ship.damage > 0 && GUI.Button(new Rect(bounds.xMax-320, -20, 200, 200), textureRepair)) {
			PlayTap();
            repairQuestion();
        }

        if (GUI.Button(new Rect(bounds.xMax-240, 140, 200, 200), textureUpgrade)) {
			PlayTap();
            upgrade();
        }
		
        // Buy appears only when the port sells at least one ship.
        if (port.ships != null && port.ships.Length > 0 &&
            GUI.Button(new Rect(bounds.xMax-200, 300, 200, 200), textureBuy)) {
			PlayTap();
            buy();
        }

        if (GUI.Button(new Rect(bounds.xMax-200, 460, 200, 200), textureExit)) {
			PlayTap();
            exit();
        }
    }

    void exit() {
        controller.SetState("Port");
    }
	
	int getRepairPrice() {
        // Each Repair skill level cuts the rate by 8%. With skill 0, damage 50 of life 100 and
        // price 1000, the cost is 0.3*0.5*1000 = 150; skill 2 gives 127.
        var a = 0.3f * Mathf.Pow(0.92f, controller.GetSkill(Skills.Repair));

        return Mathf.RoundToInt(a * ship.damage / ship.life * ship.price);
	}
	
    void repairQuestion() {
        if (ship.damage < 0.1f) {
			ShowMessage("Your ship does not need repairs.", delegate() {
				gui = normalGui;
			});
            return;
        }

		if (controller.moneys == 0) {
			ShowMessage("You have no money for repairs.", delegate() {
				gui = normalGui;
			});
			return;
		}

		int RepairMoney = getRepairPrice();

		string message;
		if (RepairMoney <= controller.moneys) {
			message = string.Format("Do you want to repair the ship for $ {0}?", RepairMoney);
			
		} else {
			message = string.Format("You want to repair the ship in part for $ {0}?", controller.moneys);
			
		}
		
        YesNoQuestion(message, delegate(bool result) {
            if (result) {
				repair();
			} else {
				gui = normalGui;
			}
        });
    }
	
	void repair() {
		int RepairMoney = getRepairPrice();

		// When money runs short, the player pays everything they have and gets a partial repair.
		RepairMoney = Mathf.Min(controller.moneys, RepairMoney);
		
		controller.moneys -= RepairMoney;
		// The health restored scales with the money paid; with life 100 and price 1000, paying 75
		// restores 75*4*100/1000 = 30.
		ship.Repair(RepairMoney * 4 * ship.life / ship.price);
		
		ShowMessage("Your ship repaired!", delegate() {
			gui = normalGui;
		});
	}
	
    void upgrade() {
        controller.SetState("Upgrade");
    }
	
    void buy() {
        controller.SetState("Buy");
    }
}
