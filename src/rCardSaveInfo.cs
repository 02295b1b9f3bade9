/// <summary>
/// 卡片存檔資訊
/// </summary>
internal class rCardSaveInfo
{
    public int CardID;
    public byte Lv;
}
