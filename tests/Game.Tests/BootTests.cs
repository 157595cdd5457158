/*
 * Boots the game through World.Boot, or World.Fresh for the scene test, and checks several things:
 * that ConfigManager reads its data tables, and still reads the rest when one table file is
 * missing; that GameRecordUtil adds and spends currencies, raises hero levels, opens missions and
 * applies volumes; that saved values are read back after EngineHost.Reset; and that DoRecord turns
 * its child objects into records and rebuilds them from prefabs found by path. Every test sets up
 * its own world first, because the game and the stub engine keep their state in static members.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void ConfigManager_loads_tables_and_config_objects()
    {
        ConfigManager c = World.Boot();
        // The expected numbers are the values held in the shipped table files, so editing a table
        // means updating these assertions.
        Assert.NotNull(c.GetConfig<PlayerConfig>("Player"));
        Assert.Equal(8, c.GetHeroConfig().Count);
        Assert.Equal(5000, c.GetHeroConfig(2).payID);
        Assert.Equal(4, c.GetHeroLevelConfig(2).life);
        Assert.Equal(10, c.GetPayConfig(ChargeID.Diamond_120).GetYuan());
        Assert.Equal(20, c.GetPetConfig(1, 1).needExp);
        Assert.Equal(1, c.GetPetSearchConfig(1).level);
        Assert.Equal(100, c.GetTaskConfig(1).rewardCount);
        Assert.Equal(8, c.LevelSize);
        Assert.Equal(2, c.GetBossTalkData(1).bossDialogue.Length);
        Assert.Equal(2, c.Seniorlottery.Count);
        Assert.Equal(new[] { 4, 6 }, c.GetRoleChangeList(1));
        Assert.Equal(41, c.GetGiftConfig(GiftBagPanel.GiftType.PetAll).payID);
        Assert.Equal("XD_SX", c.GetSuggestsConfig(33).name);
    }

    [Fact]
    public void Rule_ConfigManager_missing_table_stays_empty_and_the_rest_load()
    {
        // Goodss.xml is renamed so that its load fails; the finally block puts it back even when
        // an assertion throws, so later tests still find the file.
        string file = Path.Combine(Application.streamingAssetsPath, "Goodss.xml");
        File.Move(file, file + ".off");
        try
        {
            ConfigManager c = World.Boot();
            // A missing table gives null for a single lookup and an empty list for the whole
            // table, while the hero and lottery tables still load.
            Assert.Null(c.GetGoodsConfig(1));
            Assert.Empty(c.GetGoodsList());
            Assert.NotNull(c.GetHeroConfig(1));
            Assert.Equal(2, c.Seniorlottery.Count);
        }
        finally { File.Move(file + ".off", file); }
    }

    [Fact]
    public void saved_progress_keeps_currencies_heroes_missions_and_volumes()
    {
        World.Boot();
        Assert.True(GameRecordUtil.IsRoleOpen(1));
        Assert.False(GameRecordUtil.IsRoleOpen(3));
        // Coins go 0 + 300 - 120 = 180, which is checked further down; the spend succeeds only
        // because enough coins were added first.
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 300, UICurrencyType.None);
        Assert.True(GameRecordUtil.CostCurrency(UICurrencyType.Coin, 120, UICurrencyType.None));
        GameRecordUtil.AddRoleLevel(3, 1);
        GameRecordUtil.SetMissionOpen(2);
        // The value starts at -1, so reading 0.5 later proves the effect event fired with the
        // newly set volume.
        float heard = -1;
        Action<float> fx = v => heard = v;
        GameRecordUtil.EffectEvent += fx;
        GameRecordUtil.MusicVolumn = 0.25f;
        GameRecordUtil.EffectVolumn = 0.5f;
        // The handler is removed before the checks so that it does not stay attached to the static
        // event when other tests run.
        GameRecordUtil.EffectEvent -= fx;
        Assert.Equal(180, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.True(GameRecordUtil.IsRoleOpen(3) && GameRecordUtil.IsMissionOpen(2));
        Assert.False(GameRecordUtil.IsMissionOpen(3));
        // Setting MusicVolumn is expected to reach the background music's audio source straight
        // away.
        Assert.Equal(0.25f, musicManager.self.bgAudio.volume);
        Assert.Equal(0.5f, heard);
    }

    /// <summary>
    /// The boundary case: with 49 diamonds a cost of 50 is refused and nothing is taken, while with
    /// exactly 50 it is paid and 0 remain.
    /// </summary>
    [Theory]
    [InlineData(49, false, 49)]
    [InlineData(50, true, 0)]
    public void Rule_CostCurrency_spends_only_when_enough(int have, bool paid, int left)
    {
        World.Boot();
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, have, UICurrencyType.None);
        Assert.Equal(paid, GameRecordUtil.CostCurrency(UICurrencyType.Diamond, 50, UICurrencyType.None));
        Assert.Equal(left, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
    }

    [Fact]
    public void Rule_saved_values_survive_a_restart()
    {
        World.Boot();
        GameRecordUtil.SetInt("RoleID", 3);
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 777, UICurrencyType.None);
        GameRecordUtil.AddRoleLevel(1, 2);
        GameRecordUtil.MusicVolumn = 0f;
        DataUtil.SetBool("AttackBossGuide", false);
        DataUtil.SetString("LastLoginTime", "x");
        // A new process: the loaded values are dropped and read again from the file.
        string dir = EngineHost.PersistentDataPath;
        // HasKey's result is unused; the call is made while the data path points to another
        // folder, and the original path is set back before Reset.
        EngineHost.PersistentDataPath = Path.Combine(dir, "other");
        PlayerPrefs.HasKey("RoleID");
        EngineHost.PersistentDataPath = dir;
        EngineHost.Reset();
        // After Reset, the placed ConfigManager must be the same object that
        // ConfigManager.Instance returns.
        Assert.True(EngineHost.Place<ConfigManager>() == ConfigManager.Instance);
        Assert.Equal(3, GameRecordUtil.GetInt("RoleID"));
        Assert.Equal(777, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        // Hero 1 was raised by 2 and reads 3, so it starts at level 1.
        Assert.Equal(3, GameRecordUtil.GetRoleLevel(1));
        Assert.Equal(0f, GameRecordUtil.MusicVolumn);
        Assert.False(DataUtil.GetBool("AttackBossGuide"));
        // BossMoveGuide was never set in this test but reads true, so its default is true.
        Assert.True(DataUtil.GetBool("BossMoveGuide"));
        Assert.Equal("x", DataUtil.GetString("LastLoginTime"));
    }

    [Fact]
    public void DoRecord_rebuilds_recorded_objects_one_prefab_id_per_frame()
    {
        World.Fresh();
        // Each prefab carries a RecordInfo whose prefabId is the key DoRecord groups by; they are
        // registered under paths so that Resources lookups can find them.
        GameObject tree = EngineHost.CreatePrefab("tree", typeof(RecordInfo)), stone = EngineHost.CreatePrefab("stone", typeof(RecordInfo));
        tree.GetComponent<RecordInfo>().prefabId = 1;
        stone.GetComponent<RecordInfo>().prefabId = 2;
        EngineHost.RegisterPrefab("prefab/scene/tree", tree);
        EngineHost.RegisterPrefab("prefab/scene/stone", stone);
        DoRecord level = EngineHost.Place<DoRecord>();
        // Two trees at x 1 and 3 and one stone at x 5, all at y 2, are made children of the level.
        foreach (var (p, x) in new[] { (tree, 1f), (tree, 3f), (stone, 5f) })
            ((GameObject)UnityEngine.Object.Instantiate(p, new Vector3(x, 2, 0), Quaternion.identity)).transform.parent = level.transform;
        // Serializing removes every child and keeps one record per object, so 3 records.
        level.SerializeObjects();
        Assert.Equal(0, level.transform.childCount);
        Assert.Equal(3, level.recordDataList.Count);
        // The scene as saved, loaded: Awake builds the first id at once, the next one a frame later.
        DoRecord loaded = ((GameObject)UnityEngine.Object.Instantiate(level.gameObject)).GetComponent<DoRecord>();
        Assert.Equal(2, loaded.GetRemainCount());
        // One frame is enough to build the remaining id, after which all 3 objects are children
        // again.
        EngineHost.Step();
        Assert.Equal(0, loaded.GetRemainCount());
        Assert.Equal(3, loaded.transform.childCount);
        // Vector3 == is approximate (squared distance under about 1e-10), so small float error in
        // the rebuilt position still matches.
        Assert.Contains(loaded.GetComponentsInChildren<RecordInfo>(), r => r.prefabId == 1 && r.transform.position == new Vector3(3, 2, 0));
        // On the original level, DeserializeObjects rebuilds everything without a frame step and
        // then empties the record list.
        level.DeserializeObjects();
        Assert.Empty(level.recordDataList);
        Assert.Equal(3, level.GetComponentsInChildren<RecordInfo>().Length);
        Assert.Contains(level.GetComponentsInChildren<RecordInfo>(), r => r.prefabId == 2 && r.transform.position == new Vector3(5, 2, 0));
    }
}
