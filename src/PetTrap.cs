/*
 * A caged pet that the player frees by touching the trap. Awake spawns the pet model under animal
 * from its level-3 config, choosing a random pet when PetID has none, and plays its stand
 * animation. Touching the trigger hides box, and FixedUpdate notices this once. It plays idle and
 * calls the player's stay once grounded. After the idle clip's length it destroys the trap and
 * either counts a rescue or gives the pet to the player.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PetTrap : MonoBehaviour {

    public Box box;
    public GameObject animal;

    public int PetID;
    bool isDynamicCreate = false;

    private bool isDestory = false;
    private Animation animObject;


    void Awake()
    {
        // 初始化信息
        List<int> ids = ConfigManager.Instance.petIdList;

        PetXmlData config = ConfigManager.Instance.GetPetConfig(PetID, 3);
        // With no level-3 config for the set PetID, a random ID from petIdList is used and the
        // trap counts as dynamic; the list must not be empty here.
        if (config == null)
        {
            this.isDynamicCreate = true;
            PetID = ids[Random.Range(0, ids.Count)];
            config = ConfigManager.Instance.GetPetConfig(PetID, 3);
        }
        GameObject petModel = Instantiate(Resources.Load("prefab/pet/" + config.model, typeof(GameObject))) as GameObject;
        petModel.transform.parent = animal.transform;
        petModel.transform.localPosition = Vector3.zero;
        petModel.transform.localRotation = Quaternion.identity;

        // Tries level3, then level2, then level1, and activates and plays only the first child
        // found, so the highest level present wins.
        for (int i = 3; i >= 1; i--)
        {
            Transform level = petModel.transform.FindChild("level" + i);
            if (level != null)
            {
                level.gameObject.SetActive(true);
                animObject = level.gameObject.animation;
                animObject.Play("stand");
                break;
            }
        }
    }

    void FixedUpdate()
    {
        // box may be hidden by OnTriggerEnter or by anything else; isDestory makes this block run
        // only once.
        if (isDestory == false && box.gameObject.activeSelf == false)
        {
            isDestory = true;
            animObject.Play("idle");
            float time = animObject.GetClip("idle").length;
            // Destruction waits the idle clip's full length, e.g. 1.5 s for a 1.5 s clip, and the
            // dialog for a dynamic pet gets the same time.
            Invoke("DestorySelf", time);
            StartCoroutine(Check());


            if (isDynamicCreate)
            {
                DialogPanel.Create(PetID, time);
            }
        }
    }
    IEnumerator Check()
    {
        // Yields first, then each frame calls stay if the player is grounded; the loop ends on the
        // first grounded frame.
        do
        {
            yield return null;
            if(PlayerControl.self.isGrounded)
                PlayerControl.self.stay();  
        }
        while(!PlayerControl.self.isGrounded);
    }
    void DestorySelf()
    {       
        // Destroy takes effect at the end of the frame, so the counting or pet change below still
        // runs.
        Destroy(gameObject);
        if (isDynamicCreate)
        {            
            ++TmpRecordMgr.Instance.RescuePet;          // 统计营救动物的数量
        }
        else
        {
            // A pet set in the Inspector becomes the player's pet at level 3 and the tips panel
            // opens; a randomly chosen one only adds to RescuePet.
            PetControl.instance.ChangePet(PetID,3);
            UIManager.instance.ShowPanel("pet_tips");
            PopPetTips.self.ShowPanel(PopPetTips.TipsType.DialogRunning);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.self.gameObject)
        {
            box.gameObject.SetActive(false);
        }
    }    
}
