/*
 * Query conditions for stock products. KeyWord defaults to an empty string.
 */
using System;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    /// <summary>
    /// 库存商品查询条件
    /// </summary>
    public class O_StockProductCondition
    {
        public string KeyWord ;

        public O_StockProductCondition()
        {
            this.KeyWord = "";
        }
    }
}
