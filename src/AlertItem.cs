/*
 * Shows a one-off floating tip: the label fades in while rising, holds for 1.5 seconds, fades out
 * while rising further, and then the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class AlertItem : MonoBehaviour
{
    UILabel tipLabel;
    string tipStr = string.Empty;

    void Awake()
    {
        tipLabel = gameObject.GetComponent<UILabel>();
    }

    public void showTip(string tips)
    {
        tipStr = tips;
        // The coroutine is started by name, so StopCoroutine("startAnim") can stop it. Awake must
        // already have found the label.
        StartCoroutine("startAnim");
    }

    IEnumerator startAnim()
    {
        tipLabel.text = tipStr;
        tipLabel.alpha = 0;

        tipLabel.transform.localPosition = new Vector3(0, 100, -500);
        TweenPosition.Begin(gameObject, 0.3f, new Vector3(0, 250, -500));
        TweenAlpha.Begin(gameObject, 0.3f, 1);

        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(gameObject, 0.3f, new Vector3(0, 400, -500));
        TweenAlpha.Begin(gameObject, 0.3f, 0);

        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }

    void Update()
    {}
}
