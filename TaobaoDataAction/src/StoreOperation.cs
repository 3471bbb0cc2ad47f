/*
 * Drives a seller's store on the remote shop site by sending HTTP requests through the shared
 * NowHttpRequest object and reading the HTML it returns. The write operations (delete, take off
 * shelf, put on shelf, recommend, cancel recommendation, rate) build a form body by string
 * concatenation and post it, and none of them returns or checks the response. The read operations
 * fetch one list page and cut it into per-row fragments with one regular expression. They then
 * pull each field out of a fragment with further named-group patterns into O_ objects, cleaning
 * text with DeleteOtherChar and HtmlDecode. NowHttpRequest is the only shared state and must be
 * assigned before any method is called.
 */
using System;
using System.Collections;
using RenveRix.Common;
using TaobaoDataAction.Object;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.UI;

namespace TaobaoDataAction
{
    /// <summary>
    /// 店铺操作类
    /// </summary>
    public class StoreOperation:BaseClass
    {
        /// <summary>
        /// 当前的HTTP访问对象
        /// </summary>
        public HttpRequest2 NowHttpRequest;

        /// <summary>
        /// The constructor leaves NowHttpRequest null, so the caller has to assign it first; every
        /// public method dereferences it and would throw NullReferenceException otherwise.
        /// </summary>
        public StoreOperation()
        { 
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="productID"></param>
        public void DeleteProduct(string productID)
        {
            // The body repeats the fixed fields of the on-sale list form with empty filters and
            // page 1; only the event field and the selected ids decide what the post does.
            string serverUrl="http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            string postData = "banner=";
            postData += "&page=1";
            postData += "&orderField=0";
            postData += "&orderBy=1";
            postData += "&singleId=";
            postData += "&singleIdNum=";
            postData += "&singleIdMinNum=";
            postData += "&action=ViewPersonalSaleItemAction";
            // Every Chinese text in this class goes through HtmlPage.GetFormatCodeText with the
            // same argument 54936 before it enters a URL or form body; here it is the delete
            // button label, sent as the event value.
            postData += "&event_submit_do_delete=" + HtmlPage.GetFormatCodeText("删 除", 54936);
            // The id is appended as given, without encoding, so it must already be valid form
            // text.
            postData += "&selectedIds=" + productID;
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="productID"></param>
        public void DeleteProduct(ArrayList productList)
        {
            // The batch overload sends the same form as the single-id one, but with one
            // selectedIds pair for each list entry.
            string serverUrl = "http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            string postData = "banner=";
            postData += "&page=1";
            postData += "&orderField=0";
            postData += "&orderBy=1";
            postData += "&singleId=";
            postData += "&singleIdNum=";
            postData += "&singleIdMinNum=";
            postData += "&action=ViewPersonalSaleItemAction";
            postData += "&event_submit_do_delete=" + HtmlPage.GetFormatCodeText("删 除", 54936);
            // Repeated keys carry several ids in one post, so products 11 and 22 give
            // "&selectedIds=11&selectedIds=22". An empty list still sends the post, with no
            // selectedIds at all.
            for (int i = 0; i < productList.Count; i++)
            {
                // Every entry must be an O_ProductInfo; any other element type makes the cast
                // throw InvalidCastException while the body is being built, before anything is
                // posted.
                O_ProductInfo _O_ProductInfo = (O_ProductInfo)productList[i];
                postData += "&selectedIds=" + _O_ProductInfo.ProductID;
            }
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);

        }

        /// <summary>
        /// 下架商品
        /// </summary>
        /// <param name="productID"></param>
        public void OffShelfProduct(string productID)
        {
            // Taking items off the shelf posts to the same on-sale form as deletion, switching
            // only the event field and adding empty operate, pageNO, recommend and title fields.
            string serverUrl = "http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            string postData = "banner=";
            postData += "&page=1";
            postData += "&orderField=0";
            postData += "&orderBy=1";
            postData += "&singleId=";
            postData += "&singleIdNum=";
            postData += "&singleIdMinNum=";
            postData += "&action=ViewPersonalSaleItemAction";
            postData += "&event_submit_do_off_shelf=" + HtmlPage.GetFormatCodeText("下 架", 54936);
            postData += "&operate=";
            postData += "&pageNO=";
            postData += "&recommend=";
            postData += "&title=";
            postData += "&selectedIds=" + productID;
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
        }

        /// <summary>
        /// 下架商品
        /// </summary>
        /// <param name="productID"></param>
        public void OffShelfProduct(ArrayList productList)
        {
            // Same body as the single-id overload, with the ids appended in list order after the
            // fixed fields.
            string serverUrl = "http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            string postData = "banner=";
            postData += "&page=1";
            postData += "&orderField=0";
            postData += "&orderBy=1";
            postData += "&singleId=";
            postData += "&singleIdNum=";
            postData += "&singleIdMinNum=";
            postData += "&action=ViewPersonalSaleItemAction";
            postData += "&event_submit_do_off_shelf=" + HtmlPage.GetFormatCodeText("下 架", 54936);
            postData += "&operate=";
            postData += "&pageNO=";
            postData += "&recommend=";
            postData += "&title=";
            for (int i = 0; i < productList.Count; i++)
            {
                // Entries are cast to O_ProductInfo, so the list must hold only that type.
                O_ProductInfo _O_ProductInfo = (O_ProductInfo)productList[i];
                postData += "&selectedIds=" + _O_ProductInfo.ProductID;
            }
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
        }

        /// <summary>
        /// 上架商品
        /// </summary>
        /// <param name="productList"></param>
        public void UpShelfProduct(ArrayList productList,string banner)
        {
            // Putting items on the shelf targets the in-stock form instead of the on-sale one, and
            // unlike the other write methods it takes the banner value from the caller.
            string serverUrl = "http://upload.taobao.com/auction/goods/goods_in_stock.htm";
            string postData = "event_submit_do_up_shelf="+HtmlPage.GetFormatCodeText("上 架", 54936);
            // banner is appended unencoded.
            postData += "&banner=" + banner;
            postData += "&page=1";
            postData += "&orderField=0";
            postData += "&orderBy=1";
            postData += "&singleId=";
            postData += "&singleIdNum=";
            postData += "&singleIdMinNum=";
            postData += "&action=ViewPersonalSaleItemAction";
            // This fixed x_id value and isarchive=false are sent with every request, and no
            // parameter changes them.
            postData += "&x_id=11bf55affc3472fa07d1cce90f417897e";
            postData += "&isarchive=false";
            // Each product adds two pairs: its id under selectedIds and its quantity under a key
            // built from the id. For ID 11 with Quantity 5 this appends
            // "&selectedIds=11&goods_num:11=5".
            for (int i = 0; i < productList.Count; i++)
            {
                // Here the entries must be O_SellProductInfo, not O_ProductInfo, because each one
                // also supplies a quantity.
                O_SellProductInfo _O_SellProductInfo = (O_SellProductInfo)productList[i];
                postData += "&selectedIds=" + _O_SellProductInfo.ProductID;
                postData +="&goods_num:"+ _O_SellProductInfo.ProductID + "=" + _O_SellProductInfo.Quantity;
            }
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
        }

        /// <summary>
        /// 橱窗推荐商品
        /// </summary>
        /// <param name="productID"></param>
        public void RecommendProduct(ArrayList productList)
        {
            // Window recommendation reuses the on-sale form, with the promoted event and the ids
            // of the chosen products.
            string serverUrl = "http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            string postData = "banner=";
            postData += "&page=1";
            postData += "&orderField=0";
            postData += "&orderBy=1";
            postData += "&singleId=";
            postData += "&singleIdNum=";
            postData += "&singleIdMinNum=";
            postData += "&action=ViewPersonalSaleItemAction";
            postData += "&event_submit_do_promoted=" + HtmlPage.GetFormatCodeText("橱窗推荐", 54936);
            for (int i = 0; i < productList.Count; i++)
            {
                O_ProductInfo _O_ProductInfo = (O_ProductInfo)productList[i];
                postData += "&selectedIds=" + _O_ProductInfo.ProductID;
            }
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
        }

        /// <summary>
        /// 取消橱窗推荐
        /// </summary>
        /// <param name="productID"></param>
        public void CancelRecommendProduct(ArrayList productList) 
        {
            // Cancelling a recommendation goes to a separate page whose command is fixed in the
            // query string. The ids travel under productID rather than selectedIds.
            string serverUrl = "http://my.taobao.com/mytaobao/recommend/recommend_item.jhtml?subCommand=unrecommend";
            // Paging is fixed at page 1, 20 per page, search type 2; this body carries no event or
            // action field.
            string postData = "page=1&pageSize=20&searchType=2";

            for (int i = 0; i < productList.Count; i++)
            {
                O_ProductInfo _O_ProductInfo = (O_ProductInfo)productList[i];
                postData += "&productID=" + _O_ProductInfo.ProductID;
            }
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);        
        
        }

