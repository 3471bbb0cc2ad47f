/*
 * Pulls identifiers out of product page URLs (a two-value source code, the item ID and the
 * category ID) using regex group matches or plain string positions; the methods are independent
 * and hold no state.
 */
using System;
using System.Windows.Forms;

using RenveRix.Common;
using RenveRix.Common.DBBehind;
using RenveRix.Common.SystemBehind;
using RenveRix.Common.Consts;


namespace TaobaoDataAction
{
    /// <summary>
    /// 获取单品数据
    /// </summary>
    public class TaobaoProduct
    {
        public TaobaoProduct()
        { 
        
        }


        /// <summary>
        /// 获取淘宝来源
        /// </summary>
        public string GetXID(string url)
        {
            // Only a match after index 0 counts, so a URL that starts with "db1" falls through to
            // "0db2".
            if (url.IndexOf("db1") > 0)//天猫
            {
                return "0db1";
            }
            return "0db2";
        }

        /// <summary>
        /// 取商品ID
        /// </summary>
        public string GetProductID(string url)
        {

            string value = ParseContext.GetHandleGroupResultValue(url, "item.id=(?<itemid>.+?)&");
            if (value.Length > 0)
            {
                return value;
            }
            else if (url.Length - url.LastIndexOf("-") > 6)
            {
                int Pos = url.LastIndexOf("-");
                return url.Substring(Pos + 1, url.Length - Pos - 1 - 6);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 获取淘宝所属类别
        /// </summary>
        public string GetCategoryID(string url)
        {
            // catId takes precedence over scid, and both patterns need a trailing '&' to match.
            if (url.IndexOf("catId") != -1)
            {
              return  ParseContext.GetHandleGroupResultValue(url, "catId=(?<catId>.+?)&");       
            }
            return ParseContext.GetHandleGroupResultValue(url, "scid=(?<scid>.+?)&");
        }


    }
}
