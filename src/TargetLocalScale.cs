/*
 * Shows a location row under a ball: a country flag, then a city or country name. set fills in and
 * lays out the row. Update scales it like the friend marker and shows it only while the ball's
 * scale exceeds 1.2.
 */
using UnityEngine;

public class TargetLocalScale : MonoBehaviour
{
    public UILabel city;
    public UISprite contry;
    public UIWidget widget;
    public Transform Parent;
    public float Key = 0.002f;
    void Awake()
    {
        widget = GetComponent<UIWidget>();
        city = transform.Find("Label").GetComponent<UILabel>();
        contry = transform.Find("Contry").GetComponent<UISprite>();
        // ResizeFreely lets the label's width follow its text, which set relies on when it lays
        // out the row.
        city.overflowMethod = UILabel.Overflow.ResizeFreely;
        widget.alpha = 0f;
        
    }
    void Start()
    {
        Parent = transform.parent;
        transform.localPosition = new Vector3(0, -0.5f, -0.05f);
    }

    public void set(uint countryid, uint cityid )
    {
        if (contry != null&&city!=null)
        {
            if (countryid > 0)
            {
                contry.spriteName = Config.ConfigObj.CountryConfig.Get((int)countryid).Icon;
            }
            city.gameObject.SetActive(true);
            // A city id of 0 shows the country name instead, and a country id of 0 leaves the
            // previous flag sprite.
            if (cityid > 0)
            {
                city.text = LanguageManager.GetLanguage(Config.ConfigObj.CityConfig.Get((int)cityid).Name);
            }
            else
            {
                city.text = LanguageManager.GetLanguage(Config.ConfigObj.CountryConfig.Get((int)countryid).name);
            }
            // Centres the row of flag, 7-unit gap and name. City width 80 and flag width 30 give w
            // = 117. The flag sits at -43.5 and the label at -21.5, which is 7 past the flag's
            // right edge.
            float w = city.width + contry.width + 7;
            contry.transform.localPosition = Vector3.right * (-(w * 0.5f )  + contry.width * 0.5f);
            city.transform.localPosition = Vector3.right * (-(w * 0.5f) + contry.width + 7);
        }
    }

    void Update()
    {
        transform.localScale = Vector3.one * Mathf.Clamp(CameraFollow.Size * Key / Parent.localScale.x, 0.001f, 0.017f);
        if (transform.parent.localScale.x > 1.2f)
        {
            widget.alpha = 1;
        }
        else
        {
            widget.alpha = 0f;
        }
    }
}
