/*
 * Market panel that stages trades before applying them. Each GuiMarketItem child holds the hold
 * count, unit price and a pending delta; the panel sums them into projected cargo and money, shows
 * both and hands them back to the items to enable their buttons. Trade writes each count plus
 * delta to the hold and adds the money delta to the controller, while Cancel drops the deltas;
 * both return to the port panel.
 */
using UnityEngine;

public class GuiMarket : MonoBehaviour
{
    public UILabel capacityLabel;
    public UILabel moneysLabel;
    public GameObject port;

    private GuiMarketItem[] items;

    // Use this for initialization
    protected void Awake()
    {
        useGUILayout = false;
        // Items are gathered once at Awake, so children added later are not included.
        items = GetComponentsInChildren<GuiMarketItem>();
    }

    public void UpdateItems()
    {
        int tc = getGoodsCount();
        int maxCap = Controller.sharedController.ship.cargoCapacity;
        // Money as it would be after the pending trades.
        int dm = Controller.sharedController.moneys + getMoneysDelta();
        capacityLabel.text = string.Format("{0}/{1}", tc, maxCap);
        moneysLabel.text = dm.ToString("$#,##0");
        foreach (var item in items)
        {
            // hasFreeSpace is true only while projected cargo is strictly below capacity, e.g.
            // 100/100 disables buying.
            item.UpdateItem(dm, tc < maxCap);
        }
    }

    public void Activate()
    {
        Google.analytics.logPageView("Market");
        foreach (var item in items)
        {
            item.Clear();
        }
        UpdateItems();
    }

    public int GetPriceFor(Good good)
    {
        // Without a controller the price is computed for charisma 0 at the world origin.
        int charisma = 0;
        Vector3 position = Vector3.zero;
        if (Controller.sharedController)
        {
            charisma = Controller.sharedController.GetSkill(Skills.Charisma);
            position = Controller.sharedController.ship.transform.position;
        }
        return Hold.GetPrice(charisma, good, position);
    }

    public int GetCountFor(Good good)
    {
        if (Controller.sharedController)
        {
            return Controller.sharedController.hold.GetCount(good);
        }
        return 0;
    }

    public int GetCargoCapacity()
    {
        if (Controller.sharedController)
            return Controller.sharedController.ship.cargoCapacity;
        // Fallback capacity when there is no controller.
        return 100;
    }

    private int getGoodsCount()
    {
        int result = 0;
        foreach (var item in items)
        {
            result += item.count + item.delta;
        }
        return result;
    }

    private int getMoneysDelta()
    {
        int result = 0;
        foreach (var item in items)
        {
            // Buying (positive delta) costs money and selling earns it: price 20 with delta 3
            // gives -60, with delta -2 gives +40.
            result -= item.price * item.delta;
        }
        return result;
    }

    public void Trade()
    {
        var controller = Controller.sharedController;
        var hold = controller.hold;
        // Computed before the loop because Clear zeroes each delta inside it.
        int md = getMoneysDelta();
        foreach (var item in items)
        {
            hold.SetCount(item.good, item.count + item.delta);
            item.Clear();
        }
        controller.moneys += md;
        Google.analytics.logEventAction("Trade", md);
        GuiPanels.ShowPanel(port);
    }

    public void Cancel()
    {
        foreach (var item in items)
        {
            item.Clear();
        }
        GuiPanels.ShowPanel(port);
    }
}
