/*
 * Reads a shop's category links from its page HTML. GetTaoBaoCategoryByUrl downloads a page and
 * passes its text to GetTaoBaoCategory, which picks one of two page layouts by a marker text. That
 * method cuts out the category area and turns each link into an O_CategoryInfo with a cleaned
 * label and its URL. GetStoreCategoryID pulls a category ID out of a category link URL.
 */
using System;
using RenveRix.Common;
using EShopAssistantCommon.Object;
using System.Collections;
using System.Text.RegularExpressions;


namespace EShopAssistantCommon
{
    /// <summary>
    /// 此类实现的是对淘宝分类的抓取
    /// </summary>
    public class TaobaoStoreCategory
    {
        /// <summary>
        /// 由类目URL取类目
        /// </summary>
        /// <param name="url">类目URL</param>
        /// <returns>分类信息集合</returns>
        public static ArrayList GetTaoBaoCategoryByUrl(string url)
        {
            // The second argument is passed to HtmlPage as given, and the downloaded text is
            // parsed at once.
            string pageContext = HtmlPage.GetPageContextByGet(url, 54936);
            return GetTaoBaoCategory(pageContext);

        }

        /// <summary>
        /// 获取淘宝分类信息
        /// </summary>
        /// <param name="pageContext">指定店铺的首页文本</param>
        /// <returns></returns>
        public static ArrayList GetTaoBaoCategory(string pageContext)
        {
            ArrayList arrValue;
            ArrayList arrReturn = new ArrayList();

            //淘宝网旗舰店
            if (IsRealStore(pageContext))
            {
                // For this layout the area runs from the marker text through the first closing div
                // after CommonPanelBody, and each anchor inside gives a URL group and a Text
                // group.
                arrValue = ParseContext.GetHandleGroupResultByRange(
                    pageContext,
                    "店铺类目.*?CommonPanelBody.*?</div>",
                    "<a href=.(?<URL>[^<]*).>(?<Text>.*?)</a>");
            }
            else  //非淘宝旗舰店
            {
                // Here the area starts at the ItemCategoriesContent div and, because .* is greedy,
                // runs to the last LinkExchange; link text must be at least one character.
                arrValue = ParseContext.GetHandleGroupResultByRange(
                    pageContext,
                    "<div id=.ItemCategoriesContent.*LinkExchange",
                    "<a href=.(?<URL>[^<]*).>(?<Text>.+?)</a>");
            }

            for (int i = 0; i < arrValue.Count; i++)
            {
                O_CategoryInfo thisInfo = new O_CategoryInfo();
                // Line breaks are removed and spaces trimmed before the label is checked or
                // compared.
                thisInfo.CategoryText = RenveRix.Common.Util.DeleteEnter(
                    ((GroupCollection)arrValue[i])["Text"].ToString()).Trim();
                if (thisInfo.CategoryText.IndexOf("<img") != -1)
                {
                    // For an image link the alt text becomes the label: <img src='a.gif'
                    // alt='Bags' /> becomes Bags, since everything up to the last alt=' and the
                    // closing ' /> are removed.
                    thisInfo.CategoryText = Regex.Replace(thisInfo.CategoryText, ".+alt='", "");
                    thisInfo.CategoryText = thisInfo.CategoryText.Replace("' />", "");
                }

                //所有宝贝这样的类去掉加粗标记
                if ("所有宝贝" != thisInfo.CategoryText)
                {
                    thisInfo.Url = ((GroupCollection)arrValue[i])["URL"].ToString();
                    arrReturn.Add(thisInfo);
                }
                else
                {
                    // Both branches take the URL and add the entry; this one also removes <b> and
                    // </b> from the label.
                    thisInfo.Url = ((GroupCollection)arrValue[i])["URL"].ToString();
                    thisInfo.CategoryText = thisInfo.CategoryText.Replace("<b>", "").Replace("</b>", "");
                    arrReturn.Add(thisInfo);
                }

                //除去标签
                thisInfo.CategoryText = Regex.Replace(thisInfo.CategoryText, "<.+?>", "");
            }
            return arrReturn;
        }

        private static bool IsRealStore(string pageContext)
        {
            // A page containing this search marker text is parsed with the first layout's
            // patterns.
            return pageContext.IndexOf("搜索店内宝贝") != -1;
        }

        /// <summary>
        /// 获取类目ID
        /// </summary>
        /// <param name="url">店铺URL地址</param>
        /// <returns>类目ID</returns>
        public static string GetStoreCategoryID(string url)
        {
            if (url.IndexOf("catId") != -1)
            {
                // The ID is the text between catId= and &queryType, so for
                // ...catId=123&queryType=1 the result is 123; because .* is greedy, a later
                // &queryType would widen the match.
                return ParseContext.GetKeyWord(url, "catId=(?<KeyWord>.*)&queryType", "KeyWord");
            }
            else
            {
                // Otherwise the ID is taken between scid= and &scname, in the same way.
                return ParseContext.GetKeyWord(url, "scid=(?<KeyWord>.*)&scname", "KeyWord");
            }
        }
    }
}
