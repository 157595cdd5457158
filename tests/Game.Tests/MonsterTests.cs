/*
 * Drives a Monster through a scripted level to check its patrol, turning, stomp damage, death
 * rewards and reset, and a shooting variant that fires at the hero. Both tests start from Level,
 * which builds the hero through World.HeroLevel and a monster whose components are attached while
 * it is inactive, so everything is wired before its enable-time code runs. After that, time
 * advances only through EngineHost steps, so each assertion reads state after a known number of
 * simulated seconds.
 */
using UnityEngine;
using Xunit;

public class MonsterTests
{
    // A level as the game builds it: HUD prefab, hero prefab of the saved role spawned by CameraControl, and a
    // Monster placed inactive (as saved in the scene) with its animated model, triggers and walk state.
    static Monster Level(out PlayerControl hero)
    {
        hero = World.HeroLevel();

        GameObject go = new GameObject("monster01", typeof(Rigidbody), typeof(AudioSource));
        // The object stays inactive so that EngineHost.Wire and the fields set next are in place
        // before the Monster's enable-time code runs on SetActive(true).
        go.SetActive(false);
        go.transform.position = new Vector3(20, 0, 0);
        GameObject model = new GameObject("model", typeof(Animator));
        model.transform.parent = go.transform;
        Monster m = go.AddComponent<Monster>();
        m.monster = model;
        EngineHost.Wire(m);
        m.force = 300;
        go.SetActive(true);
        // The animator starts in Walk, so the first Step already sees a patrolling monster.
        m.GetComponentInChildren<Animator>().Play("Walk");
        EngineHost.Step();
        return m;
    }

    [Fact]
    public void Monster_patrols_turns_and_dies_with_score_combo_and_big_coin()
    {
        Monster m = Level(out PlayerControl hero);
        m.dropBigCoin = true;
        ConfigManager.Instance.GetConfig<MonsterConfig>("MonsterConfig").bigCoin = EngineHost.CreatePrefab("bigCoin");
        m.SetHp(2);
        // The monster starts at x 20 with force 300, so one second of walking must carry it past x
        // 24. This shows it moves right before any turn.
        EngineHost.StepSeconds(1);
        Assert.True(m.transform.position.x > 24);
        GameObject turn = new GameObject("turn", typeof(BoxCollider)) { layer = Layer.TurnTriggerIndex };
        // A collider on the turn-trigger layer reverses the patrol. After 1.1 seconds, direction
        // must be -1 and the velocity negative.
        m.gameObject.SendMessage("OnTriggerEnter", turn.collider);
        EngineHost.StepSeconds(1.1f);
        Assert.Equal(-1, m.direction);
        Assert.True(m.rigidbody.velocity.x < 0);

        GameObject trig = m.trigger.gameObject;
        trig.AddComponent<MonsterTrigger>().monster = m;
        // With hit points set to 2, the first stomp only hurts: the hero bounces and IsHurt is
        // set. The 5.1 second wait lets the hurt state pass before the debug kill.
        trig.SendMessage("OnStepHit");
        Assert.True(hero.isBounce && m.GetComponentInChildren<Animator>().GetBool("IsHurt"));
        EngineHost.StepSeconds(5.1f);
        int combo = hero.comboCount;
        m.gameObject.AddComponent<MonsterDebug>().debug = true;
        // H with the MonsterDebug flag on kills the monster. The assertions expect score 10, one
        // enemy, one soul and one more combo. They also expect the trigger off, the model hidden
        // and exactly one big coin spawned, since dropBigCoin was set.
        EngineHost.SetKeyDown(KeyCode.H);
        EngineHost.StepSeconds(1);
        PlayerStat s = TmpRecordMgr.Instance.playerStat;
        Assert.Equal((10, 1, 1, combo + 1), (s.Score, s.Enemy, s.Soul, hero.comboCount));
        Assert.False(m.trigger.enabled);
        Assert.False(m.monster.activeSelf);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "bigCoin(Clone)");
        // Reset after death: shown again with full hit points, so one stomp does not kill it.
        m.ResetState();
        Assert.True(m.monster.activeSelf);
        EngineHost.StepSeconds(5.1f);
        // After the reset, a single stomp leaves the trigger enabled, which shows the full hit
        // points came back.
        trig.SendMessage("OnStepHit");
        Assert.True(m.trigger.enabled);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void ShootMonster_fires_at_the_hero_and_the_bullet_hurts_him()
    {
        Monster m = Level(out PlayerControl hero);
        GameObject bullet = EngineHost.CreatePrefab("bullet", typeof(BoxCollider), typeof(MonsterBullet));
        bullet.GetComponent<MonsterBullet>().moveSpeed = new Vector3(0.2f, 0, 0);
        (m.isShootMonster, m.direction, m.attackRange, m.startAttackTime, m.shootCD, m.shootPrefab) = (true, -1, 30, 0.5f, 5, bullet);
        EngineHost.StepSeconds(0.4f);
        Assert.True(m.isAttack);
        // At 0.4 seconds the attack has begun but the 0.5 second wind-up has not ended, so no
        // bullet exists yet. By 0.7 seconds one has spawned and travelled more than a unit left of
        // the monster.
        Assert.Null(GameObject.Find("bullet(Clone)"));
        EngineHost.StepSeconds(0.3f);
        GameObject shot = GameObject.Find("bullet(Clone)");
        Assert.True(shot.transform.position.x < m.transform.position.x - 1);
        shot.SendMessage("OnTriggerEnter", hero.collider);
        EngineHost.Step();
        // Unity's overloaded bool on GameObject is false once the object is destroyed, so this
        // checks that the bullet removed itself after hitting the hero.
        Assert.False(shot);
        // After the hit, RealHP must be 4 and the HUD heart label must read x2.
        Assert.Equal(4, hero.RealHP);
        Assert.Equal("x2", PlayPanel.self.heartLabel.text);
    }
}
