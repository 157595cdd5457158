using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial steps of a level. Enter shows the step's hint (steps[(int)type], holding its DemoPanel
/// button) once per level; the step waits until that button calls Leave. The boss attack step
/// stops time (DemoPanel.onAttackBoss restores it).
/// </summary>
public class GuideControl : MonoBehaviour
{
    public enum GuideType { move, Attack, BossAttack, BossMove }

    public static GuideControl self;

    public GameObject[] steps;
    public bool isInDemo;

    GameObject current;
    HashSet<GuideType> shown = new HashSet<GuideType>();

    void Awake()
    {
        self = this;
    }

    public static void Enter(GuideType type)
    {
        if (self == null || self.isInDemo || self.shown.Contains(type))
            return;
        int i = (int)type;
        if (self.steps == null || i >= self.steps.Length || self.steps[i] == null)
            return;
        self.shown.Add(type);
        self.isInDemo = true;
        self.current = self.steps[i];
        self.current.SetActive(true);
        if (type == GuideType.BossAttack)
            Time.timeScale = 0f;
    }

    public static void Leave()
    {
        if (self == null || !self.isInDemo)
            return;
        self.isInDemo = false;
        if (self.current != null)
            self.current.SetActive(false);
        self.current = null;
    }

    // The waiting step's hint, null when no step waits for its button.
    public static object GetInDemoControl()
    {
        return self != null && self.isInDemo ? self.current : null;
    }
}
