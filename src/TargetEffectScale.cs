using UnityEngine;

/// <summary>
/// Shows a skin effect under a ball and only lets it be seen once the ball's score reaches 281.
/// </summary>
public class TargetEffectScale : MonoBehaviour {

    Transform SelfTF;
    DrawCircle selfDraw;
    GameObject curP;
    int curid = 0;
    public Transform[] Children = new Transform[2];

    public static TargetEffectScale Create(Transform Parent, DrawCircle dc)
    {
        GameObject go = new GameObject("TargetEffect");
        go.transform.parent = Parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        TargetEffectScale tf = go.AddComponent<TargetEffectScale>();
        tf.selfDraw = dc;
        tf.SelfTF = go.transform;

        return tf;
    }

    /// <summary>
    /// Reloads only when the id changes; the same id keeps the current instance.
    /// </summary>
    public void SetEffect( int id)
    {
        if (curP != null)
        {
            if (curid != id)
            {
                Destroy(curP);
                curP = null;
            }
        }
        if (curP == null)
        {
            // The effect prefab is the equipment icon name with "p" added, and it may not load, so
            // curP can stay null.
            curP = ResManager.GetGameObj(Config.ConfigObj.ShopConfig.getEquip(id).Icon + "p");
            curid = id;
            if (curP != null)
            {
                curP.transform.parent = SelfTF;
                // Pulled slightly toward the camera along -z so it draws in front of the ball.
                curP.transform.localPosition = Vector3.zero - Vector3.forward * 0.005f;
                curP.transform.localScale = Vector3.one * 3.25f;
            }
        }
    }


    void LateUpdate()
    {
        if (curP != null)
        {
            if (selfDraw.Score >= 281f)
            {
                if (!curP.activeInHierarchy)
                {
                    curP.SetActive(true);
                }
            }
            else
            {
                if (curP.activeInHierarchy)
                {
                    curP.SetActive(false);
                }
            }
        }
    }
}
