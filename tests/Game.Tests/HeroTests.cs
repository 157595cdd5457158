/*
 * Tests for the hero in a built level: spawning, role switching, movement, attacks, throwing, HP,
 * death and revive. Level() registers hero prefabs for roles 1 and 4 with fixed physics values,
 * places the HUD and death panels, and lets CameraControl spawn the saved role at the "Player"
 * spot. It then fires the hero's "Init" event and a ground contact, so each test starts with a
 * hero who is running and grounded. The helpers Spot, Pick, Enter and Touch stand in for physics
 * callbacks by sending the messages the engine would send.
 */
using LanbeRa;
using UnityEngine;
using Xunit;

// Hero in a level: spawn, moves, hits, throws, HP, death and revive; pickups in PickupTests.cs.
public partial class HeroTests
{
    // A level as its scene holds it: hero prefabs of roles 1 and 4, HUD and death panels, pet, score
    // feedback, cameras, a "Player" spot on the ground; CameraControl.Awake spawns the hero, then the
    // "Init" animation event (OnInitOver) starts the run.
    internal static PlayerControl Level()
    {
        World.Boot();
        GameObject nut = EngineHost.CreatePrefab("nut", typeof(Rigidbody));
        foreach (int id in new[] { 1, 4 })
        {
            // The prefab name comes from the hero config, so each registered path matches what the
            // spawner asks for.
            string n = ConfigManager.Instance.GetHeroConfig(id).prefab;
            GameObject h = EngineHost.CreatePrefab(n, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(Animator), typeof(PlayerControl));
            PlayerControl pc = h.GetComponent<PlayerControl>();
            pc.playerCollider = h.GetComponent<CapsuleCollider>();
            pc.roleSkin = new GameObject(n);
            pc.roleSkin.transform.parent = h.transform;
            EngineHost.Wire(pc);
            pc.flight.fligtObject = new GameObject("wings");
            pc.flight.fligtObject.transform.parent = h.transform;
            // Fixed values make the movement checks computable: force 10 gives 5 units in 0.5
            // seconds, and a jump of 30 against gravity −60 peaks at 30² / (2 × 60) = 7.5 under
            // plain ballistics.
            pc.force = 10; pc.jumpForce = 30; pc.gravity = -60; pc.slideForce = 20;
            // Throws launch along +x at 20, so the nut's expected velocity is (20, 0, 0).
            pc.throwPrefab = nut; pc.throwDirection = Vector3.right; pc.throwForce = 20;
            EngineHost.RegisterPrefab("prefab/chr/" + n, h);
        }
        EngineHost.RegisterPrefab("EasyTouch", EngineHost.CreatePrefab("EasyTouch"));
        World.Panel<PlayPanel>("game_running");
        World.Panel<NutPayPanel>("nut_pay_panel");
        World.Panel<DieOverPanel>("DieOverPanel").GetComponent<DieOverPanel>().Diam = new GameObject("Diam", typeof(UILabel), typeof(UISprite));
        GameObject d2 = World.Panel<DieOverPanel2>("DieOver3Panel");
        new GameObject("all", typeof(TweenPosition)).transform.parent = d2.transform;
        GameObject bg = new GameObject("bg", typeof(UISprite));
        bg.transform.parent = d2.transform;
        // reSurver is placed under "bg" because the death panel sets the price icon on the label's
        // parent sprite.
        d2.GetComponent<DieOverPanel2>().reSurver = new GameObject("price", typeof(UILabel)).GetComponent<UILabel>();
        d2.GetComponent<DieOverPanel2>().reSurver.transform.parent = bg.transform;
        EngineHost.Place<PetControl>();
        GameObject coin = EngineHost.CreatePrefab("gold", typeof(CoinEffect), typeof(UILabel));
        // A short coin effect keeps the effects from score pickups brief.
        coin.GetComponent<CoinEffect>().duration = 0.5f;
        EngineHost.Place<ScoreManager>().goldCoin = coin;
        new GameObject("UI Camera", typeof(Camera), typeof(UICamera)).camera.orthographic = true;
        // The hero spawns at y 5, and the ground sits just below at 4.5.
        new GameObject("Player").transform.position = new Vector3(0, 5, 0);
        new GameObject("ground", typeof(BoxCollider)).transform.position = new Vector3(0, 4.5f, 0);
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        EngineHost.Place<CameraControl>(cam);
        // Stepping once lets CameraControl spawn the hero, so PlayerControl.self exists
        // afterwards.
        EngineHost.Step();
        PlayerControl p = PlayerControl.self;
        p.OnInitOver();
        // Without this contact the hero would not count as grounded, and the first jump or stomp
        // checks depend on that.
        p.SendMessage("OnCollisionEnter", Touch("ground", p.transform.position));
        return p;
    }

