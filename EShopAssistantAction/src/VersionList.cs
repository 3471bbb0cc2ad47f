namespace EShopAssistantAction
{
    /// <summary>
    /// Edition tiers; the order sets the underlying numbers, so inserting a value shifts every
    /// later one.
    /// </summary>
    public enum VersionList
    {
        Free, //免费版
        Vip1, //VIP1版
        Vip2, //VIP2版
        Vip3, //VIP3版
    }
}
