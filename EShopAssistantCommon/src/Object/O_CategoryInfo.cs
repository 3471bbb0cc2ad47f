/*
 * Holds a category's display text and URL, plus an optional account name, a password and a Tag
 * string. ToString returns CategoryText, so any control that displays objects through ToString
 * shows the category text.
 */
namespace EShopAssistantCommon.Object

{
#region 类目结构

public class O_CategoryInfo
{   
	public string CategoryText;
	public string Url;

    //[DOTNET2新增，解决了一些问题，比如类目要单独的帐号的问题]
	public string UserName;
	public string Password;
	
    //[Profile用]
    public string Tag;
    public O_CategoryInfo()
    {
    }
    public O_CategoryInfo(string categoryText,string url)
    {
        this.CategoryText = categoryText;
        this.Url = url;
    }
    public override string ToString()
    {
        return this.CategoryText;
    }
}

#endregion
}
