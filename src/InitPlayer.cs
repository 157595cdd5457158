/*
 * Replaces the scene's placeholder object named Player with the hero prefab for the saved RoleID.
 * The new hero keeps the old position, rotation and parent, and the camera is pointed at it.
 * ChangeRole saves the old role and health, stores the new RoleID and rebuilds the player through
 * initPlayer. It then picks the attack button sprite for that role and restores the previous pet.
 * The EasyTouch object is created only once and is kept in a static field across calls.
 */
using UnityEngine;
using LanbeRa;

public class InitPlayer : MonoBehaviour
{
    private static GameObject curPlayer = null;
    public static GameObject touch = null;

    public static bool hideJoystick;
	public static void initPlayer()
	{
		// The placeholder is found by name. The new copy is renamed Player, so the next call finds
		// that copy in turn.
		GameObject oldPlayer = GameObject.Find ("Player");
        Vector3 pos = oldPlayer.transform.position;
        Quaternion rotation = oldPlayer.transform.rotation;
	    Transform parent = oldPlayer.transform.parent;


        int playerId = GameRecordUtil.GetInt("RoleID");
        HeroData heroData = ConfigManager.Instance.GetHeroConfig(playerId);
        curPlayer = Instantiate(Resources.Load("prefab/chr/" + heroData.prefab, typeof(GameObject)), pos,
                                          rotation) as GameObject;
        curPlayer.SetActive(true);
		curPlayer.transform.parent = parent;
		curPlayer.transform.name = "Player";
		
        if (null == touch)
        {
            touch = Instantiate(Resources.Load("EasyTouch", typeof(GameObject)), pos,
                                rotation) as GameObject;
            touch.transform.parent = parent;
            touch.SetActive(false);
        }
		
		// For role 3, if the completion trigger exists, its xiongEr model gets the texture_xiongda
		// texture in place of texture_xionger.
		if(playerId == 3 && GameObject.Find("Game Complete"))
		{
			GameObject xiongEr = GameObject.Find("Game Complete").GetComponent<GameCompleteTrigger>().xiongEr;
			Texture2D newTexture = Resources.Load("texture/chr/texture_xiongda", typeof(Texture2D)) as Texture2D;
			changeTexture(xiongEr.transform,"texture_xionger",newTexture);
		}

		
        CameraControl.self.SetTarget(curPlayer);
		// The old object is removed only after its position, rotation and parent have been copied
		// to the new player.
		Destroy(oldPlayer);
	}

    public static void ChangeRole(int roleId)
    {
        // The pet is destroyed first, but its id and level are still read afterwards. ChangePet
        // rebuilds the pet only when both values are positive.
        PetControl.instance.DestroyCurrentPet();
        // The old role and HP must be read here, before RoleID is overwritten below.
        TSingleton<TmpRecordMgr>.Instance.OldRoleId = GameRecordUtil.GetInt("RoleID");
        TSingleton<TmpRecordMgr>.Instance.OldHp = PlayerControl.self.RealHP;
        int petId = PetControl.instance.curPetId;
        int petLevel = PetControl.instance.curPetLevel;

        GameRecordUtil.SetInt("RoleID", roleId);
        TSingleton<TmpRecordMgr>.Instance.ChangeRoleId = GameRecordUtil.GetInt("RoleID");
        initPlayer();
        

        // The checks run in order. Roles 2, 5, 4 and 8 have fixed sprites. Any other role gets the
        // hammer sprite while the hammer is in use, and the default sprite otherwise.
        if (GameRecordUtil.GetInt("RoleID") == 2)
        {
            PlayPanel.self.AttackImage.spriteName = "weapongun";
        }
        else if (GameRecordUtil.GetInt("RoleID") == 5)
        {
            PlayPanel.self.AttackImage.spriteName = "特种部队抢";
        }
        else if (GameRecordUtil.GetInt("RoleID") == 4)
        {
            PlayPanel.self.AttackImage.spriteName = "金箍棒";
        }
        else if (GameRecordUtil.GetInt("RoleID") == 8)
        {
            PlayPanel.self.AttackImage.spriteName = "激光炮";
        }
        else if (PlayerControl.self.isUseHammer)
        {
            PlayPanel.self.AttackImage.spriteName = "chuizi";
        }
        else
        {
            PlayPanel.self.AttackImage.spriteName = "榛果";
        }
        PlayPanel.self.AttackImage.MakePixelPerfect();

        if (petId > 0 && petLevel > 0)
        {
            PetControl.instance.ChangePet(petId, petLevel);
        }
    }
	
	/// <summary>
	/// 替换目标物体下目标贴图
	/// </summary>
	/// <param name="tran">物体</param>
	/// <param name="oldTextureName">目标贴图名 string</param>
	/// <param name="newTexture">新贴图 Texture2D</param>
	public static void changeTexture(Transform tran,string oldTextureName,Texture2D newTexture)
	{
		// Searches depth-first. A matching node gets the new texture and its children are not
		// visited. Otherwise every child is searched, so all matching branches are changed.
		if(tran.renderer != null &&tran.renderer.material != null &&tran.renderer.material.mainTexture != null &&
			tran.renderer.material.mainTexture.name == oldTextureName)
		{
			tran.renderer.material.mainTexture = newTexture;
		}
		else
		{
			for(int i = 0;i < tran.childCount;i++)
			{
				changeTexture(tran.GetChild(i),oldTextureName,newTexture);
			}
		}
	}
	
	public static GameObject getPlayer()
	{
		return curPlayer;
	}
}
