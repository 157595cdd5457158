/*
 * Checks pet traps in a level. Entering a trap frees the caged pet, which is either a random pet
 * that shows a dialog and counts as a rescue, or a set pet that joins the run as the active pet.
 * It also checks that the level's spawners together make exactly the number of traps the mission's
 * task needs. Scene registers pet prefabs under prefab/pet/pet1 to pet8 and builds a trap
 * template, and Enter lets a PetTrapCreate spawn a copy and triggers it with the hero's collider.
 */
using UnityEngine;
using Xunit;

public class PetTrapTests
{
    // Level with the hero on the ground, pet models (a hidden "level3" child with its clips) and a trap prefab
    // (cage box and animal spot as children) for mission 1.
    static GameObject Scene(int petId)
    {
        World.Boot();
        GuideTests.Level();
        // The hero is grounded with speed 5, so the later check that speed drops to 0 shows the
        // rescue stops him.
        PlayerControl.self.isGrounded = true;
        PlayerControl.self.speed = 5;
        for (int i = 1; i <= 8; i++)
        {
            GameObject m = EngineHost.CreatePrefab("pet" + i);
            GameObject l = new GameObject("level3", typeof(Animation));
            l.transform.parent = m.transform;
            l.SetActive(false);
            EngineHost.RegisterPrefab("prefab/pet/pet" + i, m);
        }
        TmpRecordMgr.Instance.CurrentMission = 1;
        GameObject trap = EngineHost.CreatePrefab("PetTrap", typeof(PetTrap));
        PetTrap p = trap.GetComponent<PetTrap>();
        p.PetID = petId;
        p.box = new GameObject("box", typeof(Rigidbody), typeof(Box)).GetComponent<Box>();
        p.box.rigidbody.isKinematic = true;
        p.animal = new GameObject("animal");
        p.box.transform.parent = p.animal.transform.parent = trap.transform;
        return trap;
    }

    static PetTrap Enter(GameObject trap)
    {
        PetTrapCreate s = EngineHost.Place<PetTrapCreate>();
        s.trap = trap;
        // One Step lets the spawner instantiate its trap as a child, which is then fetched with
        // GetComponentInChildren.
        EngineHost.Step();
        PetTrap t = s.GetComponentInChildren<PetTrap>();
        t.gameObject.SendMessage("OnTriggerEnter", PlayerControl.self.collider);
        EngineHost.StepSeconds(0.1f);
        return t;
    }

    [Fact]
    public void freeing_a_random_pet_shows_its_dialog_and_counts_a_rescue()
    {
        GameObject trap = Scene(0);
        World.Panel<DialogPanel>("DialogPanel");
        PetTrap t = Enter(trap);
        // A PetID of 0 in the template means a random pet, so the spawned trap must have rolled
        // one from 1 to 8.
        Assert.InRange(t.PetID, 1, 8);
        Assert.False(t.box.gameObject.activeSelf);
        Assert.Equal(0f, PlayerControl.self.speed);
        DialogPanel d = UIManager.instance.GetPanel("DialogPanel").GetComponent<DialogPanel>();
        Assert.True(d.gameObject.activeSelf);
        Assert.Equal("pet" + t.PetID, d.roleSpr.spriteName);
        EngineHost.StepSeconds(1f);
        // Unity's overloaded == reports a destroyed object as null, so after one second the trap
        // has removed itself.
        Assert.True(t == null);
        Assert.Equal(1, TmpRecordMgr.Instance.RescuePet);
        Assert.False(d.gameObject.activeSelf);
    }

    [Fact]
    public void freeing_a_set_pet_brings_it_out_for_the_run_keeps_the_chosen_pet_and_shows_the_pet_tip()
    {
        GameObject trap = Scene(2);
        Pet_Manager.SetPetLevel(1, 1);
        Pet_Manager.SetCurPet(1);
        EngineHost.Place<PetControl>();
        World.Panel<PopPetTips>("pet_tips");
        Enter(trap);
        // Right after entering, the chosen pet 1 is still out. One second later, the freed pet 2
        // replaces it at level 3 for this run, while Pet_Manager keeps pet 1 chosen and no rescue
        // is counted.
        Assert.Equal(1, PetControl.instance.curPetId);
        EngineHost.StepSeconds(1f);
        Assert.Equal((2, 3), (PetControl.instance.curPetId, PetControl.instance.curPetLevel));
        Assert.Equal(1, Pet_Manager.GetCurPet());
        Assert.Equal(0, TmpRecordMgr.Instance.RescuePet);
        Assert.True(UIManager.instance.IsPanelActive("pet_tips"));
        // The pet tip panel must close by itself within 2.1 more seconds.
        EngineHost.StepSeconds(2.1f);
        Assert.False(UIManager.instance.IsPanelActive("pet_tips"));
    }

    [Fact]
    public void PetTrapCreate_spawners_of_a_level_make_exactly_the_task_need_of_traps()
    {
        GameObject trap = Scene(0);
        // The task need is 2 and there are five spawners, so in each of the 20 rounds the five
        // together must make exactly 2 traps, whichever spawners end up holding them.
        ConfigManager.Instance.GetTaskConfig(1).need = 2;
        for (int round = 0; round < 20; round++)
        {
            PetTrapCreate[] s = new PetTrapCreate[5];
            for (int i = 0; i < s.Length; i++)
                (s[i] = EngineHost.Place<PetTrapCreate>()).trap = trap;
            EngineHost.Step();
            int n = 0;
            foreach (PetTrapCreate c in s)
            {
                n += c.GetComponentsInChildren<PetTrap>().Length;
                // The spawners are destroyed and a Step follows, so each round counts only its own
                // fresh spawners.
                Object.Destroy(c.gameObject);
            }
            Assert.Equal(2, n);
            EngineHost.Step();
        }
    }
}
