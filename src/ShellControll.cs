/*
 * Drives a model's animation. It crossfades to idle on enable, and toSplit or toOut play a clip
 * once, then return to idle after that clip's length.
 */
using UnityEngine;
using System.Collections;

public class ShellControll : MonoBehaviour {
    public static string Idle = "idle";
    public static string Split = "attack2";
    public static string Out = "attack1";

    Animation curAnimation;
    public void Awake()
    {
        // Takes the first Animation among active children, so Awake fails if there is none.
        curAnimation = GetComponentsInChildren<Animation>()[0];
    }
    public void OnEnable()
    {
        toIdle();
    }

    public  void toIdle()
    {
        curAnimation.CrossFade(Idle);
    }
    public void toSplit()
    {
        // Coroutines cannot start on an inactive object, so the clip is skipped while hidden.
        if (gameObject.activeInHierarchy)
        {
            curAnimation.Play(Split);
            // Stopping earlier coroutines cancels any pending return to idle, so a new clip runs
            // its full length.
            StopAllCoroutines();
            StartCoroutine(delaytoIdle(curAnimation[Split].length));
        }

    }
    public void toOut()
    {
        if (gameObject.activeInHierarchy)
        {
            curAnimation.Play(Out);
            StopAllCoroutines();
            StartCoroutine(delaytoIdle(curAnimation[Out].length));
        }


    }
    IEnumerator delaytoIdle(float time)
    {
        yield return new WaitForSeconds(time);
        toIdle();
    }
}
