/*
 * These xUnit tests build one panel per test with CFighterInfoScene.BuildPanel, bind a
 * CFighterInfo to the same index, and read the panel's children through g_Func lookups. Each test
 * instance sends Console.Error, and so Debug.LogError, into a StringWriter. Dispose then destroys
 * the panels, drops their cards from the shared manager, resets the debug flag, and fails the test
 * if any error text is still present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game.Type;
using UnityEngine;
using Xunit;
using static UG;

// The scene, the card manager and Debug.isDebugBuild are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CFighterInfoTests : IDisposable
{
    private readonly List<GameObject> m_Panels = new List<GameObject>();
    private readonly StringWriter m_Errors = new StringWriter();
    /// <summary>
    /// This holds the most recently bound panel, so after two Bind calls the helpers read only the
    /// second one.
    /// </summary>
    private GameObject m_Panel;

    public CFighterInfoTests()
    {
        // xUnit creates a new instance for each test, so every test gets its own writer.
        Console.SetError(m_Errors);
    }

    /// <summary>
    /// Every panel and card leaves the scene, and no test logs an error it does not expect.
    /// </summary>
    public void Dispose()
    {
        foreach (GameObject panel in m_Panels)
        {
            UnityEngine.Object.Destroy(panel);
            // The card's key is the panel's name, e.g. "FighterInfo3" for the card named
            // "MidCard_FighterInfo3"; removing it keeps a stale card from being handed out in the
            // next test.
            GameMgr.MidCardManager.DelUseMidCard(panel.name);
        }
        Debug.isDebugBuild = false;
        // This check runs after cleanup, so a test that expects errors must clear the writer
        // itself.
        Assert.Equal("", m_Errors.ToString());
    }

    CFighterInfo Bind(int index, bool bSealPOWSkill = true)
    {
        m_Panel = CFighterInfoScene.BuildPanel(index, bSealPOWSkill);
        m_Panels.Add(m_Panel);
        return new CFighterInfo(index);
    }

    static COneFightUnit NewFighter(bool bBoss)
    {
        // These numbers give the expected fills: HP 300/400 = 0.75 and Pow 25/100 = 0.25, with
        // position 3 matching Bind(3).
        return new COneFightUnit { FightPosition = 3, LV = 12, UnitCardID = 1001, HP = 300, MaxHP = 400, Pow = 25, MaxPow = 100, UnitDebugAtk = 120, UnitDebugSpd = 2, IsBoss = bBoss };
    }

    /// <summary>
    /// FindObjChild returns null for a missing child, so these helpers are only called on parts the
    /// panel has.
    /// </summary>
    bool Shown(string name) { return g_Func.FindObjChild(m_Panel, name).activeSelf; }
    float Fill(string name) { return g_Func.GetChildComponent<UIFilledSprite>(m_Panel, name).fillAmount; }
    string Text(string name) { return g_Func.GetChildComponent<UILabel>(m_Panel, name).text; }
    string Sprite(string name) { return g_Func.GetChildComponent<UISprite>(m_Panel, name).spriteName; }

    /// <summary>
    /// FighterInfoLabel is left out here because the tests expect it shown only for a boss.
    /// </summary>
    static readonly string[] s_Parts = { "FighterInfoHeadImage", "FighterInfoCurrentHp", "FighterInfoCurrentPow", "FighterInfoDelayHp", "FighterInfoHpLabel", "FighterInfoPowLabel" };

    void AssertParts(bool bShown)
    {
        foreach (string name in s_Parts)
        {
            Assert.Equal(bShown, Shown(name));
        }
    }

    [Fact]
    public void BindingByIndexHidesThePartsAndSetsTheCamp()
    {
        // The test expects index 6 to bind to Def and index 5 to Atk, while AssertParts below
        // checks the panel for index 5.
        Assert.Equal(E_CampKind.Def, Bind(6).ECampKind);
        Assert.Equal(E_CampKind.Atk, Bind(5).ECampKind);
        AssertParts(false);
        Assert.False(Shown("FighterInfoLabel"));
        Assert.False(Shown("FighterInfoAdjust"));
        // The stub's text starts as null, so an empty string here means binding wrote it.
        Assert.Equal("", Text("FighterInfoHpLabel"));
        Assert.Equal("", Text("FighterInfoPowLabel"));
    }

    [Fact]
    public void AssigningAFighterFillsThePanelAndPlacesTheCard()
    {
        Bind(3).Fighter = NewFighter(false);
        Assert.Equal(0.75f, Fill("FighterInfoCurrentHp"));
        Assert.Equal(0.75f, Fill("FighterInfoDelayHp"));
        Assert.Equal(0.25f, Fill("FighterInfoCurrentPow"));
        Assert.Equal("Lv.12", Text("FighterInfoLabel"));
        Assert.Equal("300/400", Text("FighterInfoHpLabel"));
        Assert.Equal("25/100", Text("FighterInfoPowLabel"));
        Transform card = g_Func.FindObjChild(m_Panel, "MidCard_FighterInfo3").transform;
        Assert.Same(g_Func.FindObjChild(m_Panel, "FighterInfoHeadImage").transform.parent, card.parent);
        // The card is expected at this exact offset and at three-quarter scale beside the hidden
        // head image.
        Assert.Equal(new Vector3(34f, 7.75f, 3f), card.localPosition);
        Assert.Equal(new Vector3(0.75f, 0.75f, 1f), card.localScale);
        Assert.Equal("MidCard_1001", Sprite("Picture"));
        Assert.Equal("Lv.12", Text("Level"));
        Assert.False(Shown("FighterInfoHeadImage"));
        Assert.False(Shown("Background"));
    }

    /// <summary>
    /// After the hit, HP is 100/400 = 0.25 and Pow is 50/100 = 0.5, while the delay bar should stay
    /// at the earlier 0.75.
    /// </summary>
    CFighterInfo Hit()
    {
        CFighterInfo info = Bind(3);
        COneFightUnit fighter = NewFighter(false);
        info.Fighter = fighter;
        fighter.HP = 100;
        fighter.Pow = 50;
        info.BarHpValue = fighter.HpBarValue;
        info.BarPowValue = fighter.PowBarValue;
        return info;
    }

    [Fact]
    public void BarValuesMoveTheCurrentBarsAndLabelsOnly()
    {
        Hit();
        Assert.Equal(0.25f, Fill("FighterInfoCurrentHp"));
        Assert.Equal("100/400", Text("FighterInfoHpLabel"));
        Assert.Equal(0.5f, Fill("FighterInfoCurrentPow"));
        Assert.Equal("50/100", Text("FighterInfoPowLabel"));
        Assert.Equal(0.75f, Fill("FighterInfoDelayHp"));
    }

    [Fact]
    public void UpdateEasesTheDelayBarTowardTheCurrentBarWithoutPassingIt()
    {
        CFighterInfo info = Hit();
        info.Update();
        float previous = Fill("FighterInfoDelayHp");
        // The upper bound of 0.7499 requires that one frame moves the delay bar at least a little.
        Assert.InRange(previous, 0.25f, 0.7499f);
        // Six hundred frames, ten seconds at 1/60, must never raise the bar or pass 0.25, and must
        // end within 0.001 of it.
        for (int frame = 0; frame < 600; frame++)
        {
            info.Update();
            Assert.InRange(Fill("FighterInfoDelayHp"), 0.25f, previous);
            previous = Fill("FighterInfoDelayHp");
        }
        Assert.Equal(0.25f, previous, 0.001f);
    }

    [Fact]
    public void SetActiveShowsThePartsTheLevelOnlyForABossAndTheCardInPlaceOfTheHeadImage()
    {
        CFighterInfo info = Bind(3);
        // SetActive without a fighter is expected to show the parts but not the level label.
        info.SetActive(true);
        AssertParts(true);
        Assert.False(Shown("FighterInfoLabel"));
        COneFightUnit fighter = NewFighter(false);
        info.Fighter = fighter;
        info.SetActive(true);
        Assert.False(Shown("FighterInfoLabel"));
        fighter.IsBoss = true;
        info.SetActive(true);
        Assert.True(Shown("FighterInfoLabel"));
        Assert.True(Shown("MidCard_FighterInfo3"));
        Assert.False(Shown("FighterInfoHeadImage"));
        Assert.False(Shown("Background"));
        // Deactivating is expected to hide the card and the level label and to bring the
        // background back.
        info.SetActive(false);
        Assert.False(Shown("MidCard_FighterInfo3"));
        Assert.True(Shown("Background"));
        Assert.False(Shown("FighterInfoLabel"));
    }

    [Fact]
    public void ClearHidesThePartsAndShowsTheBackground()
    {
        CFighterInfo info = Bind(3);
        info.Fighter = NewFighter(true);
        info.SetActive(true);
        info.Clear();
        AssertParts(false);
        Assert.False(Shown("FighterInfoLabel"));
        Assert.True(Shown("Background"));
    }

    [Fact]
    public void ReleaseMidCardTakesTheCardOutOfTheSceneAndOutOfUse()
    {
        CFighterInfo info = Bind(3);
        info.Fighter = NewFighter(false);
        GameObject card = g_Func.FindObjChild(m_Panel, "MidCard_FighterInfo3");
        // The card is reused for a fighter at another position, and Clear drops the fighter.
        COneFightUnit other = NewFighter(false);
        other.FightPosition = 4;
        info.Fighter = other;
        info.Clear();
        info.ReleaseMidCard();
        // GameObject.Find searches only objects still in the scene list, so null here means the
        // card left the scene.
        Assert.Null(GameObject.Find(card.name));
        // The key was removed, so the manager builds a new card; it is destroyed here because
        // Dispose only cleans up the panels.
        GameObject next = GameMgr.MidCardManager.GetMidCard("FighterInfo3");
        Assert.NotSame(card, next);
        UnityEngine.Object.Destroy(next);
    }

    [Fact]
    public void SetMidCardDefaultPutsTheBaseSpriteBack()
    {
        CFighterInfo info = Bind(3);
        info.Fighter = NewFighter(false);
        info.SetMidCardDefault();
        Assert.Equal("MidCard_Base", Sprite("Picture"));
    }

    [Fact]
    public void SealPOWSkillPicIsShownAndHiddenWhereThePanelHasIt()
    {
        CFighterInfo info = Bind(3);
        info.SetSealPOWSkillPicVisible(true);
        Assert.True(Shown("Sprite_SealPOWSkill"));
        info.SetSealPOWSkillPicVisible(false);
        Assert.False(Shown("Sprite_SealPOWSkill"));
        // Panel 7 has no seal sprite; the call must neither throw nor log, since Dispose checks
        // for an empty error log.
        Bind(7, false).SetSealPOWSkillPicVisible(true);
    }

    [Fact]
    public void HideAllAndShowAllToggleTheRootAndKeepTheChildren()
    {
        CFighterInfo info = Bind(3);
        info.HideAll();
        Assert.False(m_Panel.activeSelf);
        info.ShowAll();
        Assert.True(m_Panel.activeSelf);
        Assert.True(Shown("Background"));
        // ShowAll restores only the root, and the HP bar stays hidden from binding.
        Assert.False(Shown("FighterInfoCurrentHp"));
    }

    [Fact]
    public void FlashBorderGoesToThePanelOrToTheCard()
    {
        CFighterInfo info = Bind(3);
        info.ShowFlashBorder(true);
        Assert.True(Shown("FighterFlashBound"));
        info.Fighter = NewFighter(false);
        Assert.False(Shown("FighterFlashBound"));
        info.ShowFlashBorder(true);
        Assert.True(Shown("Flash"));
        Assert.False(Shown("FighterFlashBound"));
        info.ReleaseMidCard();
        info.Clear();
        Assert.True(Shown("FighterFlashBound"));
    }

    [Fact]
    public void AtkSpdLabelsAreFilledOnlyInDevelopmentBuilds()
    {
        CFighterInfo info = Bind(3);
        COneFightUnit fighter = NewFighter(false);
        info.Fighter = fighter;
        info.RefreshATKSPD();
        Assert.Equal("", Text("FighterInfoAtk"));
        // Assigning the fighter again after the flag is switched on is what fills the labels;
        // Dispose switches the flag back off.
        Debug.isDebugBuild = true;
        info.Fighter = fighter;
        Assert.Equal("ATK:120", Text("FighterInfoAtk"));
        Assert.Equal("SPD:2", Text("FighterInfoSPD"));
        fighter.UnitDebugAtk = 150;
        info.RefreshATKSPD();
        Assert.Equal("ATK:150", Text("FighterInfoAtk"));
        info.SetATKSPDVisible(false);
        Assert.False(Shown("FighterInfoAtk") || Shown("FighterInfoSPD"));
        info.SetATKSPDVisible(true);
        Assert.True(Shown("FighterInfoAtk") && Shown("FighterInfoSPD"));
    }

    [Fact]
    public void ErrorsAreLoggedAndNotThrown()
    {
        // Index 9 has no panel; the constructor plus these four calls are expected to log exactly
        // four lines between them and throw nothing.
        CFighterInfo missing = new CFighterInfo(9);
        missing.Fighter = NewFighter(false);
        missing.SetActive(true);
        missing.Update();
        missing.ShowFlashBorder(true);
        Assert.Equal(4, m_Errors.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        m_Errors.GetStringBuilder().Clear();
        // Setting a bar before any fighter is assigned is expected to log a NullReferenceException
        // in the AddErrLog format, "type: exception: message".
        Bind(3).BarHpValue = 0.5f;
        Assert.StartsWith("CFighterInfo: NullReferenceException", m_Errors.ToString());
        // The log is cleared again so Dispose finds it empty.
        m_Errors.GetStringBuilder().Clear();
    }
}
