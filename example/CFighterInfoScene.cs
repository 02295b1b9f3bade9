// Entry point: plays the engine's part for CFighterInfo (the scene's panels, with blank art, and
// the frames) and makes the battle screen's calls, printing the panels after each step.
using System;
using UnityEngine;

/// <summary>
/// Main builds two panels, binds a CFighterInfo to each by the same index, and prints both panel
/// trees after every call so each step's effect on bars, labels and visibility can be read off the
/// console.
/// </summary>
public static class CFighterInfoScene
{
    /// <summary>
    /// The scene's panel "FighterInfo" + index, with the children that CFighterInfo looks up.
    /// </summary>
    public static GameObject BuildPanel(int index, bool bSealPOWSkill)
    {
        GameObject panel = new GameObject("FighterInfo" + index);
        AddChild(panel, "Background").AddComponent<UISprite>();
        AddChild(panel, "FighterInfoHeadImage").AddComponent<UISprite>();
        foreach (string name in new[] { "FighterInfoCurrentHp", "FighterInfoCurrentPow", "FighterInfoDelayHp" })
        {
            // UIFilledSprite derives from UISprite, so these three bars also answer
            // GetComponent<UISprite>; Print tests for the bar first so that bars show their fill
            // and not a sprite name.
            AddChild(panel, name).AddComponent<UIFilledSprite>();
        }
        AddChild(panel, "FighterInfoAdjust").AddComponent<UIImageButton>();
        foreach (string name in new[] { "FighterInfoLabel", "FighterInfoHpLabel", "FighterInfoPowLabel", "FighterInfoAtk", "FighterInfoSPD" })
        {
            AddChild(panel, name).AddComponent<UILabel>();
        }
        // This child carries no component: only its active flag is meant to change.
        AddChild(panel, "FighterFlashBound");
        // Only panel 3 in Main gets this child, so the later SetSealPOWSkillPicVisible(true) on
        // panel 7 runs against a panel without it.
        if (bSealPOWSkill)
        {
            AddChild(panel, "Sprite_SealPOWSkill").AddComponent<UISprite>();
        }
        return panel;
    }

    static GameObject AddChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Setting parent adds the child to the parent's child list, which is what FindObjChild and
        // Print walk.
        child.transform.parent = parent.transform;
        return child;
    }

    static void Main(string[] args)
    {
        // The --development switch sets isDebugBuild, which UG.IsDebug reads; without it the ATK
        // and SPD labels stay empty in the printout.
        Debug.isDebugBuild = Array.IndexOf(args, "--development") >= 0;
        // The panels are built before the CFighterInfo constructors run, the same order Bind keeps
        // in the tests, where constructing already changes the panel.
        GameObject[] panels = { BuildPanel(3, true), BuildPanel(7, false) };
        CFighterInfo atk = new CFighterInfo(3);
        CFighterInfo def = new CFighterInfo(7);
        Print("new CFighterInfo(3) and (7)", panels);

        // Position 3 is bound to atk and 7 to def, matching the panel indexes; both units start at
        // full HP, so both HP bars read 1.
        COneFightUnit hero = new COneFightUnit { FightPosition = 3, LV = 12, UnitCardID = 1001, HP = 800, MaxHP = 800, Pow = 20, MaxPow = 100, UnitDebugAtk = 120, UnitDebugSpd = 2 };
        COneFightUnit boss = new COneFightUnit { FightPosition = 7, LV = 30, UnitCardID = 2005, HP = 2000, MaxHP = 2000, Pow = 0, MaxPow = 100, UnitDebugAtk = 300, UnitDebugSpd = 1, IsBoss = true };
        atk.Fighter = hero;
        def.Fighter = boss;
        Print("Fighter assigned (the one on 7 a boss)", panels);

        atk.SetActive(true);
        def.SetActive(true);
        Print("SetActive(true)", panels);

        // After the hit, HpBarValue is 500/800 = 0.625 and PowBarValue is 45/100 = 0.45; the
        // caller copies them into the bars.
        hero.HP = 500;
        hero.Pow = 45;
        atk.BarHpValue = hero.HpBarValue;
        atk.BarPowValue = hero.PowBarValue;
        Print("hit on 3: BarHpValue and BarPowValue", panels);

        atk.SetSealPOWSkillPicVisible(true);
        def.SetSealPOWSkillPicVisible(true);
        Print("SetSealPOWSkillPicVisible(true)", panels);

        atk.ShowFlashBorder(true);
        Print("ShowFlashBorder(true) on 3", panels);

        // Sixty frames at Time.deltaTime of 1/60 make one second of Update on both panels.
        for (int frame = 0; frame < 60; frame++)
        {
            atk.Update();
            def.Update();
        }
        Print("a second of frames of Update", panels);

        // The new attack only reaches the label through RefreshATKSPD, and only when the
        // development switch is on.
        hero.UnitDebugAtk = 150;
        atk.SetATKSPDVisible(true);
        atk.RefreshATKSPD();
        Print("SetATKSPDVisible(true) and RefreshATKSPD on 3", panels);

        atk.SetMidCardDefault();
        Print("SetMidCardDefault on 3", panels);

        // The card is released before Clear, the same order the tests use when they check that the
        // flash border returns to the panel.
        atk.ReleaseMidCard();
        atk.Clear();
        Print("ReleaseMidCard then Clear on 3", panels);

        // HideAll and ShowAll change only the root's flag, so the children print their own flags
        // unchanged between these two steps.
        atk.HideAll();
        Print("HideAll on 3", panels);

        atk.ShowAll();
        Print("ShowAll on 3", panels);
    }

    static void Print(string step, GameObject[] panels)
    {
        Console.WriteLine("== " + step);
        foreach (GameObject panel in panels)
        {
            Print(panel.transform, "  ");
        }
    }

    /// <summary>
    /// One line an object: its name, whether it is hidden, and the fill, sprite or text it holds.
    /// </summary>
    static void Print(Transform node, string indent)
    {
        GameObject obj = node.gameObject;
        // Only the object's own flag is printed, so a child of a hidden panel shows no "(hidden)"
        // mark.
        string line = indent + obj.name + (obj.activeSelf ? "" : " (hidden)");
        UIFilledSprite bar = obj.GetComponent<UIFilledSprite>();
        UISprite sprite = obj.GetComponent<UISprite>();
        UILabel label = obj.GetComponent<UILabel>();
        if (bar != null)
        {
            line += " fill " + bar.fillAmount.ToString("0.000");
        }
        else if (sprite != null)
        {
            line += " sprite '" + sprite.spriteName + "'";
        }
        // This is a separate check rather than an else branch, so an object holding both a sprite
        // and a label would print both.
        if (label != null)
        {
            line += " text '" + label.text + "'";
        }
        Console.WriteLine(line);
        // The walk is depth-first in child order, and each level is indented two more spaces.
        for (int i = 0; i < node.childCount; i++)
        {
            Print(node.GetChild(i), indent + "  ");
        }
    }
}
