/// <summary>
/// 戰鬥單位
/// </summary>
internal class COneFightUnit
{
    public int FightPosition { get; set; }
    public int LV { get; set; }
    public bool IsBoss { get; set; }
    public int UnitCardID { get; set; }
    public int HP { get; set; }
    public int MaxHP { get; set; }
    public int Pow { get; set; }
    public int MaxPow { get; set; }
    public int UnitDebugAtk { get; set; }
    /// <summary>
    /// 攻速
    /// </summary>
    public float UnitDebugSpd { get; set; }

    /// <summary>
    /// This is float division, e.g. 300/400 = 0.75; a MaxHP of 0 gives infinity or NaN instead of
    /// throwing.
    /// </summary>
    public float HpBarValue
    {
        get { return (float)HP / MaxHP; }
    }

    /// <summary>
    /// For example, 25/100 = 0.25; MaxPow works the same way as MaxHP above.
    /// </summary>
    public float PowBarValue
    {
        get { return (float)Pow / MaxPow; }
    }
}
