/*
 * Holds one equipment effect under a ball, loaded from the equipment's icon name plus "p". It is
 * shown only while the linked DrawCircle's score is at least 281. Create must be used, since it
 * supplies the DrawCircle and transform that SetEffect and LateUpdate rely on.
 */
using UnityEngine;

public class TargetEffectScale : MonoBehaviour {

    Transform SelfTF;
    DrawCircle selfDraw;
    GameObject curEffect;
    int curid = 0;
    public Transform[] Children = new Transform[2];

    public static TargetEffectScale Create(Transform Parent, DrawCircle dc)
    {
        GameObject go = new GameObject("TargetEffect");
        go.transform.parent = Parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        TargetEffectScale targetEffect = go.AddComponent<TargetEffectScale>();
        targetEffect.selfDraw = dc;
        targetEffect.SelfTF = go.transform;

        return targetEffect;
    }

    public void SetEffect( int id)
    {
        if (curEffect != null)
        {
            // The same id keeps the existing effect, and a different id destroys it so a new one
            // loads below. After a failed load curEffect is null, so even the same id loads again.
            if (curid != id)
            {
                Destroy(curEffect);
                curEffect = null;
            }
        }
        if (curEffect == null)
        {
            // The effect prefab is the equipment icon name with "p" added, and it may not load, so
            // curEffect can stay null.
            curEffect = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(id).Icon + "p");
            curid = id;
            if (curEffect != null)
            {
                curEffect.transform.parent = SelfTF;
                curEffect.transform.localPosition = Vector3.zero - Vector3.forward * 0.005f;
                curEffect.transform.localScale = Vector3.one * 3.25f;
            }
        }
    }


    void LateUpdate()
    {
        if (curEffect != null)
        {
            // TargetEquipments and TargetTWScale use the same 281 threshold, so all three switch
            // together.
            if (selfDraw.Score >= 281f)
            {
                if (!curEffect.activeInHierarchy)
                {
                    curEffect.SetActive(true);
                }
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
