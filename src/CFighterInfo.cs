/*
 * Drives one fighter's info panel in the battle UI: the constructor finds the scene object for a
 * panel index, caches its child widgets and hides them. Assigning Fighter copies HP, POW, level
 * and debug stats into bars and labels. It also swaps the static head image for a pooled mid card
 * fetched under a position key. BarHpValue and BarPowValue push new fills and refresh the labels,
 * while repeated Update calls ease the delayed HP bar toward the current one. Which of background,
 * head image, card and flash border shows depends on two pieces of shared state: whether a card is
 * held, and m_bShowFlash.
 */
using UnityEngine;
using Game.Type;
using static UG;

internal class CFighterInfo
{
    /// <summary>
    /// Name prefix: the constructor appends the panel index (index 3 gives "FighterInfo3"), and
    /// ChangeHeadImg appends the fight position to build the mid card key.
    /// </summary>
    private const string C_FighterInfo = "FighterInfo";
    private const string C_FighterInfo_Bg = "Background";                  //最下層灰色背景
    private const string C_FighterInfo_Bg_ActiveSpriteName_Player = "FighterInfo_BG";
    private const string C_FighterInfo_Bg_ActiveSpriteName = "FighterInfo_BG2"; //最下層背景
    private const string C_FighterInfo_Btn_Adj = "FighterInfoAdjust";
    private const string C_FighterInfo_Bar_CurrentHp = "FighterInfoCurrentHp";  //HP Bar
    private const string C_FighterInfo_Bar_CurrentPow = "FighterInfoCurrentPow";//POW Bar
    private const string C_FighterInfo_Bar_DelayHp = "FighterInfoDelayHp"; //HP delayBar
    private const string C_FighterInfo_HeadImg = "FighterInfoHeadImage"; //人物圖
    private const string C_FighterInfo_Label = "FighterInfoLabel";
    private const string C_FighterInfo_Label_Hp = "FighterInfoHpLabel";
    private const string C_FighterInfo_Label_Pow = "FighterInfoPowLabel";
    private const string C_FighterInfo_BG_HP = "FighterInfoHpBG"; //HpBar背景，黑色壓克力板
    private const string C_FighterInfo_Label_ATK = "FighterInfoAtk";
    private const string C_FighterInfo_Label_SPD = "FighterInfoSPD";
	private const string C_FighterInfo_FlashBounder = "FighterFlashBound";
    private const string C_FighterInfo_SealPOWSkill = "Sprite_SealPOWSkill";
    /// <summary>
    /// Speed passed to iTween.FloatUpdate in Update; a larger value closes the gap between delay
    /// and current HP faster.
    /// </summary>
    private const float C_DelaySpeed = 2.0f;
    private const float cf_PathRangeModify = 2f;

    private GameObject m_FighterInfo;
    private UISprite m_FighterInfo_BG;     //顯示自己底板時
    private UISprite m_FighterInfo_HeadImage;//顯示自己人物時
    private UIFilledSprite m_Bar_FighterInfoCurrentHp; //裡面會使Length值
    private UIFilledSprite m_Bar_FighterInfoDelayHp;   //delayHP
    private UIFilledSprite m_Bar_FighterInfoCurrentPow; //裡面會使Length值
    private UIImageButton m_Btn_FighterInfoAdjust;  //影像按鈕

    private UILabel m_FighterInfoLabel;  //等級
    private UILabel m_FighterInfoHpLabel;  //顯示有多少血
    private UILabel m_FighterInfoPowLabel;  //有多少POW

    private UILabel m_FighterInfoAtkLabel;  //攻擊力
    private UILabel m_FighterInfoSpdLabel;  //攻速
    private GameObject m_FighterInfoFlash;	//閃光框
    private UISprite m_SealPOWSkillPic;
    //人物資訊
    private GameObject m_DownLoadMidCard;   //中角色頭像卡片
    /// <summary>
    /// Set only when a card is first fetched, so while a card is held it keeps the first fighter's
    /// position even if a later fighter is assigned.
    /// </summary>
    private string m_MidCardKey;            //取得卡片時的 key
    private Game.Type.E_CampKind m_ECampKind;

