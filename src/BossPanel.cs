/*
 * Singleton panel that shows HP as "x" plus the number, e.g. "x3", and hides the "boss_UI" panel
 * once HP is zero or less.
 */
using UnityEngine;

public class BossPanel : MonoBehaviour
{
    public static BossPanel self;
    public GameObject[] hearts;
    public UILabel hpLabel;

    void Awake()
    {
        self = this;
    }

    public void UpdateHP(int hp)
    {
        hpLabel.text = "x" + hp;
        if (hp <= 0)
        {
            UIManager.instance.HidePanel("boss_UI", true);
        }
    }
}
