/*
 * Tests for the tutorial triggers, the guide demo buttons and the camera. Level() builds a bare
 * level in which a CameraControl on the main camera spawns the saved hero at "Player" when it
 * wakes. The hero's own PlayerControl is then disabled, so each test moves him by setting his
 * position. GuideControl step slots are indexed by GuideType, so the tests fill them in enum
 * order.
 */
using UnityEngine;
using Xunit;

public class GuideTests
{
    // A level: main camera (also the UI camera) with CameraControl, whose Awake brings the saved hero in for "Player";
    // the hero's own moves are off, tests place him.
    internal static CameraControl Level()
    {
        // The hero prefab is registered under the path CameraControl loads for the saved role,
        // together with an "EasyTouch" prefab.
        GameObject hero = EngineHost.CreatePrefab("XiongDa", typeof(CapsuleCollider), typeof(AudioSource), typeof(Animator), typeof(PlayerControl));
        EngineHost.Wire(hero.GetComponent<PlayerControl>());
        EngineHost.RegisterPrefab("prefab/chr/XiongDa", hero);
        EngineHost.RegisterPrefab("EasyTouch", EngineHost.CreatePrefab("EasyTouch"));
        // This empty "Player" object is the spawn point that CameraControl looks for.
        new GameObject("Player");
        GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(UICamera));
        cam.tag = "MainCamera";
        // Placing the camera control runs its Awake, which creates the hero, so PlayerControl.self
        // exists only after this line.
        CameraControl c = EngineHost.Place<CameraControl>(cam);
        PlayerControl.self.enabled = false;
        return c;
    }

    [Fact]
    public void TutorialTrigger_shows_a_hint_while_the_hero_is_inside()
    {
        World.Boot();
        CameraControl c = Level();
        // The camera is stopped so that the hint's screen mapping uses the fixed position set
        // below.
        c.enabled = false;
        c.transform.position = new Vector3(0, 0, -10);
        EngineHost.Place<PlayPanel>();
        TutorialTrigger t = EngineHost.Place<TutorialTrigger>(new GameObject("tip", typeof(BoxCollider)));
        t.transform.position = new Vector3(3, 2, 0);
        t.tutorialPrefab = EngineHost.CreatePrefab("hint", typeof(TutorialItem));
        // With once set, a second entry adds no second hint, and leaving turns the trigger's
        // collider off.
        t.once = true;
        t.gameObject.SendMessage("OnTriggerEnter", PlayerControl.self.collider);
        t.gameObject.SendMessage("OnTriggerEnter", PlayerControl.self.collider);
        EngineHost.Step();
        TutorialItem[] hints = PlayPanel.self.GetComponentsInChildren<TutorialItem>();
        Assert.Single(hints);
        // The hint is expected at the trigger's world position (3, 2, 0).
        Assert.True(Vector3.Distance(new Vector3(3, 2, 0), hints[0].transform.position) < 1e-3f);
        t.gameObject.SendMessage("OnTriggerExit", PlayerControl.self.collider);
        EngineHost.Step();
        Assert.Empty(PlayPanel.self.GetComponentsInChildren<TutorialItem>());
        Assert.False(t.collider.enabled);
    }

    [Fact]
    public void DemoPanel_buttons_close_the_waiting_guide()
    {
        PlayerControl p = HeroTests.Level();
        GuideControl g = EngineHost.Place<GuideControl>();
        // The order move, attack, bossAttack, bossMove matches GuideType, so index 0 is move and
        // index 2 is BossAttack.
        g.steps = new[] { new GameObject("move"), new GameObject("attack"), new GameObject("bossAttack"), new GameObject("bossMove") };
        foreach (GameObject s in g.steps) s.SetActive(false);
        DemoPanel d = EngineHost.Place<DemoPanel>();
        // The move step's right button runs the hero with no HUD button held.
        GuideControl.Enter(GuideControl.GuideType.move);
        float x = p.transform.position.x;
        // The right button closes the move step, and with force 10 the hero covers more than 4
        // units in 0.5 seconds.
        d.onRight();
        Assert.False(g.steps[0].activeSelf);
        EngineHost.StepSeconds(0.5f);
        Assert.True(p.transform.position.x > x + 4);
        GuideControl.Enter(GuideControl.GuideType.BossAttack);
        Assert.True(g.steps[2].activeSelf);
        // The BossAttack step freezes time at scale 0 while the demo waits.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(DemoPanel.isInDemo());
        // onAttackBoss closes the step and sets the time scale back to 1.
        d.onAttackBoss();
        Assert.False(g.steps[2].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        GuideControl.Enter(GuideControl.GuideType.BossAttack);
        // Entering BossAttack a second time starts no demo, so the step shows only once.
        Assert.False(DemoPanel.isInDemo());

        // A GuideJumpHit in the scene counts as a running demo until onJump is pressed.
        GuideJumpHit j = EngineHost.Place<GuideJumpHit>();
        Assert.True(DemoPanel.isInDemo());
        d.onJump();
        // onJump asks for a 0.1-second jump, hides the jump guide and ends the demo.
        Assert.Equal(0.1f, PlayerControl.self.wantedJumpTime);
        Assert.False(j.gameObject.activeSelf);
        Assert.False(DemoPanel.isInDemo());
    }

    [Fact]
    public void camera_follows_the_hero_past_its_dead_zones_and_eases_in_flight()
    {
        World.Boot();
        CameraControl c = Level();
        PlayerControl hero = PlayerControl.self;
        Assert.Same(hero.transform, c.Target);
        // Dead zone half-width 1, vertical limit 2, horizontal damping 5.
        c.fixInnerW = 1; c.limitY = 2; c.xDamping = 5;
        hero.transform.position = new Vector3(0.5f, 1, 0);
        EngineHost.Step();
        // At x 0.5 the hero is inside the dead zone, so the camera stays at 0.
        Assert.Equal(0f, c.transform.position.x);
        hero.transform.position = new Vector3(5, 6, 0);
        EngineHost.Step();
        // At x 5 the camera stops at the zone's edge, 5 − 1 = 4, and the vertical limit of 2 keeps
        // y at 6 − 2 = 4 or above.
        Assert.Equal(4f, c.transform.position.x, 3);
        Assert.True(c.transform.position.y >= 4f);
        hero.flight.flightEnable = true;
        hero.transform.position = new Vector3(10, 6, 0);
        EngineHost.Step();
        // In flight the camera eases instead of snapping, so after one frame x lies strictly
        // between its old value and the target.
        Assert.InRange(c.transform.position.x, 4.1f, 9.9f);
    }

    [Fact]
    public void boss_cut_in_locks_on_the_boss_then_glides_back_and_opens_the_HUD()
    {
        BossBase boss = BossTests.Level<BossBase>();
        CameraControl c = CameraControl.self;
        // Damping 5 with maxMoveDistance 20 lets the glide back cover the 10 units over several
        // frames.
        c.xDamping = 5; c.maxMoveDistance = 20;
        // The boss's "enter" message turns the camera to the boss at x 10 and keeps the run HUD
        // hidden.
        boss.SendMessage("enter", 5f);
        EngineHost.Step();
        Assert.Equal(10f, c.transform.position.x);
        Assert.False(UIManager.instance.IsPanelActive("game_running"));
        c.ChangeTarget(PlayerControl.self.gameObject);
        // backToPlayer makes the camera glide, so one frame moves it only a little toward 0.
        c.backToPlayer = true;
        EngineHost.Step();
        Assert.InRange(c.transform.position.x, 9f, 9.9f);
        Assert.False(UIManager.instance.IsPanelActive("game_running"));
        EngineHost.StepSeconds(2f);
        Assert.Equal(0f, c.transform.position.x, 3);
        Assert.False(c.backToPlayer);
        // Once the glide ends, the camera sits on the hero at 0, backToPlayer is cleared, and the
        // HUD and its controls show.
        Assert.True(UIManager.instance.IsPanelActive("game_running") && PlayPanel.self.controls.activeSelf);
    }
}
