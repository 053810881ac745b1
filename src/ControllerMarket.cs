/*
 * Runs the market screen as a pending trade. initGoods copies each good's hold count and a price
 * into a Res, and the up and down buttons change only Res.delta. The cargo total and money on
 * screen are computed from those deltas, so nothing real changes until the yes button calls trade.
 * trade charges the money, writes the new counts into the hold and calls OnTrade. The no button
 * and Escape leave for Port without writing anything back.
 */
using UnityEngine;

public class ControllerMarket : GuiControllerState
{
    public AudioClip audioTrade;
    public Texture wallpaper;
    public Texture[] textureGoods;
    public Texture textureUp;
    public Texture textureDown;
    public Texture textureLine;

    private Res[] goods;
    private Rect scrollRect;
    private Vector2 scrollPosition;

    protected override void Start()
    {
        base.Start();
        // The camera looks at the port from 20 units along the direction toward the ship, raised
        // by the added up vector.
        Vector3 offset = (this.ship.position - this.port.transform.position).normalized + Vector3.up;
        this.oper.look = this.port.transform.position;
        this.oper.point = this.oper.look + offset * 20;
        this.oper.render = false;
        this.initGoods();
    }

    protected override void OnDisable()
    {
        this.oper.render = true;
        base.OnDisable();
    }

    private void drawGood(Good good, Rect rect, int count, int moneys, int div)
    {
        int type = (int)good;
        Res res = this.goods[type];
        float h = rect.height;
        float size = rect.height * 0.7f;
        float offset = (h - size) / 2;
        Texture texture = this.textureGoods[type];

        // The texture starts one button width in, leaving room for the up button at the row's left
        // edge; in a 120 px row the button is 84 px wide and the texture begins at 84.
        Rect textureRect = new Rect(rect.x + size, rect.y, h, h);
        GUI.DrawTexture(textureRect, texture, ScaleMode.ScaleToFit);
        Rect labelRect = new Rect(textureRect.xMax + 5, rect.y, 180, rect.height);
        GUI.Label(labelRect, good.ToString(), "LabelBig");
        Rect countRect = new Rect(labelRect.xMax + 5, rect.y, 90, rect.height);
        GUI.Label(countRect, string.Format("{0}", res.count + res.delta), "LabelRight");
        Rect priceRect = new Rect(countRect.xMax + 5, rect.y, 190, rect.height);
        GUI.Label(priceRect, string.Format("${0}", res.price), "LabelRight");
        // Buying needs the pending cargo total below capacity and enough remaining money for div
        // units at this price.
        if (count < this.ship.cargoCapacity &&
            moneys >= (div * res.price) &&
            GUI.Button(new Rect(rect.x, rect.y + offset, size, size), this.textureUp))
        {
            this.PlayTap();
            res.Buy(div);
        }

        // Selling is offered while the pending count is above zero.
        if (res.count + res.delta > 0 &&
            GUI.Button(new Rect(rect.xMax - size, rect.y + offset, size, size), this.textureDown))
        {
            this.PlayTap();
            res.Sell(div);
        }
    }

    protected override void Update()
    {
        base.Update();
        this.updateScrollPosition(this.scrollRect, ref this.scrollPosition);
    }

