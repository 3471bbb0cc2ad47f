/*
 * Query conditions for orders, kept as plain public string fields. By default the date range is
 * the last month and every filter is empty.
 */
using System;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    /// <summary>
    /// 订单查询条件
    /// </summary>
    public class O_OrderCondition
    {
        public string KeyWord ;

        public string BeginDate ;

        public string EndDate ;

        public string SellerWangWang;

        public string OrderState ;

        public O_OrderCondition()
        {
            this.KeyWord = "";
            // AddMonths keeps the day but clamps it to the target month; the 31st of a month goes
            // back to the 30th of a 30-day month.
            this.BeginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            this.EndDate = DateTime.Now.ToString("yyyy-MM-dd");
            this.SellerWangWang = "";
            this.OrderState = "";
        }
    }
}
