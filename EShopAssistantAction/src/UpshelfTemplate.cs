/*
 * StockProductList variant whose only change is pointing TableName at M_UpshelfTemplate.
 */
namespace EShopAssistantAction
{
    public class UpshelfTemplate : StockProductList
    {
        public UpshelfTemplate()
        {
            this.TableName = "M_UpshelfTemplate";
        }
    }
}