    static Collision Touch(string name, Vector3 at)
    {
        // The contact normal points up, so the touch reads as standing on the named collider.
        return new Collision(GameObject.Find(name).collider, new ContactPoint(at, Vector3.up));
    }

    static T Spot<T>(string name, int layer = 0) where T : Component
    {
        GameObject g = new GameObject(name, typeof(BoxCollider));
        g.layer = layer;
        // When T is the collider that the constructor already added, GetComponent returns it; any
        // other T is placed onto the object.
        return g.GetComponent<T>() ?? EngineHost.Place<T>(g);
    }

    // A pickup, placed under a parent as level pieces are, touched by the hero.
    static PropTrigger Pick(eProp type)
    {
        PropTrigger t = Spot<PropTrigger>(type.ToString());
        // The "piece" parent lets a test check that the pickup's whole holder is removed.
        t.transform.parent = new GameObject("piece").transform;
        t.type = type;
        Enter(t);
        return t;
    }

    // The physics engine telling a trigger the hero entered it.
    static void Enter(Component c)
    {
        c.SendMessage("OnTriggerEnter", PlayerControl.self.collider);
    }

    [Fact]
    public void hero_spawns_as_saved_role_and_switches_role_keeping_HP()
    {
        PlayerControl p = Level();
        Assert.Equal("XiongDa", p.roleSkin.name);
        Assert.Equal("Player", p.name);
        Assert.Same(p.transform, CameraControl.self.Target);
        // An explosion costs 2 HP, taking 6 to 4, before the role switch.
        p.SendMessage("OnExplode");
        // The JinGubang pickup swaps in role 4: a new PlayerControl replaces the old one, which is
        // destroyed along with the pickup holder.
        GameObject holder = Pick(eProp.JinGubang).transform.parent.gameObject;
        EngineHost.Step();
        PlayerControl q = PlayerControl.self;
        Assert.False(p);
        Assert.False(holder);
        Assert.Equal("XD_SX", q.roleSkin.name);
        Assert.Same(q.transform, CameraControl.self.Target);
        // The new hero keeps the 4 HP, follows the camera target, and changes the attack icon.
        Assert.Equal(4, q.RealHP);
        Assert.Equal("金箍棒", PlayPanel.self.AttackImage.spriteName);
        Assert.Equal(4, TmpRecordMgr.Instance.ChangeRoleId);
        // The switch is recorded in ChangeRoleId only; the saved RoleID stays at 1.
        Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void hero_runs_slides_stops_after_the_slide_and_double_jumps()
    {
        PlayerControl p = Level();
        float x = p.transform.position.x;
        PlayPanel.self.OnRightPress(true);
        EngineHost.StepSeconds(0.5f);
        PlayPanel.self.OnRightPress(false);
        // Force 10 for 0.5 seconds gives about 10 × 0.5 = 5 units, checked within 4.5 to 5.5.
        Assert.InRange(p.transform.position.x - x, 4.5f, 5.5f);
        Assert.Equal(1, p.Direction);
        x = p.transform.position.x;
        // Staying on a slide trigger pushes the hero faster than running would, more than 3 units
        // in 0.5 seconds even though the button is released.
        Spot<SlideTrigger>("slope").SendMessage("OnTriggerStay", p.collider);
        EngineHost.StepSeconds(0.5f);
        Assert.True(p.transform.position.x > x + 3);
        EngineHost.StepSeconds(0.6f);
        x = p.transform.position.x;
        EngineHost.StepSeconds(0.5f);
        // Once the slide has ended, the hero stands still with no button held.
        Assert.Equal(x, p.transform.position.x, 2);
        float y = p.transform.position.y, top = y;
        PlayPanel.self.OnJumpPress(true);
        EngineHost.StepSeconds(0.05f);
        // The first jump leaves the ground, and the second press is made in mid-air.
        p.SendMessage("OnCollisionExit", Touch("ground", p.transform.position));
        EngineHost.StepSeconds(0.2f);
        PlayPanel.self.OnJumpPress(true);
        for (int i = 0; i < 60; i++, top = Mathf.Max(top, p.transform.position.y))
            EngineHost.Step();
        // A single jump peaks near 7.5, so a rise of 10 to 15 shows that the second jump happened.
        Assert.InRange(top - y, 10f, 15f);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void attack_hits_a_monster_and_falling_on_one_stomps_it()
    {
        PlayerControl p = Level();
        Monster[] m = new Monster[2];
        for (int i = 0; i < 2; i++)
        {
            m[i] = EngineHost.Place<Monster>(new GameObject("monster", typeof(BoxCollider), typeof(Rigidbody), typeof(Animator)));
            GameObject range = new GameObject("range", typeof(BoxCollider));
            range.layer = Layer.MonsterTriggerIndex;
            range.AddComponent<MonsterTrigger>().monster = m[i];
            m[i].trigger = range.collider;
            m[i].SetHp(i + 1);
        }
        // Waiting 2.1 seconds first lets the hero settle before the attack.
        EngineHost.StepSeconds(2.1f);
        PlayPanel.self.OnAttack();
        // The attack kills the 1-HP monster, counts the kill, and turns its trigger off.
        p.SendMessage("OnTriggerEnter", m[0].trigger);
        EngineHost.Step();
        Assert.Equal(1, TmpRecordMgr.Instance.playerStat.Enemy);
        Assert.False(m[0].trigger.enabled);
        EngineHost.StepSeconds(2f);
        // Leaving the ground and falling for 0.3 seconds makes the next monster contact a stomp.
        p.SendMessage("OnCollisionExit", Touch("ground", p.transform.position));
        EngineHost.StepSeconds(0.3f);
        p.SendMessage("OnTriggerEnter", m[1].trigger);
        float y = p.transform.position.y;
        EngineHost.StepSeconds(0.1f);
        Assert.True(m[1].GetComponent<Animator>().GetBool("IsHurt"));
        Assert.True(m[1].trigger.enabled);
        // The 2-HP monster is hurt but alive, so its trigger stays on, and the stomp bounces the
        // hero more than 1 unit up.
        Assert.True(p.transform.position.y > y + 1);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void throw_spends_a_nut_and_launches_it()
    {
        PlayerControl p = Level();
        // One nut, so one throw empties the stock and the label reads x0.
        TmpRecordMgr.Instance.playerStat.NutCount = 1;
        PlayPanel.self.OnThrow();
        Assert.True(p.isInThrowAnim());
        // The controller plays the throw on its throw layer; the hero holds still while it runs.
        p.GetComponent<Animator>().Play("throw.throw", 1);
        // Holding right during the throw must not move the hero.
        PlayPanel.self.OnRightPress(true);
        float x = p.transform.position.x;
        EngineHost.StepSeconds(0.5f);
        Assert.True(p.isInThrowAnim());
        Assert.Equal(x, p.transform.position.x);
        // HandleThrow is the animation event that actually spends the nut and launches it.
        p.HandleThrow();
        Assert.Equal("x0", PlayPanel.self.nutLabel.text);
        Assert.Equal(new Vector3(20, 0, 0), GameObject.Find("nut(Clone)").rigidbody.velocity);
        EngineHost.StepSeconds(0.4f);
        // The throw animation is over within 0.4 seconds.
        Assert.False(p.isInThrowAnim());
        Assert.Empty(EngineHost.LogErrors);
    }

    [Theory]
    [InlineData(false, ChargeID.FirstBulletGift, "0.1元")]
    [InlineData(true, ChargeID.BulletGift, "2元")]
    public void Throw_without_nuts_offers_ammo_and_unpaid_grants_nothing(bool boughtBefore, ChargeID pack, string price)
    {
        PlayerControl p = Level();
        // The "FristBuybullet" flag picks the offer: a false flag gives the first-purchase pack at
        // the lower price, and a true flag gives the regular pack.
        DataUtil.SetBool("FristBuybullet", boughtBefore);
        PlayPanel.self.OnThrow();
        Assert.False(p.isInThrowAnim());
        Assert.False(UIManager.instance.IsPanelActive("game_running"));
        Assert.True(UIManager.instance.IsPanelActive("nut_pay_panel"));
        Assert.Equal(price, NutPayPanel.self.paycost.text);
        NutPayPanel.self.OnBuy();
        // Buying asks for a charge with the pack's id, but with no payment result the panel stays
        // open, no nuts or endless ammo are granted, and the flag is unchanged.
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "pay" && (int)c.Args[0] == (int)pack);
        Assert.True(UIManager.instance.IsPanelActive("nut_pay_panel"));
        Assert.Equal(0, TmpRecordMgr.Instance.playerStat.NutCount);
        Assert.False(DataUtil.GetBool("Endlessbullet"));
        Assert.Equal(boughtBefore, DataUtil.GetBool("FristBuybullet"));
    }

    [Fact]
    public void death_counts_down_then_coins_revive_at_the_checkpoint()
    {
        PlayerControl p = Level();
        ResurrectPoint cp = Spot<ResurrectPoint>("checkpoint");
        cp.transform.position = new Vector3(30, 2, 0);
        // Touching the checkpoint sets the revive point to (30, 2, 0).
        Enter(cp);
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 500, UICurrencyType.None);
        DeadTrigger pit = Spot<DeadTrigger>("pit");
        // directDead makes the pit kill the hero at once, whatever his HP.
        pit.directDead = true;
        Enter(pit);
        EngineHost.Step();
        Assert.Equal(eGameState.dead, GameState.state);
        Assert.True(UIManager.instance.IsPanelActive("DieOverPanel"));
        // The countdown panel lasts 60 seconds in 0.1-second steps, and then the second death
        // panel takes over.
        EngineHost.StepSeconds(60.1f, 0.1f);
        Assert.False(UIManager.instance.IsPanelActive("DieOverPanel"));
        DieOverPanel2 over = UIManager.instance.GetPanel("DieOver3Panel").GetComponent<DieOverPanel2>();
        // The first revive costs 500 coins, which is all the hero has.
        Assert.Equal("x500", over.reSurver.text);
        over.OnRePlay();
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.False(over.gameObject.activeSelf);
        Assert.Equal(cp.transform.position, p.transform.position);
        Assert.Equal(6, p.RealHP);
        // Reviving restores 6 HP at the checkpoint, returns to the init state, and counts one
        // revive.
        Assert.Equal(eGameState.init, GameState.state);
        Assert.Equal(1, TmpRecordMgr.Instance.ReliveCount);
        // Once more, with no coins: the continue is free and leaves the panel too.
        p.OnInitOver();
        EngineHost.Step();
        Enter(pit);
        EngineHost.StepSeconds(60.2f, 0.1f);
        Assert.True(over.gameObject.activeSelf);
        // With 0 coins the continue is free and still closes the panel.
        over.OnContinue();
        Assert.False(over.gameObject.activeSelf);
        Assert.Equal(cp.transform.position, p.transform.position);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Theory]
    [InlineData(0, 500, "500", "jinbi")]
    [InlineData(1, 1000, "1000", "jinbi")]
    [InlineData(2, 2000, "2000", "jinbi")]
    [InlineData(9, 2000, "2000", "jinbi")]
    [InlineData(1, 999, "10", "zuanshi")]
    public void Revive_price_steps_with_the_revive_count(int relives, int coins, string price, string icon)
    {
        Level();
        TmpRecordMgr.Instance.ReliveCount = relives;
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, coins, UICurrencyType.None);
        DieOverPanel a = World.Show<DieOverPanel>("DieOverPanel");
        Assert.Equal(price, a.Diam.GetComponent<UILabel>().text);
        Assert.Equal(icon, a.Diam.GetComponent<UISprite>().spriteName);
        DieOverPanel2 b = World.Show<DieOverPanel2>("DieOver3Panel");
        Assert.Equal("x" + price, b.reSurver.text);
        // Both death panels must show the same price and icon.
        Assert.Equal(icon, b.reSurver.transform.parent.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void HP_is_two_points_a_heart_with_half_hits_invincibility_heals_and_death_at_zero()
    {
        PlayerControl p = Level();
        // Real HP counts half hearts: 6 points show as 3 hearts.
        Assert.Equal(6, p.RealHP);
        p.SendMessage("OnTriggerEnter", Spot<BoxCollider>("bite", Layer.MonsterAttackIndex));
        Assert.Equal(5, p.RealHP);
        // After a bite, 5 points still show 3 hearts, rounded up as (5 + 1) / 2 = 3.
        Assert.Equal(3, p.UIHP);
        Assert.Equal(3, p.GetUIHP());
        p.SendMessage("OnExplode");
        // An explosion during the invincibility that follows a hit does nothing; after 3.1 seconds
        // it costs 2, taking 5 to 3, shown as (3 + 1) / 2 = 2 hearts.
        Assert.Equal(5, p.RealHP);
        EngineHost.StepSeconds(3.1f);
        p.SendMessage("OnExplode");
        Assert.Equal(3, p.RealHP);
        Assert.Equal("x2", PlayPanel.self.heartLabel.text);
        Pick(eProp.heart);
        // A heart restores 2 points (3 to 5), and a doughnut stops at the maximum of 6.
        Assert.Equal(5, p.RealHP);
        Pick(eProp.doughnut);
        Assert.Equal(6, p.RealHP);
        // Three explosions, each 2 points and spaced past the invincibility, take 6 to 0 and kill
        // the hero.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.StepSeconds(3.1f);
            p.SendMessage("OnExplode");
        }
        Assert.Equal(0, p.RealHP);
        Assert.Equal(eGameState.dead, GameState.state);
    }
}
