/*
 * Holds an equipment effect under a ball that appears at score 281 and turns to face the ball's
 * movement. Create parents the holder to the ControlBase transform. SetEffect swaps the effect by
 * equipment id, and LateUpdate shows, hides and rotates the holder.
 */
using UnityEngine;

public class TargetTWScale : MonoBehaviour {


    Transform SelfTF;
    ControlBase selfCB;
    GameObject curEffect;
    int curid = 0;

    public static TargetTWScale Create(ControlBase  cb)
    {
       
        GameObject go = new GameObject("TargetTW");
        go.transform.parent = cb.SelfTF;
        go.transform.localPosition =    Vector3.zero;
        go.transform.localScale = Vector3.one;
        TargetTWScale targetTW = go.AddComponent<TargetTWScale>();
        targetTW.selfCB = cb;
        return targetTW;
    }

    /// <summary>
    /// A new GameObject is active, so Awake runs inside AddComponent and SelfTF is set before
    /// Create returns.
    /// </summary>
    void Awake()
    {
        SelfTF = transform;
    }

    public void SetEffect( int id)
    {
        if (curEffect != null)
        {
            // The same id keeps the loaded effect. A failed load leaves curEffect null, so the
            // next call retries.
            if (curid != id)
            {
                Destroy(curEffect);
                curEffect = null;
            }
        }
        if (curEffect == null)
        {
            curEffect = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(id).Icon);
            curid = id;
            if (curEffect != null)
            {
                curEffect.transform.parent = SelfTF;
                curEffect.transform.localPosition = Vector3.zero;
                curEffect.transform.localScale = Vector3.one * 2.4f;
                curEffect.transform.localRotation = Quaternion.identity;
                UICenter.ResetShader(curEffect);
            }
        }
    }


    void LateUpdate()
    {
        if (curEffect != null)
        {
            if (selfCB.SelfDC.Score >= 281f)
            {
                if (!curEffect.activeInHierarchy)
                {
                    curEffect.SetActive(true);
                }
                // Velocities with squared length 0.001 or less (speed about 0.03) are skipped, so
                // a stopped ball keeps its last heading. The holder, not the effect, turns its +x
                // toward the velocity, easing by 12 × deltaTime per frame, about 0.2 at 60 fps.
                if (selfCB.NetVelocity.sqrMagnitude > 0.001f)
                    SelfTF.localRotation = Quaternion.Lerp(SelfTF.localRotation, Quaternion.FromToRotation(Vector3.right, selfCB.NetVelocity), 12 * Time.deltaTime);
            }
            else
            {
                if (curEffect.activeInHierarchy)
                {
                    curEffect.SetActive(false);
                }
            }
        }
    }
}
