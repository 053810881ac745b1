/*
 * A cargo hold keeps per-good counts in a nine-slot array indexed by the Good value, and their
 * total is bounded by capacity. Inc, Dec and SetCount clamp each change to what fits and broadcast
 * "HoldChanged" through Messenger. Start and every capacity assignment trim any excess. Static
 * helpers give a good's name, its counting divider and a price that depends on charisma and map
 * position. OnEncode and OnDecode save and restore the array under the key "cargo".
 */
using System;
using UnityEngine;

public class Hold : MonoBehaviour
{
    public int _capacity;
    public int[] items = new int[9];
    
    public static string GetName(Good good)
    {
        return Enum.GetName(typeof(Good), good);
    }
    
    /// <summary>
    /// Knippel, Carcass and Bomb return 1; every other good returns 10.
    /// </summary>
    public static int GetDivider(Good good)
    {
        switch (good)
        {
            case Good.Knippel:
            case Good.Carcass:
            case Good.Bomb: return 1;
        }
        return 10;
    }
    
    public static int GetPrice(int charisma, Good good, Vector3 pos)
    {
        switch (good)
        {
            // Fixed-price goods get 5% cheaper per charisma point: 1000 at charisma 0 and 902 at
            // charisma 2 (1000 × 0.9025, truncated).
            case Good.Knippel: return (int)(1000 * Mathf.Pow(0.95f, charisma));
            case Good.Carcass: return (int)(2000 * Mathf.Pow(0.95f, charisma));
            case Good.Bomb: return (int)(10000 * Mathf.Pow(0.95f, charisma));
        }
        // Other goods have base price 30(g+1) with a ±40% swing that follows a sine of position,
        // and charisma multiplies the swing by 1.05 per point. Example: g = 1, x+y = 0 and
        // charisma 0 give range 60, deviation 24, s = sin(1) ≈ 0.841 and price ≈ 80.2, which
        // rounds up to the next ten, 90.
        int g = (int)good;
        float range = g * 30 + 30;
        float deviation = range * 0.4f;
        float f = (pos.x + pos.y)/800f;
        float s = Mathf.Sin(f + g);
        float price = range + deviation * s*Mathf.Pow(1.05f, charisma);
        return Mathf.CeilToInt(price/10)*10;
    }
    
    public void Clear()
    {
        for (int i = 0; i < items.Length; i++) {
            items[i] = 0;
        }
    }
    
    public void OnEncode(Coder2 coder)
    {
        print(GetType() + " Encode");
        coder.EncodeArray("cargo", items);
    }
    
    public void OnDecode(Coder2 coder)
    {
        print(GetType() + " Decode");
        items = coder.DecodeArray("cargo", new int[9]);
        // convertGoods copies into a fresh nine-slot array, padding with zeros or dropping extra
        // entries.
        items = convertGoods(items);
    }

    int[] convertGoods(int[] source)
    {
        int[] r = new int[9];
        for (int i = 0; i < source.Length && i < r.Length; i++) {
            r[i] = source[i];
        }
        return r;
    }
    
    protected void Start()
    {
        CheckCapacity();
    }
    
    public int GetCount()
    {
        var c = 0;
        foreach (var item in items)
            c += item;
        return c;
    }

    public int GetFreeSpace()
    {
        return capacity - GetCount();
    }
    
    public float fullness
    {
        get
        {
            // The division is in float, so a capacity of 0 gives Infinity or NaN instead of
            // throwing.
            return 1f * GetCount() / capacity;
        }
    }
    
    public int capacity
    {
        get
        {
            return _capacity;
        }
        set
        {
            _capacity = value;
            CheckCapacity();
        }
    }
    
    /// <summary>
    /// Excess is removed starting from slot 0, so lower-numbered goods are dropped first. Example:
    /// capacity 5 and items {3, 4} give garbage 2, taken from slot 0, which leaves {1, 4}.
    /// </summary>
    protected void CheckCapacity()
    {
        int garbage = GetCount() - capacity;
        if (garbage > 0) {
            for (int i = 0; i < items.Length; i++) {
                int l = Mathf.Min(items[i], garbage);
                garbage -= l;
                items[i] -= l;
                if (garbage == 0)
                {
                    break;
                }
            }
        }
    }

    public int GetCount(Good good)
    {
        return items[(int)good];
    }
    
    public int SetCount(Good good, int value)
    {
        int c = GetCount(good);
        // max is the free space plus what this good already holds, so the good can grow only until
        // the hold is full; negative requests clamp to 0.
        int max = capacity - GetCount() + c;
        items[(int)good] = Mathf.Max(0, Mathf.Min(max, value));
        Messenger<Hold>.Invoke("HoldChanged", this);
        return GetCount(good);
    }
    
    public int Inc(Good good, int value)
    {
        Assert.IsTrue(value >= 0);
        var free = capacity - GetCount();
        // Only what fits is added, and the amount actually added (possibly 0) is returned for
        // callers to check.
        var inc = Mathf.Min(free, value);
        items[(int)good] += inc;
        Messenger<Hold>.Invoke("HoldChanged", this);
        return inc;
    }
    
    public int Dec(Good good, int value)
    {
        print("dec " + value);
        Assert.IsTrue(value >= 0);
        var count = GetCount(good);
        var dec = Mathf.Min(count, value);
        items[(int)good] -= dec;
        Messenger<Hold>.Invoke("HoldChanged", this);
        return dec;
    }
    
    public void Garbage(Good good, int delta)
    {
        // A negative delta removes its magnitude; zero or positive values fail the assertion.
        Assert.IsTrue(delta < 0);
        Dec(good, -delta);
    }
}
