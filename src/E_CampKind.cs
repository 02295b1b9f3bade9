namespace Game.Type
{
    /// <summary>
    /// 陣營
    /// </summary>
    public enum E_CampKind
    {
        Atk,
        Def,
    }
}