    protected override void Compose(Rect bounds)
    {
        int count = this.goodsCount();
        // This is the money left after the pending trade; moneysDelta is positive when the trade
        // is a net purchase.
        int moneys = this.controller.moneys - this.moneysDelta();
        GUI.DrawTexture(bounds, this.wallpaper);
        GUI.Label(GUIHelper.Resize(bounds, 0, 0, 300, 100),
                   string.Format("{0}/{1}", count, this.ship.cargoCapacity), "LabelRight");
        GUI.Label(GUIHelper.Resize(bounds, 1, 0, 400, 100), string.Format("{0}$", moneys), "LabelRight");

        this.scrollRect = GUIHelper.Inset(bounds, 30, 100, 30, 100);

        Rect scrolledArea = this.scrollRect;
        scrolledArea.height = 1400;
        scrolledArea.width -= 14;
        scrolledArea.x = 0;
        scrolledArea.y = 0;
        this.scrollPosition = GUI.BeginScrollView(this.scrollRect, this.scrollPosition, scrolledArea, false, true);

        Rect itemRect = new Rect(0, 0, scrolledArea.width, 120);
        Rect lineRect = new Rect(0, 130, scrolledArea.width, 2);
        for (int i = 0; i < this.hold.items.Length; i++)
        {
            Good good = (Good)System.Enum.ToObject(typeof(Good), i);
            this.drawGood(good, itemRect, count, moneys, Hold.GetDivider(good));
            GUI.DrawTexture(lineRect, this.textureLine);
            itemRect.y += 120 + 24;
            lineRect.y += 120 + 24;
        }

        GUI.EndScrollView();
                                    
        // Both buttons are 140 px squares in the bottom corners of bounds, after bounds is inset
        // by 200 px on each side.
        if (GUI.Button(GUIHelper.Resize(GUIHelper.Inset(bounds, 200, 0, 200, 0), 0, 1, 140, 140), this.textureYes))
        {
            Game.PlayClipAtPoint(this.audioTrade, Vector3.zero);
            this.trade();
        }

        if (GUI.Button(GUIHelper.Resize(GUIHelper.Inset(bounds, 200, 0, 200, 0), 1, 1, 140, 140), this.textureNo))
        {
            this.PlayTap();
            this.exit();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.PlayTap();
            this.exit();
        }

    }

    private void exit()
    {
        this.controller.SetState("Port");
    }

    private void initGoods()
    {
        int charisma = this.controller.GetSkill(Skills.Charisma);
        this.goods = new Res[this.hold.items.Length];
        Vector3 shipPosition = this.ship.transform.position;
        for (int i = 0; i < this.hold.items.Length; i++)
        {
            Res res = new Res();
            Good good = (Good)System.Enum.ToObject(typeof(Good), i);
            res.good = good;
            // The price depends on the Charisma skill, the good and the ship's position.
            res.price = Hold.GetPrice(charisma, good, shipPosition);
            res.name = Hold.GetName(good);
            res.count = this.hold.items[i];
            this.goods[i] = res;
        }
    }

    private int goodsCount()
    {
        int result = 0;
        foreach (Res elem in this.goods)
            result += elem.count + elem.delta;

        return result;
    }

    private int moneysDelta()
    {
        int result = 0;
        // Each bought unit adds its price and each sold unit subtracts it; a delta of 3 at price
        // 10 adds 30.
        foreach (Res elem in this.goods)
            result += elem.delta * elem.price;

        return result;
    }

    private void trade()
    {
        // Money is settled first, and then the pending counts replace hold.items outright.
        this.controller.moneys -= this.moneysDelta();
        for (var i = 0; i < this.goods.Length; i++)
            this.hold.items[i] = this.goods[i].count + this.goods[i].delta;

        this.controller.OnTrade();
        this.exit();
    }
    
    /// <summary>
    /// Holds one good's pending trade: count is the hold amount at the start, and delta is the
    /// units bought (positive) or sold (negative).
    /// </summary>
    private class Res {
        public Good good;
        public string name;
        public int price;
        public int count;
        public int delta;
        public Res()
        {
        }
        public void Sell() {
            this.Sell(10);
        }
        public void Buy() {
            this.Buy(10);
        }
        public void Sell(int acount) {
            // Selling is capped at the pending amount; from count 5 and delta 0, Sell(10) sells 5
            // and leaves delta at -5.
            acount = Mathf.Min(acount, this.count + this.delta);
            int newDelta = this.delta - acount;
            if (this.count + newDelta >= 0)
                this.delta = newDelta;
        }

        public void Buy(int acount) {
            // There is no cap here; the caller checks capacity and money before drawing the
            // button.
            this.delta += acount;
        }
    }
}
