/*
 * One good's row in the market. UpdateItem refreshes price, hold count and divider from the parent
 * GuiMarket and shows count plus the pending delta; Buy and Sell change only the delta, in steps
 * of the divider, then ask the market to recompute every row.
 */
using UnityEngine;

public class GuiMarketItem : MonoBehaviour
{
    public Good good;
    public UILabel title;
    public UILabel countLabel;
    public UILabel priceLabel;
    public UIButton sell;
    public UIButton buy;

    private GuiMarket market;

    public int price;
    public int count;
    public int delta;
    public int divider;

    protected void Start()
    {
        useGUILayout = false;
        market = GameObjectHelper.GetParentComponent<GuiMarket>(this);
    }

    protected void OnEnable()
    {
        // The parent market is looked up again on enable as well as at Start.
        market = GameObjectHelper.GetParentComponent<GuiMarket>(this);
    }

    public void UpdateItem(int moneys, bool hasFreeSpace)
    {
        price = market.GetPriceFor(good);
        count = market.GetCountFor(good);
        divider = Hold.GetDivider(good);
        title.text = Hold.GetName(good);
        countLabel.text = (count + delta).ToString("#,##0");
        priceLabel.text = price.ToString("$#,##0");
        sell.gameObject.SetActiveRecursively(count + delta > 0);
        // Buying needs money for a whole lot: price 20 with divider 5 needs at least 100.
        buy.gameObject.SetActiveRecursively(moneys >= price * divider && hasFreeSpace);
    }

    protected void Buy(GameObject sender)
    {
        Google.analytics.logButtonEvent("Buy " + good.ToString());
        Buy(divider);
    }

    protected void Sell(GameObject sender)
    {
        Google.analytics.logButtonEvent("Sell " + good.ToString());
        Sell(divider);
    }

    private void Sell(int acount)
    {
        // Selling is capped at what is held after pending changes, e.g. count 10, delta -8,
        // divider 5 sells only 2, leaving delta -10.
        acount = Mathf.Min(acount, count + delta);
        int newDelta = delta - acount;
        if (count + newDelta >= 0)
            delta = newDelta;
        market.UpdateItems();
    }

    private void Buy(int acount)
    {
        // No limit is checked here; the row's buy button is hidden by UpdateItem when money or
        // space runs out.
        delta += acount;
        market.UpdateItems();
    }

    public void Clear()
    {
        delta = 0;
    }
}
