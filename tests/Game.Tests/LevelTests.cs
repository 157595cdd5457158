/*
 * Drives a level's gameplay components through the EngineHost test host. Unity messages such as
 * OnTriggerEnter are sent by hand, and frames or simulated seconds are stepped so that timed
 * effects can be checked. Most tests start from Level, which builds the hero scene and returns
 * PlayerControl.self; tests that need no hero call World.Fresh instead. The assertions read static
 * state left by the components, such as GameState.state, TmpRecordMgr.Instance,
 * ResurrectPoint.current and Time.timeScale. Timed checks bracket a delay from both sides, for
 * example 2.9 s before and 3.1 s after a 3 s wait, so an early or a late effect fails.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // A level as the game builds it: HUD and complete panels, the background MusicManager, the hero spawned by
    // CameraControl, in the running state when run is set.
    static PlayerControl Level(bool run = false)
    {
        // Builds the scene the rest of this helper adds to; PlayerControl.self, read below without
        // any other setup, comes from this scene.
        World.HeroLevel();
        // Registered under this path so the win test finds a game_COMPLETE panel to show.
        EngineHost.RegisterPrefab("UI/game_COMPLETE", EngineHost.CreatePrefab("game_COMPLETE"));
        // The object stays inactive while MusicManager is added and flagged, so the component's
        // Awake and OnEnable run only when it is activated, with isBackgroundMusic already true.
        GameObject music = new GameObject("music", typeof(AudioSource));
        music.SetActive(false);
        music.AddComponent<MusicManager>().isBackgroundMusic = true;
        music.SetActive(true);
        // Only tests that need the hero moving (slide, platform) pass run; the others leave the
        // hero in its default state.
        if (run) PlayerControl.self.OnInitOver();
        // One frame lets the Start methods of everything created above run before a test touches
        // them.
        EngineHost.Step();
        return PlayerControl.self;
    }

    [Fact]
    public void GameCompleteTrigger_wins_and_shows_the_complete_panel_after_3s()
    {
        PlayerControl hero = Level();
        GameObject win = new GameObject("winCamera");
        win.SetActive(false);
        // The win camera starts inactive; the trigger is expected to switch it on, which is
        // asserted further down.
        EngineHost.Wire(win.AddComponent<WinCamera>());
        GameCompleteTrigger t = EngineHost.Place<GameCompleteTrigger>(new GameObject("Game Complete", typeof(BoxCollider), typeof(AudioSource)));
        t.winCamera = win;
        // Everything asserted before the first StepSeconds happens synchronously inside this one
        // message.
        t.gameObject.SendMessage("OnTriggerEnter", hero.collider);
        Assert.Equal(eGameState.mission_complete, GameState.state);
        Assert.False(UIManager.instance.IsPanelActive("game_running") || t.xiongEr.activeSelf || t.collider.enabled);
        Assert.True(hero.GetComponent<Animator>().GetBool("IsWin"));
        Assert.False(MusicManager.self.audio.enabled);
        Assert.True(win.activeSelf);
        Assert.False(GameObject.Find("Main Camera").camera.enabled);
        // 2.9 s and then 0.2 s bracket a 3 s delay: the panel must be absent just before it and
        // present just after.
        EngineHost.StepSeconds(2.9f);
        Assert.False(UIManager.instance.IsPanelActive("game_COMPLETE"));
        EngineHost.StepSeconds(0.2f);
        Assert.True(UIManager.instance.IsPanelActive("game_COMPLETE"));
    }

    [Fact]
    public void ResurrectPoint_resets_its_objects_when_the_hero_revives_there()
    {
        PlayerControl hero = Level();
        GameObject crate = new GameObject("box", typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody));
        crate.rigidbody.isKinematic = true;
        Box box = EngineHost.Place<Box>(crate);
        TriggerMovePlatform lift = EngineHost.Place<TriggerMovePlatform>(new GameObject("lift", typeof(BoxCollider)));
        (lift.end.position, lift.speed) = (new Vector3(0, 10, 0), 1);
        ResurrectPoint rp = EngineHost.Place<ResurrectPoint>(new GameObject("rp", typeof(BoxCollider)));
        rp.transform.position = new Vector3(5, 0, 0);
        WaterPoolTrigger pool = EngineHost.Place<WaterPoolTrigger>(new GameObject("pool", typeof(BoxCollider)));
        (pool.tweenPosition.to, pool.tweenPosition.enabled) = (new Vector3(0, -5, 0), false);
        // Only objects listed here are expected to return to their initial state when the hero
        // revives at rp.
        rp.resetObjects = new[] { crate, lift.gameObject, pool.gameObject };
        // Entering the point makes it the current checkpoint, which Resurrect later uses as the
        // spawn position.
        rp.gameObject.SendMessage("OnTriggerEnter", hero.collider);
        Assert.Same(rp, ResurrectPoint.current);
        crate.SendMessage("OnHead", Vector3.zero);
        lift.gameObject.SendMessage("OnTriggerEnter", hero.collider);
        pool.gameObject.SendMessage("OnTriggerEnter", hero.collider);
        // After 1.1 s the crate has gone and the lift has reached its end, so the reset below has
        // real changes to undo.
        EngineHost.StepSeconds(1.1f);
        Assert.False(crate.activeSelf);
        Assert.Equal(new Vector3(0, 10, 0), lift.target.position);
        // A hint that pauses the game is on screen when the hero dies.
        TutorialTrigger tip = EngineHost.Place<TutorialTrigger>(new GameObject("tip", typeof(BoxCollider)));
        tip.tutorialPrefab = EngineHost.CreatePrefab("hint", typeof(TutorialItem));
        tip.tutorialPrefab.GetComponent<TutorialItem>().doPause = true;
        tip.gameObject.SendMessage("OnTriggerEnter", hero.collider);
        // The pausing hint sets timeScale to 0; the check for 1 after Resurrect shows that
        // reviving restores normal time.
        Assert.Equal(0f, Time.timeScale);
        hero.DirectDead();
        hero.Resurrect();
        // After reviving, the state is back to init, HP reads 6 and the relive counter has gone
        // from 0 to 1.
        Assert.Equal((eGameState.init, 6, 1), (GameState.state, hero.RealHP, TmpRecordMgr.Instance.ReliveCount));
        Assert.Equal(rp.transform.position, hero.transform.position);
        Assert.True(crate.activeSelf && box.collider.enabled && box.renderer.enabled);
        Assert.Equal(Vector3.zero, lift.target.position);
        Assert.Equal(1f, Time.timeScale);
        // The pool plays again from its start.
        pool.gameObject.SendMessage("OnTriggerEnter", hero.collider);
        EngineHost.Step();
        Assert.True(pool.tweenPosition.transform.localPosition.y > -1);
    }

    [Fact]
    public void Stomped_bomb_box_counts_down_and_its_blast_breaks_a_box_for_props_and_score()
    {
        PlayerControl hero = Level();
        // Makes the prefab at this path available to the boxes built below.
        EngineHost.RegisterPrefab("prefab/baozhafanwei", EngineHost.CreatePrefab("baozhafanwei"));
        // Builds a kinematic box of the given type at (x, 0, 0); being kinematic, it stays put
        // unless a test clears the flag.
        Box Make(BoxType type, float x)
        {
            GameObject g = new GameObject(type.ToString(), typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody));
            (g.rigidbody.isKinematic, g.transform.position) = (true, new Vector3(x, 0, 0));
            Box b = EngineHost.Place<Box>(g);
            b.type = type;
            return b;
        }
        // This box is made non-kinematic and given a downward speed of 30, so that its collisions
        // count as a real landing.
        Box falling = Make(BoxType.explodableBox, -10);
        (falling.rigidbody.isKinematic, falling.rigidbody.velocity) = (false, new Vector3(0, -30, 0));
        EngineHost.Step();
        // It lands and bounces: the second contact comes during its countdown.
        for (int i = 0; i < 2; i++) falling.gameObject.SendMessage("OnCollisionEnter", new Collision());
        // The two contacts together score exactly 10, so the bounce during the countdown adds
        // nothing.
        Assert.Equal(10, TmpRecordMgr.Instance.playerStat.Score);
        // Cleared so that the later score checks count only the stomp and the blast.
        TmpRecordMgr.Instance.playerStat.Score = 0;
        Box bomb = Make(BoxType.explodableBox, 10);
        (bomb.explodeRadius, bomb.explodeLayer) = (5, -1);
        // A ten-column digit sheet under the bomb: an offset of 0.1 is one column (1/10), checked
        // after 1.5 s.
        AnimateTexture digit = new GameObject("digit", typeof(MeshRenderer)).AddComponent<AnimateTexture>();
        (digit.columns, digit.transform.parent, digit.renderer.material) = (10, bomb.transform, new Material((Shader)null));
        bomb.gameObject.AddComponent<BoxDebug>().isDebug = true;
        Box crate = Make(BoxType.breakableBox, 12);
        crate.prop = new[] { new Prop { prop = EngineHost.CreatePrefab("nut"), count = 2 } };
        // The stone inside the radius must survive the blast without logging errors, which the
        // final LogErrors check covers.
        EngineHost.Place<Stone>(new GameObject("stone", typeof(BoxCollider))).transform.position = new Vector3(8, 0, 0);
        // Grounding the bomb means the hero landed on it: the hero bounces and the stomp scores 10
        // at once.
        bomb.gameObject.SendMessage("OnGrounded");
        Assert.True(hero.isBounce);
        Assert.Equal(10, TmpRecordMgr.Instance.playerStat.Score);
        Assert.NotNull(GameObject.Find("Cube"));
        // Midway through the countdown the crate is still intact; after 2 more seconds (3.5 s in
        // all) the bomb and the crate are both gone.
        EngineHost.StepSeconds(1.5f);
        Assert.Equal(0.1f, digit.renderer.material.mainTextureOffset.x, 1e-4f);
        Assert.True(crate.gameObject.activeSelf);
        EngineHost.StepSeconds(2);
        Assert.False(bomb.gameObject.activeSelf || crate.gameObject.activeSelf);
        // Two nut clones, matching the crate's prop count of 2.
        Assert.Equal(2, Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "nut(Clone)").Length);
        // The blast adds 10 to the 10 scored by the stomp.
        Assert.Equal(20, TmpRecordMgr.Instance.playerStat.Score);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void Plate_door_mine_car_fallen_stone_secret_room_water_and_traps()
    {
        PlayerControl hero = Level();
        Collider h = hero.collider;
        DoorTrigger plate = EngineHost.Place<DoorTrigger>(new GameObject("plate", typeof(BoxCollider), typeof(AudioSource)));
        (plate.end.position, plate.moveSpeed) = (new Vector3(0, 5, 0), 10);
        // 40 frames of standing on the plate at moveSpeed 10 carry the door the 5 units to its
        // end.
        for (int i = 0; i < 40; i++) { plate.gameObject.SendMessage("OnTriggerStay", h); EngineHost.Step(); }
        Assert.Equal(new Vector3(0, 5, 0), plate.door.position);
        // A second with nobody on the plate brings the door back to its start.
        EngineHost.StepSeconds(1);
        Assert.Equal(Vector3.zero, plate.door.position);
        // Once: a short press latches the door open.
        plate.once = true;
        plate.gameObject.SendMessage("OnTriggerEnter", h);
        for (int i = 0; i < 5; i++) { plate.gameObject.SendMessage("OnTriggerStay", h); EngineHost.Step(); }
        EngineHost.StepSeconds(1);
        Assert.Equal(new Vector3(0, 5, 0), plate.door.position);

        GameObject ground = new GameObject("ground", typeof(BoxCollider));
        (ground.transform.position, ground.transform.localScale) = (new Vector3(50, 0, 0), new Vector3(100, 1, 1));
        MineCar car = EngineHost.Place<MineCar>(new GameObject("car", typeof(AudioSource)));
        (car.transform.position, car.end.position, car.speed) = (new Vector3(40, 3, 0), new Vector3(60, 0, 0), 5);
        EngineHost.Place<MineCarActivator>().mineCar = car;
        // Activator objects are found by name because Place names each object after its component
        // type.
        GameObject.Find("MineCarActivator").SendMessage("OnTriggerEnter", h);
        FallenStone stone = EngineHost.Place<FallenStone>();
        (stone.end.position, stone.speed, stone.delayTime) = (new Vector3(0, -10, 0), 20, 0.5f);
        EngineHost.Place<FallenStoneActivator>().fallenStone = stone;
        GameObject.Find("FallenStoneActivator").SendMessage("OnTriggerEnter", h);
        EngineHost.StepSeconds(0.4f);
        // At 0.4 s the stone is still inside its 0.5 s delay and has not moved.
        Assert.Equal(Vector3.zero, stone.transform.position);
        EngineHost.StepSeconds(0.6f);
        // After 1 s the car is expected within 0.05 of (45, 1.5, 0), about 5 units on at speed 5.
        Assert.True(Vector3.Distance(new Vector3(45, 1.5f, 0), car.transform.position) < 0.05f);
        // Moving for 0.5 s after the delay at speed 20 covers 10 units, exactly the distance to
        // end; Unity's == on Vector3 tolerates float error.
        Assert.True(new Vector3(0, -10, 0) == stone.transform.position);

        SecretRoom room = EngineHost.Place<SecretRoom>();
        room.gameObject.SendMessage("OnTriggerEnter", h);
        // Entering the secret room counts it once in the player stats, and the room then
        // deactivates itself.
        Assert.Equal(1, TmpRecordMgr.Instance.playerStat.SecretRoom);
        Assert.False(room.gameObject.activeSelf);
        EngineHost.Place<WaterSurface>().gameObject.SendMessage("OnTriggerEnter", h);
        Assert.True(hero.isBounce);
        Door door = EngineHost.Place<Door>();
        // A collider that is not the hero's leaves HP untouched at 6.
        door.gameObject.SendMessage("OnTriggerStay", new GameObject("rock", typeof(SphereCollider)).collider);
        Assert.Equal(6, hero.RealHP);
        DeadTrigger spikes = EngineHost.Place<DeadTrigger>();
        spikes.OnTriggerEnter(h);
        // Spikes take 2 HP (6 to 4); after the 5 s step the door takes 2 more (4 to 2).
        Assert.Equal(4, hero.RealHP);
        EngineHost.StepSeconds(5);
        door.gameObject.SendMessage("OnTriggerStay", h);
        Assert.Equal(2, hero.RealHP);
        // With directDead set, one touch ends the run whatever the HP is.
        spikes.directDead = true;
        spikes.OnTriggerEnter(h);
        Assert.Equal(eGameState.dead, GameState.state);
    }

    [Fact]
    public void SlideTrigger_carries_the_running_hero_along_its_spline()
    {
        PlayerControl hero = Level(true);
        // Three children at x = 0, 10 and 20, the middle one dropped to y = -5, make a dipping
        // path for the SplineController.
        GameObject slope = new GameObject("slope", typeof(BoxCollider), typeof(SplineController));
        foreach (float x in new[] { 0f, 10f, 20f })
        {
            Transform p = new GameObject("p").transform;
            (p.parent, p.position) = (slope.transform, new Vector3(x, x == 10 ? -5 : 0, 0));
        }
        EngineHost.Place<SlideTrigger>(slope);
        // A single OnTriggerStay starts the slide; the hero is then carried along the path with no
        // further messages.
        slope.SendMessage("OnTriggerStay", hero.collider);
        float near = 99;
        // Over 70 frames the closest approach to the dip is tracked, so the test proves the hero
        // passed through the low point and did not simply cut across to the end.
        for (int i = 0; i < 70; i++)
        {
            EngineHost.Step();
            near = Mathf.Min(near, Vector3.Distance(hero.transform.position, new Vector3(10, -5, 0)));
        }
        Assert.True(near < 0.5f);
        Assert.True(Vector3.Distance(hero.transform.position, new Vector3(20, 0, 0)) < 0.5f);
    }

    /// <summary>
    /// Counts OnEnable calls: the first comes when the component is added to the active object, so
    /// 2 means the object was switched off and on once.
    /// </summary>
    class Enables : MonoBehaviour { public int n; void OnEnable() { n++; } }

    [Fact]
    public void Crow_leaves_as_the_hero_comes_and_returns_after_frog_croaks_special_role_blinks()
    {
        PlayerControl hero = Level();
        Crow crow = EngineHost.Place<Crow>(new GameObject("crow", typeof(Animation), typeof(AudioSource)));
        Animation anim = crow.GetComponent<Animation>();
        EngineHost.Place<CrowIn>().co = crow;
        EngineHost.Place<CrowOut>().co = crow;
        // One frame starts the crow's idle loop, which may be either of two clips.
        EngineHost.Step();
        Assert.True(anim.IsPlaying("idle_look_01") || anim.IsPlaying("idle_ruffle_01"));
        GameObject.Find("CrowIn").SendMessage("OnTriggerEnter", hero.collider);
        Assert.True(anim.IsPlaying("tap_react_01"));
        // 1.1 s after the reaction the crow's body is hidden.
        EngineHost.StepSeconds(1.1f);
        Assert.False(crow.body.activeSelf);
        GameObject.Find("CrowOut").SendMessage("OnTriggerExit", hero.collider);
        // 2.8 s and then 0.3 s more bracket the crow's return after the hero leaves.
        EngineHost.StepSeconds(2.8f);
        Assert.False(crow.body.activeSelf);
        EngineHost.StepSeconds(0.3f);
        Assert.True(crow.body.activeSelf && anim.IsPlaying("idle_fly_in_01"));

        Forg frog = EngineHost.Place<Forg>(new GameObject("frog", typeof(Animation)));
        GameObject role = new GameObject("role");
        Enables seen = role.AddComponent<Enables>();
        role.AddComponent<SpecialRole>();
        // Within 3.4 s the frog has played its animation and the special role has blinked off and
        // back on once.
        EngineHost.StepSeconds(3.4f);
        Assert.True(frog.GetComponent<Animation>().isPlaying);
        Assert.Equal(2, seen.n);
    }

    [Fact]
    public void UpDownStone_thuds_each_time_it_comes_back_down()
    {
        World.Fresh();
        GameObject g = new GameObject("stone", typeof(AudioSource));
        TweenPosition tw = g.AddComponent<TweenPosition>();
        (tw.to, tw.style) = (new Vector3(0, 10, 0), UITweener.Style.PingPong);
        UpDownStone s = g.AddComponent<UpDownStone>();
        s.sound = new AudioClip();
        // No sound at 0.9 s while it is still up; by 1.9 s it has come back down and plays its
        // clip.
        EngineHost.StepSeconds(0.9f);
        Assert.False(g.audio.isPlaying);
        EngineHost.StepSeconds(1);
        Assert.True(g.audio.isPlaying && g.audio.clip == s.sound);
    }

    [Fact]
    public void TreeFall_turns_on_its_root_and_thuds_on_solid_ground_only()
    {
        World.Fresh();
        GameObject tree = new GameObject("tree", typeof(Rigidbody), typeof(AudioSource));
        // Set before TreeFall is added, so the zero checked below shows that TreeFall moves the
        // centre of mass to the root.
        tree.rigidbody.centerOfMass = Vector3.up * 5;
        tree.AddComponent<TreeFall>().sound = new AudioClip();
        Assert.Equal(Vector3.zero, tree.rigidbody.centerOfMass);
        // A collider carrying a Rigidbody does not make the tree thud; a static ground collider
        // does.
        tree.SendMessage("OnTriggerEnter", new GameObject("rock", typeof(SphereCollider), typeof(Rigidbody)).collider);
        Assert.False(tree.audio.isPlaying);
        tree.SendMessage("OnTriggerEnter", new GameObject("ground", typeof(BoxCollider)).collider);
        Assert.True(tree.audio.isPlaying);
    }

    [Fact]
    public void PlatformControl_lets_the_hero_pass_up_through_its_platform()
    {
        PlayerControl hero = Level(true);
        GameObject board = new GameObject("board", typeof(BoxCollider));
        // The board sits where the hero is; with no PlatformControl it does not change the hero's
        // layer.
        board.transform.position = hero.transform.position;
        EngineHost.Step();
        Assert.NotEqual(Layer.PlayerFlashIndex, hero.gameObject.layer);
        board.AddComponent<PlatformControl>();
        EngineHost.Step();
        // Once the board has PlatformControl, one frame moves the hero to the flash layer.
        Assert.Equal(Layer.PlayerFlashIndex, hero.gameObject.layer);
    }

    [Fact]
    public void AnimatorControl_keeps_a_walking_model_on_its_parent_path()
    {
        World.Fresh();
        GameObject model = new GameObject("model", typeof(Animator), typeof(AnimatorControl));
        model.transform.parent = new GameObject("monster01").transform;
        model.transform.parent.position = new Vector3(3, 0, 0);
        // The model starts 2 units above its parent.
        model.transform.position = new Vector3(3, 2, 0);
        model.GetComponent<Animator>().Play("Walk");
        EngineHost.Step();
        // While Walk plays, the model is pulled back to its parent's position.
        Assert.Equal(new Vector3(3, 0, 0), model.transform.position);
        (model.name, model.transform.position) = ("monster04", new Vector3(3, 2, 0));
        EngineHost.Step();
        // Under the name monster04 the model is left where it is placed.
        Assert.Equal(new Vector3(3, 2, 0), model.transform.position);
    }
}
