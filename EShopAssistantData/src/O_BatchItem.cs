/*
 * Holds an item's display text and a control type name; ToString returns only the text, which list
 * controls display.
 */
namespace EShopAssistantData
{
	/// <summary>
	/// O_BatchItem 的摘要说明。
	/// </summary>
	public class O_BatchItem
	{
        public string ItemText;
        public string ControlTypeName;
		public O_BatchItem(string itemText,string controlTypeName)
		{
			ItemText = itemText;
            ControlTypeName = controlTypeName;
		}
        public override string ToString()
        {
            return ItemText;
        }
	}
}
