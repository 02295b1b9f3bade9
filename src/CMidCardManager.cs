using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 中角色頭像卡片管理: hands out the portrait cards by key and keeps those in use
/// </summary>
internal class CMidCardManager
{
    private const string C_MidCard = "MidCard_";
    private readonly Dictionary<string, GameObject> m_UseMidCards = new Dictionary<string, GameObject>();

    /// <summary>
    /// The card in use under key, else a new one. The downloaded card art is not here, so its
    /// parts are blank.
    /// </summary>
    public GameObject GetMidCard(string key)
    {
        GameObject card;
        if (!m_UseMidCards.TryGetValue(key, out card))
        {
            card = new GameObject(C_MidCard + key);
            AddChild(card, COneMidCardScript.C_Picture).AddComponent<UISprite>().spriteName = COneMidCardScript.C_BaseSprite;
            AddChild(card, COneMidCardScript.C_Level).AddComponent<UILabel>();
            AddChild(card, COneMidCardScript.C_Flash).SetActive(false);
            card.AddComponent<COneMidCardScript>();
            m_UseMidCards[key] = card;
        }
        return card;
    }

    /// <summary>
    /// The card is no longer in use; the next GetMidCard(key) makes a new one.
    /// </summary>
    public void DelUseMidCard(string key)
    {
        m_UseMidCards.Remove(key);
    }

    GameObject AddChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
