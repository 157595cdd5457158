/*
 * Create shows the dialog panel through UIManager, and Init sets a pet portrait and then hides the
 * panel after delay seconds.
 */
using UnityEngine;
using System.Collections;

public class DialogPanel : MonoBehaviour {
    public UISprite roleSpr;
    public UILabel contextLbl;
    public static void Create(int petId, float delay) {
        GameObject dialogPanObj = UIManager.instance.ShowPanel("DialogPanel", 0);
        dialogPanObj.GetComponent<DialogPanel>().Init(petId, delay);
    }

    public void Init(int petId, float delay) {
        // petId starts at 1, so pet 1 uses petName[0].
        roleSpr.spriteName =  PetChooseGrid.petName[petId-1];
        StartCoroutine(DelayClose(delay));
    }

    IEnumerator DelayClose(float delay) {
        yield return new WaitForSeconds(delay);
        OnClose();
    }

    public void OnClose() {
        UIManager.instance.HidePanel("DialogPanel", false);
    }
}
