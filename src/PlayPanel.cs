using UnityEngine;
using LanbeRa;

/// <summary>
/// Level HUD ("game_running"): nut, coin and heart counts, and the buttons that hand input to
/// PlayerControl (NGUI OnPress/OnClick forwarded to the On* methods). Opens the death panel.
/// </summary>
public class PlayPanel : MonoBehaviour
{
    public static PlayPanel self;
    public UILabel nutLabel;
    public UILabel coinLabel;
    public UILabel heartLabel;
    public UITweener coinTween;
    public UITweener heartTween;
    public GameObject controls;
    public GameObject throwButton;
    public UISprite AttackImage;
    public GameObject attackEffect;
    public GameObject bossTip;
    public bool isCoinUp;
    bool completed;
    bool dieShown;
    // The move button held: -1, 0 or 1.
    float held;
    bool sliding;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        UpdateUI();
    }

    // A hidden HUD hears no button released: it comes back with none held.
    void OnDisable()
    {
        held = 0;
    }

    void Update()
    {
        // A slide drives the hero itself; on the frame it ends the held button does again.
        PlayerControl p = PlayerControl.self;
        if (p != null)
        {
            if (sliding && p.slideStopTime == 0)
                p.speed = held;
            sliding = p.slideStopTime != 0;
        }
        UpdateBlood(false);
        // Nothing else opens the death panel: once per death.
        if (GameState.state != eGameState.dead)
            dieShown = false;
        else if (!dieShown)
        {
            dieShown = true;
            UIManager.instance.ShowPanel("DieOverPanel");
        }
    }

    public void UpdateUI()
    {
        PlayerStat stat = TSingleton<TmpRecordMgr>.Instance.playerStat;
        nutLabel.text = "x" + stat.NutCount;
        coinLabel.text = "x" + stat.Coin;
        if (isCoinUp && coinTween != null)
        {
            coinTween.ResetToBeginning();
            coinTween.PlayForward();
        }
        isCoinUp = false;
        UpdateBlood(false);
    }

    public void UpdateBlood(bool flash)
    {
        if (PlayerControl.self != null)
            heartLabel.text = "x" + PlayerControl.self.UIHP;
        if (flash && heartTween != null)
        {
            heartTween.ResetToBeginning();
            heartTween.PlayForward();
        }
    }

    public void initBtnEnable()
    {
        completed = false;
        controls.SetActive(true);
        throwButton.SetActive(PlayerControl.self == null || !PlayerControl.self.flight.flightEnable);
    }

    // The way back to the hero shows the HUD again.
    public void DisableUI()
    {
        UIManager.instance.HidePanel("game_running", false);
        if (PlayerControl.self != null)
            PlayerControl.self.speed = 0;
    }

    public void GameComplete()
    {
        if (completed)
            return;
        completed = true;
        UIManager.instance.ShowPanel("game_COMPLETE");
    }

    // Shows the boss hint while the boss is off screen.
    public void CheckBoss(Transform boss)
    {
        if (Camera.main == null)
            return;
        float x = Camera.main.WorldToScreenPoint(boss.position).x;
        bossTip.SetActive(x < 0 || x > Screen.width);
    }

    public void OnLeftPress(bool pressed)
    {
        Move(-1, pressed);
    }

    public void OnRightPress(bool pressed)
    {
        Move(1, pressed);
    }

    void Move(float dir, bool pressed)
    {
        if (pressed)
            held = dir;
        else if (held == dir)
            held = 0;
        PlayerControl p = PlayerControl.self;
        if (p != null)
            p.speed = held;
    }

    // Jumps on press; while flying, holding it lifts the hero.
    public void OnJumpPress(bool pressed)
    {
        PlayerControl p = PlayerControl.self;
        if (p == null)
            return;
        p.flight.isFlightPressed = pressed && p.flight.flightEnable;
        if (pressed && p.isCanJumpOrThrow())
            p.wantedJumpTime = 0.1f;
    }

    public void OnAttack()
    {
        if (PlayerControl.self != null && GameState.state == eGameState.running)
            PlayerControl.self.ApplyAttack();
    }

    public void OnThrow()
    {
        if (PlayerControl.self != null)
            PlayerControl.self.ApplyThrow();
    }
}
