/*
 * Watches a tween-driven stone and plays the sound once each time it returns from its to position.
 * It arms within 3 units of tweenPosition.to and fires within 3 units of from.
 */
using UnityEngine;

public class UpDownStone : MonoBehaviour
{
    public AudioClip sound;
    TweenPosition tweenPosition;
    bool doFall;

    void Awake()
    {
        tweenPosition = GetComponent<TweenPosition>();
    }

    void Update()
    {
        // Distances use localPosition against the tween endpoints. The doFall flag keeps the sound
        // from repeating while the stone sits near from.
        if (doFall && Vector3.Distance(transform.localPosition, tweenPosition.from) < 3)
        {

            GameTools.Play(audio, sound);
            doFall = false;
        }
        else if (Vector3.Distance(transform.localPosition, tweenPosition.to) < 3)
        {
            doFall = true;
        }
    }
}
