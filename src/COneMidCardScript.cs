using UnityEngine;
using static UG;

/// <summary>
/// 中角色頭像卡片
/// </summary>
internal class COneMidCardScript : MonoBehaviour
{
    public const string C_Picture = "Picture";
    public const string C_Level = "Level";
    public const string C_Flash = "Flash";
    public const string C_BaseSprite = "MidCard_Base"; //空白底圖
    private const string C_CardSprite = "MidCard_";

    public void SetCardInfo(rCardSaveInfo info)
    {
        g_Func.GetChildComponent<UISprite>(gameObject, C_Picture).spriteName = C_CardSprite + info.CardID;
        g_Func.GetChildComponent<UILabel>(gameObject, C_Level).text = string.Format(CDataString.STR(1000018), info.Lv);
    }

    public void ShowFlash(bool bShow)
    {
        g_Func.FindObjChild(gameObject, C_Flash).SetActive(bShow);
    }

    /// <summary>
    /// The picture goes back to the base sprite, so the card's own art is no longer in use.
    /// </summary>
    public void SetBaseAtlas2()
    {
        g_Func.GetChildComponent<UISprite>(gameObject, C_Picture).spriteName = C_BaseSprite;
    }
}
