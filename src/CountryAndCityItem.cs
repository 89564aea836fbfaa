// 国家和城市排行
using UnityEngine;
using Config;

/// <summary>
/// Lays out a flag sprite and a city label side by side, keeping the pair centred on a midpoint
/// fixed by Set. Set must be called before Rend, since Rend and its helpers rely on the positions
/// Set captures.
/// </summary>
public class CountryAndCityItem
{
    #region member

    //国旗的Sprite
    private UISprite countrySpr;

    //城市的Label
    private UILabel cityLabel;

    //国旗的x偏移
    private float offset;

    private Vector3 countryPos = Vector3.zero;
    private Vector3 cityPos = Vector3.zero;
    private Vector3 midPos = Vector3.zero;
    private Vector3 startPos = Vector3.zero;

    #endregion

    #region method
    /// <summary>
    /// 设置Sprite和Label
    /// </summary>
    /// <param name="country">国旗的Sprite</param>
    /// <param name="city">城市的Label</param>
    public void Set(UISprite country, UILabel city)
    {
        float totalWidth = country.width + city.width;

        this.countrySpr = country;
        // Taking the flag's local position as its centre, startPos is its left edge.
        startPos = countrySpr.transform.localPosition - Vector3.right * country.width * 0.5f;

        this.cityLabel = city;
        cityPos = cityLabel.transform.localPosition;

        // midPos is the centre of the combined width. For example, a flag at x=0 with width 40 and
        // a label of width 100 give startPos x=-20 and midPos x=-20+70=50.
        midPos = startPos + Vector3.right * totalWidth * 0.5f;

        // offset keeps the label's distance from the flag's left edge so that relayouts preserve
        // the gap. In the example above, a label at x=30 gives offset 50.
        offset = cityPos.x - startPos.x;
    }

    /// <summary>
    /// 渲染
    /// </summary>
    /// <param name="countryID">国旗的ID</param>
    /// <param name="cityID">城市的ID</param>
    public void Rend(uint countryID,uint cityID)
    {
        //如果既有国家又有城市
        if (countryID > 0 && cityID > 0)
        {
            // With both ids, the flag and the city name are shown. With only a country, the label
            // shows the country's name from config. With no country, the flag is hidden and only
            // the city text is shown.
            RendSprite(QQMath.GetCountryStr((int)countryID), true);
            RendLabel(QQMath.GetCityStr((int)cityID));
        }
            //如果有国家无城市
        else if (countryID > 0 && cityID == 0)
        {
            RendSprite(QQMath.GetCountryStr((int)countryID), true);
            RendLabel(ConfigManager.Instance.GetCountryConfig((int)countryID).name);
        }
            //如果没有国旗
        else if (countryID == 0)
        {
            RendSprite(string.Empty, false);
            RendLabel(QQMath.GetCityStr((int)cityID));
        }
    }

    /// <summary>
    /// 国旗的渲染
    /// </summary>
    /// <param name="str">资源ID</param>
    /// <param name="isRend">是否渲染</param>
    private void RendSprite(string str,bool isRend)
    {
        if (countrySpr != null)
        {
            //是否激活
            countrySpr.gameObject.SetActive(isRend);
            countrySpr.spriteName = str;
        }
    }
    
    /// <summary>
    /// 城市的渲染
    /// </summary>
    /// <param name="str">资源ID</param>
    private void RendLabel(string str)
    {
        if (cityLabel != null)
        {
            cityLabel.gameObject.SetActive(true);
            cityLabel.text = LanguageManager.GetLanguage(str);
            // When the flag is visible, the pair is re-centred on midPos using the label's new
            // width. With flag width 40 and a label grown to 120, startPos x becomes 50-80=-30,
            // the flag moves to -10 and the label to -30+50=20.
            if (countrySpr.gameObject.activeInHierarchy)
            {
                //得到总宽度
                float totalWidth = countrySpr.width + cityLabel.width;
                //得到起始位置
                startPos = midPos - Vector3.right * totalWidth * 0.5f;
                //设置位置
                countrySpr.transform.localPosition = startPos + Vector3.right * countrySpr.width * 0.5f;
                cityLabel.transform.localPosition = startPos + Vector3.right * offset;
            }
            else
            {
                // Without a flag, the label's position is set half its width to the left of
                // midPos.
                cityLabel.transform.localPosition = midPos - Vector3.right * cityLabel.width * 0.5f;
            }
        }
    }
    #endregion
}
