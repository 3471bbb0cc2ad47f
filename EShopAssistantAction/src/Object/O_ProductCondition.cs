/*
 * Query conditions for products. Both fields stay null unless set.
 */
using System;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    /// <summary>
    /// 商品查询条件
    /// </summary>
    public class O_ProductCondition
    {
        public string KeyWord;
        public string CategoryCode;

        public O_ProductCondition()
        {
         
        }
    }
}
