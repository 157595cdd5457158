using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pickup feedback on the HUD: coins fly to the coin counter (CoinEffect) with their value, and
/// heart, nut and fruit icons pop up for a moment.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    [System.Serializable]
    public class Fruit
    {
        public GameObject apple;
        public GameObject orange;
        public GameObject banana;
        public GameObject watermelon;
    }

    public static ScoreManager self;

    public GameObject goldCoin;
    public GameObject silverCoin;
    public Transform coinTarget;
    public GameObject heart;
    public GameObject nut;
    public Fruit fruit = new Fruit();
    public float showTime = 1f;

    // Coin effects hide themselves when they land and are reused.
    List<CoinEffect> coins = new List<CoinEffect>();

    void Awake()
    {
        self = this;
    }

    public void Create(int value, eCoinType type)
    {
        if (type == eCoinType.heart)
        {
            // The heart pickup (PropTrigger) gives back one heart here.
            if (PlayerControl.self != null)
                PlayerControl.self.OnHeal(1);
            CraateFruit(heart, showTime);
            return;
        }
        CoinEffect ce = Coin(type == eCoinType.silver ? silverCoin : goldCoin, value);
        if (ce != null)
            ce.Init();
    }

    // A coin flying from a world position.
    public void Create(int value, Vector3 position)
    {
        CoinEffect ce = Coin(goldCoin, value);
        if (ce != null)
            ce.Init(position);
    }

    public void CreateNut()
    {
        CraateFruit(nut, showTime);
    }

    // Shows a copy of the icon on the HUD for the given seconds.
    public void CraateFruit(GameObject prefab, float seconds)
    {
        if (prefab == null)
            return;
        GameObject go = NGUITools.AddChild(gameObject, prefab);
        go.SetActive(true);
        Destroy(go, seconds);
    }

    CoinEffect Coin(GameObject prefab, int value)
    {
        if (prefab == null || prefab.GetComponent<CoinEffect>() == null)
            return null;
        CoinEffect ce = null;
        foreach (CoinEffect c in coins)
            if (c != null && !c.gameObject.activeSelf && c.name == prefab.name)
                ce = c;
        if (ce == null)
        {
            ce = NGUITools.AddChild(gameObject, prefab).GetComponent<CoinEffect>();
            coins.Add(ce);
        }
        ce.gameObject.SetActive(true);
        ce.target = coinTarget;
        UILabel label = ce.GetComponentInChildren<UILabel>();
        if (label != null)
            label.text = value > 0 ? "+" + value : "";
        return ce;
    }
}
