/*
 * Read-only branding strings: software name and sale URL, official name and URL, service email.
 */
namespace EShopAssistantAction
{
    public interface OEMSoft{
        string SoftName { get; }
        string SoftSellUrl { get; }
        string OfficialName { get; }
        string OfficialUrl { get; }
        string ServiceEmail { get; }
    }
}
