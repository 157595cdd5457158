/*
 * Tests for the boss levels: start, hits and death, coin drops, the entrance cutscene and
 * dialogue, guides, wall turns, and the Boss02, Boss04 and Boss07 helpers. Each test builds a
 * level through Level<T>, which places the boss inactive, applies the test's inspector values and
 * only then activates it. A test then drives it with SendMessage calls that stand in for physics
 * and animation events, and with EngineHost.Step or StepSeconds for time. Because the boss's
 * wake-up runs only on SetActive(true), any field a boss reads in Awake or Start must be set
 * inside the setup callback.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    // A boss level as the game builds it: HUD and boss panels, the hero spawned by CameraControl, the summon points
    // under "MonsterManager", the win camera "Game Complete/Position", and a boss of type T placed inactive (as saved
    // in the scene) with its model; setup sets the inspector values before it wakes.
    internal static T Level<T>(Action<T> setup = null) where T : BossBase
    {
        World.HeroLevel();
        World.Panel<BossPanel>("boss_UI");
        EngineHost.RegisterPrefab("UI/game_COMPLETE", EngineHost.CreatePrefab("game_COMPLETE"));
        new GameObject("spot").transform.parent = new GameObject("MonsterManager").transform;
        new GameObject("Position").transform.parent = new GameObject("Game Complete").transform;

        // The collider, rigidbody and audio source are added in the constructor so they already
        // exist when the boss component is added.
        GameObject go = new GameObject("boss", typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource));
        // Deactivated before AddComponent, so the boss's Awake cannot run until the model, the
        // wiring and setup are all in place.
        go.SetActive(false);
        // The cut-in test expects the camera to lock on at x 10, which is this position.
        go.transform.position = new Vector3(10, 0, 0);
        new GameObject("model", typeof(Animator)).transform.parent = go.transform;
        T boss = go.AddComponent<T>();
        EngineHost.Wire(boss);
        // A default of 3 is set before setup runs, so a setup callback can still lower it, as the
        // coin tests do with 1.
        boss.att.maxHP = 3;
        setup?.Invoke(boss);
        // Activating runs the boss's Awake and OnEnable with the final values, and the Step after
        // it lets Start and a first update run.
        go.SetActive(true);
        EngineHost.Step();
        return boss;
    }

    [Fact]
    public void Boss01_starts_on_game_start_takes_hits_and_its_death_ends_the_level()
    {
        Boss01 boss = Level<Boss01>();
        // The door's own references are wired separately because Level<T> wires only the boss
        // component.
        EngineHost.Wire(boss.bossDoor);
        // The opening position is set here, and the test later expects the door to end up at this
        // point.
        boss.bossDoor.openPos.position = new Vector3(0, 8, 0);
        PlayerControl hero = PlayerControl.self;
        // OnInitOver is the hero's "Init" animation event, and the HP label reads x3 right after
        // it because maxHP was 3.
        hero.OnInitOver();
        Assert.Equal("x3", BossPanel.self.hpLabel.text);
        GameObject hitBox = new GameObject("hitBox");
        // The hit box relays OnHit to the boss object it names, as a boss's collider child does.
        hitBox.AddComponent<BossTrigger>().boss = boss.gameObject;
        // Each pass drops one HP, so the label goes x2, x1, x0; the Step between hits lets each
        // hit finish before the next one arrives.
        for (int i = 2; i >= 0; i--)
        {
            EngineHost.Step();
            hitBox.SendMessage("OnHit");
            Assert.Equal("x" + i, BossPanel.self.hpLabel.text);
        }
        // Once HP reaches zero the boss HUD hides at once, and the mission-complete state only
        // follows on the next frame.
        Assert.False(UIManager.instance.IsPanelActive("boss_UI"));
        EngineHost.Step();
        Assert.Equal(eGameState.mission_complete, GameState.state);
        Assert.False(boss.trigger.enabled);
        // After 20 seconds the door has reached openPos, but the complete panel is still hidden;
        // it appears only by 25 seconds.
        EngineHost.StepSeconds(20);
        Assert.Equal(new Vector3(0, 8, 0), boss.bossDoor.door.position);
        Assert.False(UIManager.instance.IsPanelActive("game_COMPLETE"));
        EngineHost.StepSeconds(5);
        Assert.True(UIManager.instance.IsPanelActive("game_COMPLETE"));
        // One boss kill counts as a single enemy, the hero is moved to the "Game
        // Complete/Position" point, and the boss object is destroyed, so the Unity boolean test is
        // false.
        Assert.Equal(1, TmpRecordMgr.Instance.playerStat.Enemy);
        Assert.Equal(GameObject.Find("Position").transform.position, hero.transform.position);
        Assert.False(boss);
        // Time scale must be back to 1 after the ending.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void Issue9_3_dead_boss_coins_fan_out_by_angleStep()
    {
        // One HP so that a single stomp kills, and three coins so that the spread has a left, a
        // middle and a right coin.
        BossBase boss = Level<BossBase>(b => { b.att.maxHP = 1; b.drop.coinCnt = 3; b.drop.coinPrefab = EngineHost.CreatePrefab("coin", typeof(Rigidbody)); });
        PlayerControl.self.OnInitOver();
        EngineHost.Step();
        boss.OnStepHit();
        // Nine seconds covers the death sequence and the coin drop.
        EngineHost.StepSeconds(9);
        Rigidbody[] coins = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "coin(Clone)").ToArray();
        float[] vx = coins.Select(c => c.velocity.x).OrderBy(x => x).ToArray();
        // The side coins are launched at 15 degrees off vertical with speed 15, so their x speed
        // is 15 × sin 15° ≈ 15 × 0.2588 ≈ 3.88; the middle coin has x speed 0.
        float side = 15 * Mathf.Sin(15 * Mathf.Deg2Rad);
        Assert.Equal(new[] { -side, 0, side }, vx, (a, b) => Math.Abs(a - b) < 1e-3f);
        // Every dropped coin is expected to get a rigidbody mass of 0.2.
        Assert.All(coins, c => Assert.Equal(0.2f, c.mass, 1e-4f));
    }

    [Fact]
    public void Entrance_cutscene_then_BossTalkPanel_plays_the_mission_dialogue()
    {
        Boss01 boss = Level<Boss01>();
        BossTalkPanel p = World.Panel<BossTalkPanel>("BossTalkPanel").GetComponent<BossTalkPanel>();
        EngineHost.Wire(p.playerObj);
        EngineHost.Wire(p.bossObj);
        // Mission 1 picks the dialogue and the "boss1" portrait checked below.
        TmpRecordMgr.Instance.CurrentMission = 1;
        GameObject cut = new GameObject("Entrance", typeof(Animator));
        new GameObject("bossModel").transform.parent = cut.transform;
        // Placing the entrance trigger while Step runs takes camera following off before the
        // hero's run starts.
        EngineHost.Place<EntranceTrigger>(cut);
        EngineHost.Step();
        Assert.False(CameraControl.self.doFollow);
        PlayerControl.self.OnInitOver();
        // With an entrance present, OnInitOver moves into the entrance state and plays
        // "Boss01Entrance" instead of starting the run.
        Assert.Equal(eGameState.entrance, GameState.state);
        Assert.True(cut.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Boss01Entrance"));
        // OnEntranceOver is the cutscene's end event: it resumes the run, shows the boss HUD,
        // restores camera follow and removes the cutscene model child.
        cut.SendMessage("OnEntranceOver");
        Assert.Equal(eGameState.running, GameState.state);
        Assert.True(UIManager.instance.IsPanelActive("boss_UI") && CameraControl.self.doFollow);
        Assert.Equal(0, cut.transform.childCount);

        // The timeline after CameraUnLock: at 0.5 s the player's line shows and the boss bubble is
        // hidden; at 8.5 s the boss speaks and the player bubble is hidden; at 25.5 s the boss's
        // next line shows; by 33.5 s the talk panel is gone and the run HUD is back.
        boss.CameraUnLock(0);
        EngineHost.StepSeconds(0.5f);
        Assert.False(UIManager.instance.IsPanelActive("game_running"));
        Assert.Equal("boss1", p.bossImage.spriteName);
        Assert.Equal("让开！", p.playerObj.label.text);
        Assert.False(p.bossObj.gameObject.activeSelf);
        EngineHost.StepSeconds(8);
        Assert.Equal("你又来了！", p.bossObj.label.text);
        Assert.False(p.playerObj.gameObject.activeSelf);
        EngineHost.StepSeconds(17);
        Assert.Equal("这次你过不去。", p.bossObj.label.text);
        EngineHost.StepSeconds(8);
        Assert.False(UIManager.instance.IsPanelActive("BossTalkPanel"));
        Assert.True(UIManager.instance.IsPanelActive("game_running"));
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void Boss01_first_attack_only_shows_the_guide_then_its_weapon_hurts_the_hero()
    {
        GameObject weapon = null;
        Boss01 boss = Level<Boss01>(b =>
        {
            (weapon = new GameObject("weapon", typeof(BoxCollider))).transform.parent = b.transform;
            weapon.AddComponent<Boss01Weapon>().mBoss = b;
        });
        GuideControl guide = EngineHost.Place<GuideControl>();
        guide.steps = new GameObject[4];
        // Step slots are indexed by GuideType, so four hidden objects cover every guide the test
        // casts to an index.
        for (int i = 0; i < 4; i++) (guide.steps[i] = new GameObject("step" + i)).SetActive(false);
        PlayerControl hero = PlayerControl.self;
        hero.OnInitOver();
        GameObject eye = new GameObject("eye");
        eye.AddComponent<Boss01Observer>().boss = boss;
        // The first time the observer fires, only the BossAttack guide shows: time freezes at
        // scale 0, the hero is expected at y 19.9, and the weapon collider stays off.
        eye.SendMessage("OnTriggerEnter");
        Assert.True(guide.steps[(int)GuideControl.GuideType.BossAttack].activeSelf);
        Assert.Equal((0f, 19.9f, false), (Time.timeScale, hero.transform.position.y, weapon.collider.enabled));
        // The test has to restore the time scale by hand after leaving the guide before the next
        // trigger.
        GuideControl.Leave();
        Time.timeScale = 1;
        // The second time the observer fires, the BossMove guide shows and the weapon collider
        // turns on this time.
        eye.SendMessage("OnTriggerEnter");
        Assert.True(guide.steps[(int)GuideControl.GuideType.BossMove].activeSelf);
        Assert.True(weapon.collider.enabled);
        weapon.SendMessage("OnTriggerEnter", hero.collider);
        // A weapon hit takes the hero from 6 to 4 real HP, and the collider turns off again within
        // 2.6 seconds.
        Assert.Equal(4, hero.RealHP);
        EngineHost.StepSeconds(2.6f);
        Assert.False(weapon.collider.enabled);
    }

    [Fact]
    public void Boss07Spot_drops_the_boss_platform_in_to_throw_a_fireball_and_lifts_it_away()
    {
        // The boss is named "boss 07" and gets a fireball prefab, which the platform and spot are
        // expected to find.
        Boss07 boss = Level<Boss07>(b => { b.name = "boss 07"; b.fireBallPrefab = EngineHost.CreatePrefab("fireball", typeof(Rigidbody)); });
        PlayerControl.self.OnInitOver();
        GameObject holder = new GameObject("holder");
        boss.transform.parent = holder.transform;
        holder.transform.parent = new GameObject("Boss Platform").transform;
        Boss07Platform platform = EngineHost.Place<Boss07Platform>(holder.transform.parent.gameObject);
        // The holder starts inactive, and the spot's trigger is what shows it.
        holder.SetActive(false);
        Boss07Spot spot = EngineHost.Place<Boss07Spot>();
        (spot.transform.position, spot.dir) = (new Vector3(30, 0, 0), -1);
        spot.gameObject.SendMessage("OnTriggerEnter");
        Assert.True(holder.activeSelf);
        Assert.Equal(-1, boss.direction);
        EngineHost.StepSeconds(1.1f);
        // The platform reaches the spot within 1.1 seconds and throws a fireball moving left at 50
        // units per second during the next second.
        Assert.True(platform.transform.position == spot.transform.position);
        EngineHost.StepSeconds(1);
        Assert.Equal(-50f, GameObject.Find("fireball(Clone)").rigidbody.velocity.x, 1);
        EngineHost.StepSeconds(3.1f);
        Assert.False(holder.activeSelf);
        // About 3 seconds later the holder is hidden and the platform rests 50 units above the
        // spot, at (30, 50, 0).
        Assert.True(platform.transform.position == new Vector3(30, 50, 0));
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void Boss02_summons_minions_and_the_tip_points_to_it_off_screen()
    {
        Boss02 boss = Level<Boss02>(b =>
        {
            GameObject m = new GameObject("minion", typeof(Rigidbody), typeof(AudioSource));
            m.SetActive(false);
            new GameObject("model", typeof(Animator)).transform.parent = m.transform;
            EngineHost.Wire(m.AddComponent<Monster>());
            (b.monsters, b.generateInterval) = (new[] { new BossMonster { hp = 2, obj = m } }, 1);
            GameObject.Find("spot").transform.position = new Vector3(20, 0, 0);
        });
        // The camera at z −20 defines what counts as on screen for the boss tip.
        Camera.main.transform.position = new Vector3(0, 0, -20);
        PlayerControl.self.OnInitOver();
        EngineHost.Step();
        Assert.False(PlayPanel.self.bossTip.activeSelf);
        // Nothing is summoned before the first interval passes.
        Assert.Null(GameObject.Find("minion(Clone)"));
        EngineHost.StepSeconds(1);
        GameObject minion = GameObject.Find("minion(Clone)");
        // The clone is active, stands at the summon point's x of 20, takes its HP of 2 from the
        // BossMonster entry, and is launched upward faster than 70.
        Assert.Equal((true, 20f, 2), (minion.activeSelf, minion.transform.position.x, minion.GetComponent<Monster>().maxHP));
        Assert.True(minion.rigidbody.velocity.y > 70);
        Assert.True(boss.GetComponentInChildren<Animator>().GetBool("doSummon"));
        // Moving the boss to x 500 puts it off screen, so the next frame has to show the tip.
        boss.transform.position = new Vector3(500, 0, 0);
        EngineHost.Step();
        Assert.True(PlayPanel.self.bossTip.activeSelf);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void Boss04_throws_a_ball_at_the_hero_in_view_and_the_ball_hurts_him()
    {
        Level<Boss04>(b =>
        {
            (b.doAttack, b.direction, b.ballForce, b.throwBallDelay) = (true, -1, 20, 0.5f);
            b.ballPrefab = EngineHost.CreatePrefab("ball", typeof(SphereCollider), typeof(Rigidbody), typeof(Boss04Meteorite));
        });
        PlayerControl hero = PlayerControl.self;
        // The ball has to recognise the hero collider it touches, so the hero is given the same
        // layer he has in the game.
        hero.gameObject.layer = Layer.playerIndex; // the layer the hero prefab is saved on
        hero.OnInitOver();
        EngineHost.StepSeconds(0.4f);
        Assert.Null(GameObject.Find("ball(Clone)"));
        EngineHost.StepSeconds(0.2f);
        GameObject ball = GameObject.Find("ball(Clone)");
        Assert.Equal(-20f, ball.rigidbody.velocity.x);
        ball.SendMessage("OnTriggerEnter", hero.collider);
        // A ball hit costs 2 real HP, taking the hero from 6 to 4.
        Assert.Equal(4, hero.RealHP);
        // Throwing is not summoning, so the model's "doSummon" flag stays false.
        Assert.False(GameObject.Find("model").GetComponent<Animator>().GetBool("doSummon"));
        Assert.Empty(EngineHost.LogErrors);
    }

    // The physics engine telling a boss walking right that it ran into a wall 2 units ahead, at the given heights.
    static void HitWall(BossBase boss, params float[] heights)
    {
        // The "Wall" tag marks the collider as a wall for the boss's collision handling.
        GameObject wall = new GameObject("wall", typeof(BoxCollider)) { tag = "Wall" };
        // Every contact lies 2 units to the boss's right with its normal pointing left, which is
        // the pattern of an obstacle ahead of a boss walking right.
        ContactPoint[] at = Array.ConvertAll(heights, y => new ContactPoint(boss.transform.position + new Vector3(2, y, 0), Vector3.left));
        boss.gameObject.SendMessage("OnCollisionEnter", new Collision(wall.collider, at));
    }

    [Fact]
    public void Bosses_turn_away_from_a_wall_they_walk_into_however_many_contacts()
    {
        Boss01 one = Level<Boss01>();
        // Boss01 gets one contact and Boss04 gets two, and both have to end up facing −1, so one
        // turn must happen per collision, not one per contact.
        HitWall(one, 0);
        Assert.Equal(-1, one.direction);
        Boss04 four = Level<Boss04>();
        HitWall(four, 0, 1);
        Assert.Equal(-1, four.direction);
    }

    [Fact]
    public void Boss_death_runs_once_after_a_stomp_in_the_knockback_and_a_long_dead_animation()
    {
        // backTime 1 is the knockback length, and the stomp below arrives while it is still
        // running.
        BossBase boss = Level<BossBase>(b => { (b.att.maxHP, b.backTime, b.drop.coinCnt) = (1, 1, 3); b.drop.coinPrefab = EngineHost.CreatePrefab("coin", typeof(Rigidbody)); });
        PlayerControl.self.OnInitOver();
        EngineHost.Step();
        GameObject hitBox = new GameObject("hitBox");
        hitBox.AddComponent<BossTrigger>().boss = boss.gameObject;
        // The OnHit drops the boss to zero HP, and the following OnStepHit lands on a boss that is
        // already dead.
        hitBox.SendMessage("OnHit");
        hitBox.SendMessage("OnStepHit");
        // The label stays x0, so the late stomp does not take HP below zero.
        Assert.Equal("x0", BossPanel.self.hpLabel.text);
        EngineHost.StepSeconds(0.6f);
        Animator a = boss.GetComponentInChildren<Animator>();
        a.Play("Dead");
        // Playing the "Dead" state and tagging it lets the boss see its death animation running
        // for a long time.
        EngineHost.SetStateTag(a, "Dead");
        EngineHost.StepSeconds(6);
        // After 6 seconds, and again after 20, the kill is counted once and exactly three coins
        // exist, so the death steps did not run twice.
        Assert.Equal(1, TmpRecordMgr.Instance.playerStat.Enemy);
        EngineHost.StepSeconds(14);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "coin(Clone)"));
    }

    [Fact]
    public void Boss02Control_platform_sinks_to_a_spot_rocks_rises_and_starts_again()
    {
        // Boss02Control is tested alone on a fresh world, with no level around it.
        World.Fresh();
        GameObject rock = new GameObject("rock");
        rock.SetActive(false);
        Boss02Control c = rock.AddComponent<Boss02Control>();
        c.spots = new[] { new GameObject("spot").transform };
        c.spots[0].position = new Vector3(5, 0, 0);
        (c.upHeight, c.upDownSpeed, c.downStayTime, c.upStayTime, c.rotateTo, c.rotateSpeed) = (10, 10, 1, 1, new Vector3(0, 0, 10), 1);
        rock.SetActive(true);
        // Activation places it straight away at the spot raised by upHeight: (5, 0 + 10, 0).
        Assert.Equal(new Vector3(5, 10, 0), rock.transform.position);
        EngineHost.StepSeconds(1.05f);
        // After 1.05 seconds it has sunk onto the spot and turned to about 10 degrees.
        Assert.Equal(new Vector3(5, 0, 0), rock.transform.position);
        Assert.Equal(10, rock.transform.localEulerAngles.z, 1);
        EngineHost.StepSeconds(2);
        // Two seconds later it has stayed down, risen back to at least 10, and moved off to x
        // below 5.
        Assert.True(rock.transform.position.y >= 10 && rock.transform.position.x < 5);
        EngineHost.StepSeconds(1.2f);
        // Another 1.2 seconds brings it back over x 5 and sinking again (y below 9) with its
        // rotation reset to 0, which shows the cycle restarts.
        Assert.True(rock.transform.position.x == 5 && rock.transform.position.y < 9 && rock.transform.localEulerAngles.z == 0);
    }
}