    /// <summary>
    /// Last value given to ShowFlashBorder; SetActive reads it to turn the panel border back on
    /// when the background sprite is visible.
    /// </summary>
    private bool m_bShowFlash = false;
    /// <summary>
    /// Fighter Unit
    /// </summary>
    private COneFightUnit m_Fighter;

    /// <summary>
    /// Panels with index above 5 belong to the Def camp and the rest to Atk, for example index 5
    /// gives Atk and 6 gives Def.
    /// </summary>
    public CFighterInfo(int index)
    {
        try
        {
            m_FighterInfo = GameObject.Find(C_FighterInfo + index.ToString());

            if (m_FighterInfo != null)
            {
                ECampKind = Game.Type.E_CampKind.Atk;

                if (index > 5)
                {
                    ECampKind = Game.Type.E_CampKind.Def;
                }

                m_FighterInfo_BG = g_Func.GetChildComponent<UISprite>(m_FighterInfo, C_FighterInfo_Bg);
                m_FighterInfo_HeadImage = g_Func.GetChildComponent<UISprite>(m_FighterInfo, C_FighterInfo_HeadImg);
                m_Bar_FighterInfoCurrentHp = g_Func.GetChildComponent<UIFilledSprite>(m_FighterInfo, C_FighterInfo_Bar_CurrentHp);
                m_Bar_FighterInfoCurrentPow = g_Func.GetChildComponent<UIFilledSprite>(m_FighterInfo, C_FighterInfo_Bar_CurrentPow);
                m_Bar_FighterInfoDelayHp = g_Func.GetChildComponent<UIFilledSprite>(m_FighterInfo, C_FighterInfo_Bar_DelayHp);
                m_Btn_FighterInfoAdjust = g_Func.GetChildComponent<UIImageButton>(m_FighterInfo, C_FighterInfo_Btn_Adj);
                m_Btn_FighterInfoAdjust.OnMouseClick = () => { ShowFightAdjustMenu(); };
                m_Btn_FighterInfoAdjust.gameObject.SetActive(false);    //暫不開放使用

                m_FighterInfoLabel = g_Func.GetChildComponent<UILabel>(m_FighterInfo, C_FighterInfo_Label);
                // The level label starts hidden; SetActive only shows it for a boss.
                m_FighterInfoLabel.gameObject.SetActive(false);
                m_FighterInfoHpLabel = g_Func.GetChildComponent<UILabel>(m_FighterInfo, C_FighterInfo_Label_Hp);
                m_FighterInfoHpLabel.text = string.Empty;
                m_FighterInfoPowLabel = g_Func.GetChildComponent<UILabel>(m_FighterInfo, C_FighterInfo_Label_Pow);
                m_FighterInfoPowLabel.text = string.Empty;
                m_FighterInfoAtkLabel = g_Func.GetChildComponent<UILabel>(m_FighterInfo, C_FighterInfo_Label_ATK);
                m_FighterInfoAtkLabel.text = string.Empty;
                m_FighterInfoSpdLabel = g_Func.GetChildComponent<UILabel>(m_FighterInfo, C_FighterInfo_Label_SPD);
                m_FighterInfoSpdLabel.text = string.Empty;
				m_FighterInfoFlash = g_Func.FindObjChild(m_FighterInfo, C_FighterInfo_FlashBounder);
				m_FighterInfoFlash.SetActive(false);

                // Unlike the other children, this sprite is optional, so it is null-checked here
                // and in SetSealPOWSkillPicVisible.
                m_SealPOWSkillPic = g_Func.GetChildComponent<UISprite>(m_FighterInfo, C_FighterInfo_SealPOWSkill);
                if (m_SealPOWSkillPic != null)
                {
                    m_SealPOWSkillPic.gameObject.SetActive(false);
                }

                //將UI Info 先關閉
                SetActive(false);
            }

        }
        catch (System.Exception err)
        {   
            // 找尋 Game 物件出錯
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    /// <summary>
    /// 首領資訊
    /// </summary>
    public COneFightUnit Fighter
    {
        get
        {
            return m_Fighter;
        }
        // A non-null fighter refreshes every bar, label and the head card; assigning null, as
        // Clear does, only drops the reference and leaves the widgets' contents as they were.
        set
        {
            m_Fighter = value;

            if (m_Fighter != null)
            {
                SetInformation();
            }
        }
    }

    /// <summary>
    /// 設定目前的血量
    /// </summary>
    /// <param name="value">HpBarValue</param>
    public float BarHpValue
    {
        // Only the current bar moves; the delay bar keeps its old fill until Update eases it over.
        // The label text is read from m_Fighter, not from value, so a fighter must be assigned.
        set
        {
            m_Bar_FighterInfoCurrentHp.fillAmount = value;
            UpdateHpLabel();
        }
    }

    /// <summary>
    /// 設定目前威力值
    /// </summary>
    /// <param name="value">PowBarValue</param>
    public float BarPowValue
    {
        // Like BarHpValue, the label text comes from m_Fighter's Pow and MaxPow rather than from
        // value.
        set
        {
            m_Bar_FighterInfoCurrentPow.fillAmount = value;
            UpdatePowLabel();
        }
    }
    /// <summary>
    /// 陣營選擇
    /// </summary>
    public Game.Type.E_CampKind ECampKind
    {
        get { return m_ECampKind; }
        set { m_ECampKind = value; }
    }

    /// <summary>
    /// 清除狀態
    /// </summary>
    public void Clear()
    {
        try
        {
            // Fighter is nulled before SetActive(false) so the level label is hidden through the
            // non-boss branch. The mid card is not released here; ReleaseMidCard does that
            // separately.
            Fighter = null;
            m_FighterInfo_BG.gameObject.SetActive(true);
            SetActive(false);
        }
        catch (System.Exception err)
        { 
            // 清除 Fighter Info Panel 資訊出錯
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    public void ReleaseMidCard()
    {
        if (m_DownLoadMidCard != null)
        {
            // The key is the one the card was fetched with in ChangeHeadImg, so this works after
            // another fighter was assigned or after Clear.
            UG.GameMgr.MidCardManager.DelUseMidCard(m_MidCardKey);
            UG.DeleteThisObject(m_DownLoadMidCard, false);
        }
        // Resetting to null makes the next ChangeHeadImg fetch a fresh card and record a new key.
        m_DownLoadMidCard = null;
    }

    //Replace all skin as again for release check
    public void SetMidCardDefault()
    { 
        // Calls SetBaseAtlas2 on the held card's script; it does nothing when no card or no script
        // is present.
        if (m_DownLoadMidCard != null)
        {
            COneMidCardScript script = m_DownLoadMidCard.GetComponent<COneMidCardScript>();
            if (script != null)
            {
                script.SetBaseAtlas2();
            }
        }
    }
    /// <summary>
    /// 設定關閉
    /// </summary>
    public void SetActive(bool bActive)
    {
        try
        {
            //照片顯示 
            m_FighterInfo_HeadImage.gameObject.SetActive(bActive);
            //血量顯示 
            m_Bar_FighterInfoCurrentHp.gameObject.SetActive(bActive);
            //POW顯示 
            m_Bar_FighterInfoCurrentPow.gameObject.SetActive(bActive);
            //Delay HP顯示 
            m_Bar_FighterInfoDelayHp.gameObject.SetActive(bActive);

            //Lv顯示
            if (Fighter != null && Fighter.IsBoss)
            {
                // Lv label follows bActive only for a boss fighter; for anyone else, or with no
                // fighter, it stays hidden.
                m_FighterInfoLabel.gameObject.SetActive(bActive);
            }
            else
            {
                m_FighterInfoLabel.gameObject.SetActive(false);
            }

            //HP顯示 
            m_FighterInfoHpLabel.gameObject.SetActive(bActive);

            //POW顯示 
            m_FighterInfoPowLabel.gameObject.SetActive(bActive);

            //人物卡片隱藏 
            if (m_DownLoadMidCard != null)
            {
                // A held card replaces the head image, which stays hidden. The background shows
                // only while the panel is off: SetActive(true) gives card on and background off,
                // and SetActive(false) gives card off and background on.
                m_DownLoadMidCard.SetActive(bActive);
                m_FighterInfo_HeadImage.gameObject.SetActive(false);
                m_FighterInfo_BG.gameObject.SetActive(!bActive);
            }

            //打開光圈
            if (m_bShowFlash && m_FighterInfo_BG.gameObject.activeSelf)
            {
                // The border is only switched on here, never off; while a card covers the
                // background, ShowFlashBorder routes the flash to the card instead.
                m_FighterInfoFlash.SetActive(true);
            }
        }
        catch (System.Exception err)
        { 
            // 設定 Fighter Info 開關出錯
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    public void SetSealPOWSkillPicVisible(bool bVisible)
    {
        if (m_SealPOWSkillPic != null)
        {
            m_SealPOWSkillPic.gameObject.SetActive(bVisible);
        }
    }

    /// <summary>
    /// Update
    /// </summary>
    public void Update()
    {
        try
        {
            // Exact float comparison; each call moves the delay fill a step toward the current
            // fill. For example, after HP drops from 0.8 to 0.5, the delay bar lingers above 0.5
            // and catches up over several calls.
            if (m_Bar_FighterInfoDelayHp.fillAmount != m_Bar_FighterInfoCurrentHp.fillAmount)
            {
                // gradient fill amount to fill amount
                m_Bar_FighterInfoDelayHp.fillAmount = iTween.FloatUpdate(
                    m_Bar_FighterInfoDelayHp.fillAmount, m_Bar_FighterInfoCurrentHp.fillAmount, C_DelaySpeed);
                
            }
        }
        catch (System.Exception err)
        {
            // 更新血條顯示出現錯誤
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    /// <summary>
    /// 更新Hp顯示
    /// </summary>
    void UpdateHpLabel()
    {
        try
        {
            if (m_FighterInfoHpLabel != null)
            {
                // Text is current over maximum, for example "350/1000" for 350 HP out of 1000.
                m_FighterInfoHpLabel.text = m_Fighter.HP.ToString() + "/" + m_Fighter.MaxHP.ToString();
            }
        }
        catch (System.Exception err)
        {
            // update hp label error
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    /// <summary>
    /// 更新威力顯示
    /// </summary>
    void UpdatePowLabel()
    {
        try
        {
            if (m_FighterInfoPowLabel != null)
            {
                // Same format for power, for example "40/100".
                m_FighterInfoPowLabel.text = m_Fighter.Pow.ToString() + "/" + m_Fighter.MaxPow.ToString();
            }
        }
        catch (System.Exception err)
        {
            // update pow label error
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    /// <summary>
    /// 設定資訊
    /// </summary>
    void SetInformation()
    {
        try
        {
            if (m_Fighter == null)
            {
                return;
            }

            #region 設定血條
            // 目前的血量
            m_Bar_FighterInfoCurrentHp.fillAmount = m_Fighter.HpBarValue;

            //Delay血條
            m_Bar_FighterInfoDelayHp.fillAmount = m_Fighter.HpBarValue;
            #endregion

            //威力值
            m_Bar_FighterInfoCurrentPow.fillAmount = m_Fighter.PowBarValue;
            
            #region 設定等級
            // Level text uses a format string looked up by id, with LV filling its placeholder.
            m_FighterInfoLabel.text = string.Format(CDataString.STR(1000018), m_Fighter.LV);
            #endregion

            #region 設定HpBar

            UpdateHpLabel();

            #endregion

            #region 設定PowBar

            UpdatePowLabel();

            #endregion

            // ATK and SPD labels are filled only when UG.IsDebug is set; otherwise they keep the
            // empty text from the constructor.
            if (UG.IsDebug)
            {
                m_FighterInfoAtkLabel.text = string.Format(CDataString.STR(700004), m_Fighter.UnitDebugAtk);
                m_FighterInfoSpdLabel.text = string.Format(CDataString.STR(700005), m_Fighter.UnitDebugSpd);
            }
            
            #region 改變頭像圖
            // Runs last because it hides the background and flash border once the card is in
            // place.
            ChangeHeadImg();
            #endregion
        }
        catch (System.Exception err)
        {
            // 設定 Fighter Info 內容出錯
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    /// <summary>
    /// 顯示快速選單
    /// </summary>
    void ShowFightAdjustMenu()
    {
    }

    /// <summary>
    /// Hide All
    /// </summary>
    public void HideAll()
    {
        if (m_FighterInfo != null)
        {
            // Toggling only the root leaves each child's own active state untouched, so ShowAll
            // brings back the same layout.
            m_FighterInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Show All
    /// </summary>
    public void ShowAll()
    {
        if (m_FighterInfo != null)
        {
            m_FighterInfo.SetActive(true);
        }
    }

    #region 改變頭像圖
    /// <summary>
    /// 更改頭像圖
    /// </summary>
    void ChangeHeadImg()
    {
        try
        {
            if (Fighter == null)
            {
                return;
            }

            #region 取得中角色頭像卡片
            // An already held card is reused, and the key is recorded only on this first fetch.
            if (m_DownLoadMidCard == null)
            {
                // For example, fight position 2 gives the key "FighterInfo2".
                m_MidCardKey = C_FighterInfo + Fighter.FightPosition;
                m_DownLoadMidCard = UG.GameMgr.MidCardManager.GetMidCard(m_MidCardKey);
            }

            // The card is placed beside the head image under the same parent, at a fixed local
            // offset and 0.75 scale.
            m_DownLoadMidCard.transform.parent = m_FighterInfo_HeadImage.gameObject.transform.parent;
            m_DownLoadMidCard.transform.localPosition = new Vector3(34f, 7.75f, 3f);
            m_DownLoadMidCard.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            m_FighterInfo_HeadImage.gameObject.SetActive(false);

            COneMidCardScript oneMidScript = m_DownLoadMidCard.GetComponent<COneMidCardScript>();
            rCardSaveInfo cardInfo = new rCardSaveInfo();
            cardInfo.CardID = Fighter.UnitCardID;
            // LV is cast to byte, so only values 0 to 255 carry over unchanged.
            cardInfo.Lv = (byte)Fighter.LV;
            oneMidScript.SetCardInfo(cardInfo);
            // The card now covers the panel, so its background and border are hidden, and later
            // flashes go to the card's own flash.
            m_FighterInfo_BG.gameObject.SetActive(false);
			m_FighterInfoFlash.SetActive(false);
            #endregion
        }
        catch (System.Exception err)
        {
            // 改變頭像圖出現錯誤
            UG.DebugLog.AddErrLog(this, err);
        }
    }
    #endregion
	
	public void ShowFlashBorder(bool bShow)
	{
        try
        {
            // With the background visible, the panel's own border is toggled; otherwise the card
            // is assumed held and its script shows the flash.
            if (m_FighterInfo_BG.gameObject.activeSelf)
            {
                m_FighterInfoFlash.SetActive(bShow);
            }
            else
            { // "中立繪"
                COneMidCardScript oneMidScript = m_DownLoadMidCard.GetComponent<COneMidCardScript>();
                if (oneMidScript != null)
                {
                    oneMidScript.ShowFlash(bShow);
                }
            }

            // Stored after either branch so SetActive can restore the panel border later.
            m_bShowFlash = bShow;
        }
        catch (System.Exception err)
        {
            // 顯示閃光框出現錯誤
            UG.DebugLog.AddErrLog(this, err);
        }
	}

    /// <summary>
    /// Re-reads the fighter's debug ATK and SPD into their labels, only when UG.IsDebug is set.
    /// </summary>
    public void RefreshATKSPD()
    { 
        try
        {
            if (UG.IsDebug)
            {
                m_FighterInfoAtkLabel.text = string.Format(CDataString.STR(700004), m_Fighter.UnitDebugAtk);
                m_FighterInfoSpdLabel.text = string.Format(CDataString.STR(700005), m_Fighter.UnitDebugSpd);
            }
        }
        catch (System.Exception err)
        {
            // 更新攻擊力與攻速顯示出現錯誤
            UG.DebugLog.AddErrLog(this, err);
        }
    }

    /// <summary>
    /// Toggles the ATK and SPD labels whatever UG.IsDebug is; without debug their text stays empty.
    /// </summary>
    public void SetATKSPDVisible(bool bShow)
    {
        try
        {
            m_FighterInfoAtkLabel.gameObject.SetActive(bShow);
            m_FighterInfoSpdLabel.gameObject.SetActive(bShow);
        }
        catch (System.Exception err)
        {
            // 設定攻擊力與攻速顯示出現錯誤
            UG.DebugLog.AddErrLog(this, err);
        }
    }
}
