/*
 * Shows a network wait cover that fades its background in and destroys itself once maxTime runs
 * out. maxTime is static, so every instance shares it, and it is reset to 7 when one is disabled
 * or destroyed.
 */
using UnityEngine;

public class WaitNetPanel : MonoBehaviour 
{
    public static float maxTime=7f;
    UISprite back;

    void Awake()
    {
        back = transform.Find("bk").GetComponent<UISprite>();
    }
    public void Start()
    {
        transform.localPosition = new Vector3(0, 0, -200);
    }
    void OnEnable()
    {
        back.alpha = 0f;
        back.gameObject.SetActive(true);
    }
    void OnDisable()
    {
        maxTime = 7f;
    }
    void OnDestroy()
    {
        OnDisable();   
    }	
    void Update () 
    {
        if (maxTime < 0)
        {
            Destroy(gameObject);
        }
        // Alpha rises by deltaTime each frame and reaches full after one second.
        back.alpha = Mathf.Clamp01(back.alpha + Time.deltaTime);
        maxTime -= Time.deltaTime;
	}
}
