/*
 * Pairs the text shown in a property choice box with the value stored behind it. ToString returns
 * only the text, so a list control that holds these items shows the text.
 */
namespace EShopAssistantCommon
{
    /// <summary>
    /// 属性选择框中的一项:显示文字与值
    /// </summary>
    public class PropertyItem
    {
        public string PropertyText;
        public string PropertyValue;

        public PropertyItem(string text, string value)
        {
            this.PropertyText = text;
            this.PropertyValue = value;
        }

        public override string ToString()
        {
            return this.PropertyText;
        }
    }
}