        /// <summary>
        /// 得到出售中订单
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSellOrderList(int pageNum,O_OrderSearchCondition _O_OrderSearchCondition)
        {
            // The URL is a template whose bracketed placeholders are replaced one by one below.
            // [PageNum] occurs twice, and string.Replace swaps every occurrence.
            string serverUrl = "http://auction1.taobao.com/auction/view_personal_sale_item.jhtml?view_type=viewsold&title=[ProductName]&auction_type=null&begin_date=[BeginDate]&end_date=[EndDate]&page=[PageNum]&page_size=20&page_status=javax.servlet.jsp.jstl.core.LoopTagSupport%241Status%409e192f&current_page=[PageNum]&&ratetype=[RateState]&auctionstatus=[OrderState]&winner_nick=[BuyerName]&optionspromoted=null&auto_consignment=[AutoConsignment]";
            // Only the product and buyer names are encoded. Dates, states and the auto consignment
            // flag are inserted as given, so they must already be valid URL text; a null one makes
            // Replace remove its placeholder.
            serverUrl = serverUrl.Replace("[ProductName]", HtmlPage.GetFormatCodeText(_O_OrderSearchCondition.ProductName, 54936));
            serverUrl = serverUrl.Replace("[BuyerName]", HtmlPage.GetFormatCodeText(_O_OrderSearchCondition.BuyerName, 54936));
            serverUrl = serverUrl.Replace("[BeginDate]", _O_OrderSearchCondition.BeginDate);
            serverUrl = serverUrl.Replace("[EndDate]", _O_OrderSearchCondition.EndDate);
            serverUrl = serverUrl.Replace("[OrderState]", _O_OrderSearchCondition.OrderState);
            serverUrl = serverUrl.Replace("[RateState]", _O_OrderSearchCondition.RateState);
            serverUrl = serverUrl.Replace("[AutoConsignment]", _O_OrderSearchCondition.AutoConsignment);
            // pageNum is inserted as its decimal text, so page 3 puts both "page=3" and
            // "current_page=3" in the query.
            serverUrl = serverUrl.Replace("[PageNum]", pageNum.ToString());

            ArrayList returnValue = new ArrayList();

            //得到出售中订单列表
            string responseHtml = NowHttpRequest.GetPageContextByGet(serverUrl);
            // One match per order row: it starts at a tr whose class begins with "trad", and
            // TradeContext takes the text after the first td1 up to the memo label, so rows
            // without that label are not matched. Each '.' in these patterns matches any one
            // character, which lets a pattern pass over quotes and separators.
            string regexContext = "<tr class=.trad.+?td1.+?(?<TradeContext>.+?)备忘录.+?</tr>";
            // The result holds one GroupCollection per match, which the loop casts back to read
            // the named group.
            ArrayList trList = ParseContext.GetHandleGroupResult(responseHtml, regexContext);
            for (int i = 0; i < trList.Count; i++)
            {
                // Capture.ToString gives the text captured by the TradeContext group.
                string trContext = ((Capture)((GroupCollection)(trList[i]))["TradeContext"]).ToString();
                O_OrderInfo _O_OrderInfo = new O_OrderInfo();

                // Each field comes from its own pattern applied to the row fragment, so a field
                // that fails to match does not stop the others from being read.
                _O_OrderInfo.OrderNO = ParseContext.GetHandleGroupResultValue(trContext, "trade.id=(?<OrderNO>.+?)&");
                _O_OrderInfo.ProductName = System.Web.HttpUtility.HtmlDecode(ParseContext.GetHandleGroupResultValue(trContext, "名称：(?<ProductName>.+?).出售")).Trim();
                // The capture starts right after the trade id marker and stops one character
                // before "snap". For "trade_id=123&snap_id" it is "=123", which completes the
                // query to "trade_id=123".
                _O_OrderInfo.ProductUrl = "http://auction1.taobao.com/auction/trade_detail.htm?trade_id" + ParseContext.GetHandleGroupResultValue(trContext, "trade.id(?<ProductUrl>.+?).snap.id");
                _O_OrderInfo.Quantity = ParseContext.GetHandleGroupResultValue(trContext, "数量：(?<Quantity>.+?)件");
                // The SellType pattern needs two spaces and then any one character before "数"
                // after the value.
                _O_OrderInfo.SellType = ParseContext.GetHandleGroupResultValue(trContext, "出售方式：(?<SellType>.+?)  .数");
                // The contact name is the link text of the contact link; DeleteOtherChar strips
                // tags and whitespace first, then HtmlDecode turns entities back into characters.
                _O_OrderInfo.WangWang = System.Web.HttpUtility.HtmlDecode(DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "onclick=.openContactWindow.+?>(?<WangWang>.+?)</a>")));
                _O_OrderInfo.BuyerName = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "class=.name. onclick=.openContactWindow.+?>(?<BuyerName>.*?)</td>"));
                _O_OrderInfo.BuyerUserID = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "user.id=(?<BuyerUserID>.+?). target="));
                _O_OrderInfo.SellPrice = ParseContext.GetHandleGroupResultValue(trContext, "<em>(?<SellPrice>.+?)</em>");
                _O_OrderInfo.OrderState = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "secure.trade.status.+?>(?<OrderState>.*?)</td>"));
                // The rating state is the content of the cell after the first "td9" marker.
                _O_OrderInfo.RateState = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "td9.+?>(?<RateState>.*?)</td>"));
                // The rate link is the href of the anchor whose text is the rating label; [^<>]
                // keeps the match inside that one tag.
                _O_OrderInfo.RateUrl = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "<a href=.(?<RateUrl>[^<>]+?).>评价</a>"));
                returnValue.Add(_O_OrderInfo);
            }

            // An empty list means no row matched, which covers both a page with no orders and a
            // page whose markup does not fit these patterns.
            return returnValue;
        }

        /// <summary>
        /// 得到出售中订单2
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSellOrderList2(int pageNum, O_OrderSearchCondition _O_OrderSearchCondition)
        {
            // Same filters as GetSellOrderList, but sent to a different list page as _fmt.q._0
            // query parameters, with the order fixed to descending.
            string serverUrl = "http://trade.taobao.com/trade/itemlist/list_sold_items.htm?event_submit_do_query=1&action=itemlist%2FQueryAction&user_type=1&pageNum=[PageNum]&isArchive=false&order=desc&_fmt.q._0.a=[ProductName]&_fmt.q._0.bi=[BeginDate]&_fmt.q._0.biz=[EndDate]&_fmt.q._0.c=[RateState]&_fmt.q._0.b=&_fmt.q._0.au=[OrderState]&_fmt.q._0.d=ALL&_fmt.q._0.aut=[AutoConsignment]";
            serverUrl = serverUrl.Replace("[ProductName]", HtmlPage.GetFormatCodeText(_O_OrderSearchCondition.ProductName, 54936));
            serverUrl = serverUrl.Replace("[BuyerName]", HtmlPage.GetFormatCodeText(_O_OrderSearchCondition.BuyerName, 54936));
            serverUrl = serverUrl.Replace("[BeginDate]", _O_OrderSearchCondition.BeginDate);
            serverUrl = serverUrl.Replace("[EndDate]", _O_OrderSearchCondition.EndDate);
            serverUrl = serverUrl.Replace("[OrderState]", _O_OrderSearchCondition.OrderState);
            serverUrl = serverUrl.Replace("[RateState]", _O_OrderSearchCondition.RateState);
            serverUrl = serverUrl.Replace("[AutoConsignment]", _O_OrderSearchCondition.AutoConsignment);
            serverUrl = serverUrl.Replace("[PageNum]", pageNum.ToString());

            ArrayList returnValue = new ArrayList();

            //得到出售中订单列表
            string responseHtml = NowHttpRequest.GetPageContextByGet(serverUrl);
            // A fragment starts 1 to 20 characters after a checkbox, just past the order id
            // marker, and runs to the end of the row that follows the remark label; the capture
            // includes that closing tag.
            string regexContext = "checkbox.{1,20}biz.order.id(?<TradeContext>.+?备注</span>.+?</tr>)";
            ArrayList trList = ParseContext.GetHandleGroupResult(responseHtml, regexContext);
            for (int i = 0; i < trList.Count; i++)
            {
                string trContext = ((Capture)((GroupCollection)(trList[i]))["TradeContext"]).ToString();
                O_OrderInfo _O_OrderInfo = new O_OrderInfo();

                // The order number is the value of the hidden payOrderId input, up to the next
                // double quote.
                _O_OrderInfo.OrderNO = ParseContext.GetHandleGroupResultValue(trContext, "<input type=\"hidden\" id=.payOrderId.(?<OrderNO>.+?)\"");
                _O_OrderInfo.ProductName = HttpUtility.HtmlDecode(ParseContext.GetHandleGroupResultValue(trContext, "item.name.{1,20}title=.名称：(?<ProductName>.+?)..出售方式")).Trim();
                // As in the other order list, the capture begins with the "=" after the id marker
                // and ends before the closing quote, so appending it completes the trade_id query.
                _O_OrderInfo.ProductUrl = "http://auction1.taobao.com/auction/trade_detail.htm?trade_id" + ParseContext.GetHandleGroupResultValue(trContext, "trade.id(?<ProductUrl>.+?)\"");
                // The image pattern needs the exact width and height attributes and a space before
                // the closing quote; without them ProductImageUrl gets no match.
                _O_OrderInfo.ProductImageUrl = ParseContext.GetHandleGroupResultValue(trContext, "<img width=\"50\" height=\"50\" src=\"(?<ProductImageUrl>.+?) \" />");
                // Quantity and sell type are looked for only after the item name, so similar
                // labels earlier in the row are not picked up.
                _O_OrderInfo.Quantity = ParseContext.GetHandleGroupResultValue(trContext, "item.name.+?出售方式.+?数量：(?<Quantity>.+?)件");
                _O_OrderInfo.SellType = ParseContext.GetHandleGroupResultValue(trContext, "item.name.+?出售方式：(?<SellType>.+?) .数");
                _O_OrderInfo.WangWang = HttpUtility.HtmlDecode(DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "person.col.+?>.+?>(?<WangWang>.+?)</a>")));
                _O_OrderInfo.BuyerName = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "class=.name.>(?<BuyerName>.*?)</span>"));
                _O_OrderInfo.BuyerUserID = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "user.profile.jhtml.user.id=(?<BuyerUserID>.+?)\""));
                _O_OrderInfo.SellPrice = ParseContext.GetHandleGroupResultValue(trContext, "<span class=.price.>(?<SellPrice>.+?)</span>");
                _O_OrderInfo.OrderState = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "trade.status.col.+?>(?<OrderState>.*?)</a>"));
                _O_OrderInfo.RateState = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "href=.http...my.taobao.com.mytaobao.rate.+?>(?<RateState>.*?)</a>"));
                _O_OrderInfo.RateUrl = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "href=.(?<RateUrl>http...rate.taobao.com.remarkBuyer.jhtml[^<>]+?)\""));
                // The trade date is taken from a cell holding at most 50 characters before a gray
                // time marker. DeleteOtherChar removes the tags and line breaks, so a date and
                // time that were split by markup end up in one string.
                _O_OrderInfo.TradeDate = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(trContext, "<td>(?<RateState>.{1,50}gray.time.+?)</span>"));
                // A raw date text of at least 15 characters has its first 10 characters taken as
                // the date and the next 5 as the time, with a space between them. For example,
                // "2009-05-1214:30" becomes "2009-05-12 14:30". A shorter or missing one is kept.
                if (_O_OrderInfo.TradeDate.Length >= 15)
                    _O_OrderInfo.TradeDate = _O_OrderInfo.TradeDate.Substring(0, 10) + " " + _O_OrderInfo.TradeDate.Substring(10, 5);

                // A rate URL that is only the base rate page address, with nothing after it, is
                // cleared so that callers get an empty RateUrl instead.
                if (_O_OrderInfo.RateUrl == "http://my.taobao.com/mytaobao/rate")
                    _O_OrderInfo.RateUrl = "";
                returnValue.Add(_O_OrderInfo);
            }

            return returnValue;
        }

        /// <summary>
        /// 得到买家地址
        /// </summary>
        /// <param name="_O_OrderInfo"></param>
        /// <returns></returns>
        public void GetBuyerAddress(O_OrderInfo _O_OrderInfo)
        {
            // Buyer details are filled in two passes on the same object. The first reads the
            // contact page through GetBuyerAddress2, and its exceptions are swallowed. The second
            // reads the trade detail page and overwrites Fee and every address field it sets.
            // PayMethod and Email are set only by the first pass, so they keep their previous
            // values when it fails.
            try
            {
                GetBuyerAddress2(_O_OrderInfo);
            }
            catch (Exception)
            {
            }
            // The order number is inserted unencoded into the query.
            string url = "http://trade.taobao.com/trade/detail/trade_item_detail.htm?biz_order_id=[OrderNO]&his=false";
            url = url.Replace("[OrderNO]", _O_OrderInfo.OrderNO);
            string html = NowHttpRequest.GetPageContextByGet(url);
            // The fee is the cell after the total price and item count labels; when it reads as
            // the seller-pays label it is replaced by the figure 0.
            _O_OrderInfo.Fee = ParseContext.GetHandleGroupResultValue(html, "总价.+?件.+?<td>(?<Fee>.+?).</td>");
            if (_O_OrderInfo.Fee == "卖家承担运费")
            {
                _O_OrderInfo.Fee = "0";
            }
            // The address cell is one string split on the full-width comma, and its parts are read
            // by position: name, mobile, phone, street address, postcode. For "A，B，C，D，E" this
            // gives BuyerName A, Mobile B, Telphone C, Address D and PostCode E. Fewer than five
            // parts makes the index throw IndexOutOfRangeException, which is not caught here.
            string[] tempArray = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(html, "买家收货地址：</th>.+?<td>(?<FullInfo>.+?)</td>")).Split('，');
            _O_OrderInfo.BuyerAddress.BuyerName = tempArray[0].Trim();
            _O_OrderInfo.BuyerAddress.Address = tempArray[3].Trim();
            _O_OrderInfo.BuyerAddress.Telphone = tempArray[2].Trim();
            _O_OrderInfo.BuyerAddress.Mobile = tempArray[1].Trim();
            _O_OrderInfo.BuyerAddress.PostCode = tempArray[4].Trim();
            // Carry method and remark are read with their own patterns and cleaned by
            // DeleteOtherChar, like the address cell.
            _O_OrderInfo.BuyerAddress.CarryMethod = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(html, "运送方式：</th>.+?<td>(?<PayMethod>.+?)</td>"));
            _O_OrderInfo.BuyerAddress.Remark = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(html, "memo.box.>(?<Remark>.+?)</div>"));
        }

        /// <summary>
        /// 得到买家地址2
        /// </summary>
        /// <param name="_O_OrderInfo"></param>
        /// <returns></returns>
        public void GetBuyerAddress2(O_OrderInfo _O_OrderInfo)
        {
            // The contact page is looked up by putting the order number into auction_win_id.
            string url = "http://member1.taobao.com/member/user_contact.jhtml?auction_win_id=[OrderNO]&type=c&is_archive=false";
            url = url.Replace("[OrderNO]", _O_OrderInfo.OrderNO);
            string html = NowHttpRequest.GetPageContextByGet(url);
            // The labels in these patterns contain full-width spaces, so they match only text
            // written with those characters.
            _O_OrderInfo.Fee = ParseContext.GetHandleGroupResultValue(html, "运　　费：　(?<Fee>.+?)</td>");
            if (_O_OrderInfo.Fee == "卖家承担运费")
            {
                _O_OrderInfo.Fee = "0";
            }
            _O_OrderInfo.PayMethod = ParseContext.GetHandleGroupResultValue(html, "付款方式：　(?<PayMethod>.+?)</td>");
            // Every address field is searched after the buyer-provided receiver section marker, so
            // values from earlier sections of the page are skipped. Trim removes only surrounding
            // whitespace; Address and Remark alone go through DeleteOtherChar and lose their tags.
            _O_OrderInfo.BuyerAddress.BuyerName = ParseContext.GetHandleGroupResultValue(html, "买家提供收货人信息.+?姓　　名：</td>.+?>(?<BuyerName>.+?)</td>").Trim();
            _O_OrderInfo.BuyerAddress.Address = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(html, "买家提供收货人信息.+?收货地址：</td>.+?>(?<CarryMethod>.+?)</td>"));
            _O_OrderInfo.BuyerAddress.Telphone = ParseContext.GetHandleGroupResultValue(html, "买家提供收货人信息.+?电　　话：</td>.+?>(?<Telphone>.+?)</td>").Trim();
            _O_OrderInfo.BuyerAddress.Mobile = ParseContext.GetHandleGroupResultValue(html, "买家提供收货人信息.+?手　　机：</td>.+?>(?<Mobile>.+?)</td>").Trim();
            _O_OrderInfo.BuyerAddress.PostCode = ParseContext.GetHandleGroupResultValue(html, "买家提供收货人信息.+?邮政编码：</td>.+?>(?<PostCode>.+?)</td>").Trim();
            _O_OrderInfo.BuyerAddress.CarryMethod = ParseContext.GetHandleGroupResultValue(html, "买家提供收货人信息.+?运送方式：</td>.+?>(?<CarryMethod>.+?)</td>").Trim();
            // Email is the link text after the email label and a 14px style; the lazy .*? allows
            // an empty address.
            _O_OrderInfo.BuyerAddress.Email = ParseContext.GetHandleGroupResultValue(html, "电子邮件：.+?14px\">(?<CarryMethod>.*?)</a>").Trim();
            // The remark is everything between the buyer message heading and the buyer information
            // heading, with tags and whitespace removed.
            _O_OrderInfo.BuyerAddress.Remark = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(html, "买家给我的留言(?<Remark>.+?)买家的信息"));
        }

        /// <summary>
        /// 得到卖家评价
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSellerRateList(int pageNum)
        {
            ArrayList returnValue = new ArrayList();
            // Only the page number changes the request, and the rate list is fetched with GET.
            string serverUrl = "http://my.taobao.com/mytaobao/rate/my_rate.htm?current_page=" + pageNum.ToString();
            // Each rating fragment starts at its rate image link and runs to the end of its table
            // row.
            string regexContext = "(?<itemContext>http...img.taobao.com.my.rate.+?)</tr>";
            string responseHtml = NowHttpRequest.GetPageContextByGet(serverUrl);
            ArrayList itemList = ParseContext.GetHandleGroupResult(responseHtml, regexContext);

            for (int i = 0; i < itemList.Count; i++)
            {
                string itemContext = ((Capture)((GroupCollection)(itemList[i]))["itemContext"]).ToString();
                O_RateInfo _O_RateInfo = new O_RateInfo();
                // The rating type is the text after two tag ends that follow the rate image, up to
                // the closing span.
                _O_RateInfo.RateTypeText = ParseContext.GetHandleGroupResultValue(itemContext, "img.taobao.com.my.rate.+?>.+?>(?<RateTypeText>.+?)</span>");
                // The product name is the title attribute value, ending one character before two
                // spaces and "target".
                _O_RateInfo.ProductName = ParseContext.GetHandleGroupResultValue(itemContext, "ItemName.+?title=.(?<ProductName>.+?).  target");
                _O_RateInfo.BuyerName = ParseContext.GetHandleGroupResultValue(itemContext, "买家.+?target=.blank>(?<BuyerName>.+?)</a>");
                // The comment text lies between the end of the script tag and the following <em>,
                // and may be empty.
                _O_RateInfo.Context = DeleteOtherChar(ParseContext.GetHandleGroupResultValue(itemContext, "<td>Comment.+?Script>(?<Context>.*?)<em>"));
                returnValue.Add(_O_RateInfo);
            }
            return returnValue;
        }

        /// <summary>
        /// 评价买家
        /// </summary>
        /// <param name="_O_RateInfo"></param>
        public void RateBuyer(O_RateInfo _O_RateInfo)
        {
            string serverUrl = "http://rate.taobao.com/remarkBuyer.jhtml?";
            // Each space is turned into two &nbsp; entities before encoding, so the spacing in the
            // comment is kept when the page shows it.
            _O_RateInfo.Context = _O_RateInfo.Context.Replace(" ", "&nbsp;&nbsp;");
            // The space replacement above changes the Context of the caller's own object, so it
            // keeps the &nbsp; form after this call.
            string postData = "0=0&_fmr.ra._0.r=" + _O_RateInfo.RateType;
            postData += "&_fmr.ra._0.c=" + _O_RateInfo.LinkMethod;
            postData += "&_fmr.ra._0.t=" + _O_RateInfo.PayFor;
            // Only the comment text is encoded; RateType, LinkMethod and PayFor are appended as
            // given.
            postData += "&_fmr.ra._0.f=" + HtmlPage.GetFormatCodeText(_O_RateInfo.Context, 54936);
            // Any "%D%A" in the body becomes "%0D%0A", the two-digit percent form of a carriage
            // return and line feed. The fixed fields are added after this step, so it touches only
            // the rating fields.
            postData = postData.Replace("%D%A", "%0D%0A");
            postData += "&event_submit_do_create=anything";
            postData += "&action=rate_action";
            postData += "&buyer_or_seller=1";
            // The trade id is the text after "tradeID=" up to one character before "returnURL", so
            // "tradeID=123&returnURL=x" gives "123". A RateUrl without that pair yields no trade
            // id.
            postData += "&tradeId=" + ParseContext.GetHandleGroupResultValue(_O_RateInfo.RateUrl, "tradeID=(?<1>.+?).returnURL");
            string html = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
        }

        /// <summary>
        /// 得到出售中商品
        /// </summary>
        /// <returns></returns>
        public ArrayList GetOnSaleProductList(int pageNum, string productName, string recommend)
        {
            // Reads the seller's on-sale list by posting the same form the write methods use, with
            // the page, recommendation filter and encoded title filled in.
            ArrayList returnValue = new ArrayList();
            string serverUrl = "http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            // Each product row starts at a selectedIds input and ends at the row's closing tag.
            string regexContext = "<INPUT NAME=.selectedIds(?<ItemContext>.+?)</tr>";
            string postData = "banner=&page=[PageNum]&orderField=0&orderBy=1&singleId=&singleIdNum=&singleIdMinNum=&action=ViewPersonalSaleItemAction&recommend=[Recommend]&title=[Title]&operate=&pageNO=";
            postData = postData.Replace("[PageNum]", pageNum.ToString());
            // recommend is already a string, so a null value throws NullReferenceException at
            // ToString.
            postData = postData.Replace("[Recommend]", recommend.ToString());
            postData = postData.Replace("[Title]", HtmlPage.GetFormatCodeText(productName, 54936));
            string responseHtml = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
            ArrayList productList = ParseContext.GetHandleGroupResult(responseHtml, regexContext);

            for (int i = 0; i < productList.Count; i++)
            {
                string itemContext = ((Capture)((GroupCollection)(productList[i]))["ItemContext"]).ToString();
                O_SellProductInfo _O_SellProductInfo = new O_SellProductInfo();
                _O_SellProductInfo.ProductUrl = ParseContext.GetHandleGroupResultValue(itemContext, "<A HREF=.(?<Url>.+?). target=.blank title=");
                // The product link is matched three times. The raw link is stored, and
                // TaobaoProduct derives the product id and the XID from it.
                _O_SellProductInfo.ProductID = new TaobaoProduct().GetProductID(ParseContext.GetHandleGroupResultValue(itemContext, "<A HREF=.(?<Url>.+?). target=.blank title="));
                _O_SellProductInfo.XID = new TaobaoProduct().GetXID(ParseContext.GetHandleGroupResultValue(itemContext, "<A HREF=.(?<Url>.+?). target=.blank title="));
                // The title is the title attribute value, ending one character before the ">" that
                // precedes an image tag.
                _O_SellProductInfo.Title = System.Web.HttpUtility.HtmlDecode(ParseContext.GetHandleGroupResultValue(itemContext, "title=.(?<Title>.+?).>.*?<img"));
                // The price is 1 to 10 characters just before the yuan sign that closes the cell.
                _O_SellProductInfo.Price = ParseContext.GetHandleGroupResultValue(itemContext, "</strong></font><br>(?<Price>.{1,10})元</td>");
                // The quantity is the value of the input with size 4 and maxlength 6, read as 1 to
                // 8 characters.
                _O_SellProductInfo.Quantity = ParseContext.GetHandleGroupResultValue(itemContext, "value=.(?<Quantity>.{1,8}). size=.4. maxlength=.6.");
                // A red recommendation marker anywhere in the row sets Recommend to "1"; a
                // non-empty match counts as present, and anything else gives "0".
                if (ParseContext.GetHandleGroupResultValue(itemContext, "(?<Recommend><font color=.red.>推荐</font>)") != "")
                {
                    _O_SellProductInfo.Recommend = "1";
                }
                else
                {
                    _O_SellProductInfo.Recommend = "0";
                }
                returnValue.Add(_O_SellProductInfo);
            }
            return returnValue;
        }

        /// <summary>
        /// 得到仓库中商品
        /// </summary>
        /// <returns></returns>
        public ArrayList GetInStockProductList(int pageNum,string banner,string productName)
        {
            // Reads the in-stock list with the same row split as the on-sale list, posted to the
            // in-stock form with the banner and title filters.
            ArrayList returnValue = new ArrayList();
            string serverUrl = "http://upload.taobao.com/auction/goods/goods_in_stock.htm";
            string regexContext = "<INPUT NAME=.selectedIds(?<ItemContext>.+?)</tr>";
            // This fixed x_id differs from the one in UpShelfProduct, and each is sent exactly as
            // written.
            string postData = "banner=[Banner]&page=[PageNum]&orderField=0&orderBy=1&singleId=&singleIdNum=&singleIdMinNum=&x_id=1146a7243c43f57ed1dc8fc1862376824&isarchive=false&action=ViewPersonalSaleItemAction&recently=true&title=[Title]&operate=&pageNO=";
            postData = postData.Replace("[PageNum]", pageNum.ToString());
            // banner goes in unencoded, while the title filter is encoded.
            postData = postData.Replace("[Banner]", banner);
            postData = postData.Replace("[Title]", HtmlPage.GetFormatCodeText(productName, 54936));
            string responseHtml = NowHttpRequest.GetPageContextByPost(serverUrl, postData);
            ArrayList productList = ParseContext.GetHandleGroupResult(responseHtml, regexContext);

            for (int i = 0; i < productList.Count; i++)
            {
                string itemContext = ((Capture)((GroupCollection)(productList[i]))["ItemContext"]).ToString();
                O_SellProductInfo _O_SellProductInfo = new O_SellProductInfo();
                _O_SellProductInfo.ProductUrl = ParseContext.GetHandleGroupResultValue(itemContext, "<A HREF=.(?<Url>.+?). target=.blank title=");
                _O_SellProductInfo.ProductID = new TaobaoProduct().GetProductID(ParseContext.GetHandleGroupResultValue(itemContext, "<A HREF=.(?<Url>.+?). target=.blank title="));
                _O_SellProductInfo.XID = new TaobaoProduct().GetXID(ParseContext.GetHandleGroupResultValue(itemContext, "<A HREF=.(?<Url>.+?). target=.blank title="));
                // Here the title ends at the first ">" after the title attribute, not at an image
                // tag, and the price is the strong text before the yuan sign.
                _O_SellProductInfo.Title = HttpUtility.HtmlDecode(ParseContext.GetHandleGroupResultValue(itemContext, "target=.blank title=.(?<Title>.+?).>"));
                _O_SellProductInfo.Price = ParseContext.GetHandleGroupResultValue(itemContext, "<strong>(?<Price>.{1,10})</strong></font> 元");
                _O_SellProductInfo.Quantity = ParseContext.GetHandleGroupResultValue(itemContext, "value=.(?<Quantity>.{1,8}). size=.4. maxlength=.6.");
                returnValue.Add(_O_SellProductInfo);
            }
            return returnValue;
        }

        /// <summary>
        /// 得到橱窗可推荐的量
        /// </summary>
        public void GetRecommendAmount(out int maxRecommendAmount, out int recommendedAmount,out int pageCount)
        {
            // Fetches the on-sale page with GET and pulls three numbers from its summary
            // sentences: the window limit, the count already recommended and the page count.
            string serverUrl = "http://auction1.taobao.com/auction/goods/goods_on_sale.htm";
            string responseHtml = NowHttpRequest.GetPageContextByGet(serverUrl);
            // Convert.ToInt32 throws FormatException when the captured text is not a plain
            // integer, so a page missing any of these sentences makes the whole call throw.
            maxRecommendAmount = Convert.ToInt32(ParseContext.GetHandleGroupResultValue(responseHtml, "目前系统允许您最多拥有<span class=.H B.>(?<maxRecommendAmount>.+?)</span>件橱窗宝贝"));
            recommendedAmount = Convert.ToInt32(ParseContext.GetHandleGroupResultValue(responseHtml, "您当前已经橱窗推荐了<span class=.H B.>(?<recommendedAmount>.+?)</span>件宝贝"));
            pageCount = Convert.ToInt32(ParseContext.GetHandleGroupResultValue(responseHtml, "条记录 共(?<pageCount>.+?)页"));
        }

        /// <summary>
        /// 得到出售中商品
        /// </summary>
        /// <returns></returns>
        public ArrayList GetOnSaleProductList(string categoryID, int pageNum)
        {
            // This overload reads the public shop category listing instead of the seller's
            // management page, and fills only link, id, XID and title.
            ArrayList returnValue = new ArrayList();
            string serverUrl = "http://store.taobao.com/shop/shop_category_product_list.jhtml?shopCategoriesID=[CategoryID]&page=[PageNum]";
            // Each product fragment runs from a ResizeImage call to the next </strong>.
            string regexContext = "ResizeImage(?<ItemContext>.+?)</strong>";
            // With no category the URL switches to a template without [CategoryID], so the Replace
            // below finds nothing to change. For category "7" and page 2, the other template gives
            // shopCategoriesID=7&page=2.
            if (categoryID == "" || categoryID == null)
            {
                serverUrl = "http://store.taobao.com/shop/shop_category_product_list.jhtml?page=[PageNum]&search_type=1";
            }
            serverUrl = serverUrl.Replace("[PageNum]", pageNum.ToString());
            serverUrl = serverUrl.Replace("[CategoryID]", categoryID);
            string responseHtml = NowHttpRequest.GetPageContextByGet(serverUrl);
            ArrayList productList = ParseContext.GetHandleGroupResult(responseHtml, regexContext);

            for (int i = 0; i < productList.Count; i++)
            {
                string itemContext = ((Capture)((GroupCollection)(productList[i]))["ItemContext"]).ToString();
                O_SellProductInfo _O_SellProductInfo = new O_SellProductInfo();
                _O_SellProductInfo.ProductUrl = ParseContext.GetHandleGroupResultValue(itemContext, "<a href=.(?<Url>.+?). target=..blank.>");
                // Unlike the other lists, the id and XID are derived from the link already stored
                // in ProductUrl, without running the pattern again.
                _O_SellProductInfo.ProductID = new TaobaoProduct().GetProductID(_O_SellProductInfo.ProductUrl);
                _O_SellProductInfo.XID = new TaobaoProduct().GetXID(_O_SellProductInfo.ProductUrl);
                // The title is the link text before the line break and the price tag; [^<>] keeps
                // markup out of it.
                _O_SellProductInfo.Title = DeleteOtherChar(HttpUtility.HtmlDecode(ParseContext.GetHandleGroupResultValue(itemContext, "target=..blank.>(?<Title>[^<>]+?)<br /><strong class=.H.>")));
                returnValue.Add(_O_SellProductInfo);
            }
            return returnValue;
        }

        /// <summary>
        /// 删除其他字符
        /// </summary>
        /// <returns></returns>
        private string DeleteOtherChar(string context)
        {
            // Line breaks, tabs and &nbsp; are removed, not replaced with spaces. Words that were
            // split only by them run together.
            context=context.Replace("\r", "");
            context = context.Replace("\n", "");
            context = context.Replace("\t", "");
            context = context.Replace("&nbsp;", "");
            // The lazy pattern removes each tag from "<" to the nearest ">", so "
            // <b>12&nbsp;34</b>\r\n" ends as "1234". A "<" with no later ">" is left in place.
            context = System.Text.RegularExpressions.Regex.Replace(context, "<.+?>", "");
            // Trim runs last, so only the ends are trimmed; spaces inside the text stay.
            context = context.Trim();
            return context;
        }

    }
}
