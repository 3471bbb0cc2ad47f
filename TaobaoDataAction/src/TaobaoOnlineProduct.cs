/*
 * Edits and creates item listings through the HttpRequest2 session held in NowHttpRequest.
 * EditProduct fetches an item's edit page and parses its main form into NameValue pairs kept in
 * PostDataAL. The Modify* helpers then rewrite those pairs according to
 * OnlineProductEditCondition, and GetPostData serialises them and posts them back; the response's
 * form-error text decides between the success and failure logs. GetProductInfo does the same fetch
 * but maps fields onto an O_SellProductInfo through DataFieldAttribute reflection, and the second
 * EditProduct overload posts such an object back. NewProduct sends either a form post or a SOAP
 * envelope followed by an image upload. PostDataAL and the retry counter are instance state shared
 * across these calls.
 */
using System;
using System.Collections;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

using System.Text.RegularExpressions;
using System.Resources;
using System.Web;
using System.Security.Cryptography;

using RenveRix.Common;

using TaobaoDataAction.Object;

namespace TaobaoDataAction
{
    /// <summary>
    /// 修改淘宝货品操作
    /// </summary>
    public class TaobaoOnlineProduct : BaseClass
    {
        /// <summary>
        /// 当前淘宝使用的HttpRequest2
        /// </summary>
        public HttpRequest2 NowHttpRequest;

        /// <summary>
        /// Form fields of the most recently fetched edit page, in page order, replaced on every
        /// fetch by EditProduct or GetProductInfo. The Modify* helpers and GetPostData change
        /// entries in place, and GetProductInfo removes each field it maps, so after that call the
        /// list holds only unmapped fields.
        /// </summary>
        private ArrayList PostDataAL;

        /// <summary>
        /// 在线编辑次数
        /// </summary>
        int m_ReEditCount = 0;

        /// <summary>
        /// 是否输出详细信息,调试用
        /// </summary>
        public bool IfOutputDetailInfo = false;
        /// <summary>
        /// 在线修改编辑条件
        /// </summary>
        public O_OnlineProductEditCondition OnlineProductEditCondition;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TaobaoOnlineProduct()
        {
            // InitData does nothing, so NowHttpRequest and OnlineProductEditCondition are still
            // null after construction. A caller must assign them before EditProduct or NewProduct,
            // or the first dereference throws NullReferenceException.
            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        void InitData()
        { 
            
        }

        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="_O_ProductInfo">商品数据</param>
        public void EditProduct(O_ProductInfo _O_ProductInfo)
        {
            string url;
            string pageContext;

            PageFormInfo _PageFormInfo;
            string httpContext;
            string errorMsg;

            // ProductID and XID are concatenated into the query unencoded; GetProductInfo and the
            // other EditProduct overload build the same URL.
            url = "http://upload.taobao.com/auction/publish/edit.htm?id=" + _O_ProductInfo.ProductID + "&x_id=" + _O_ProductInfo.XID + "&auto=false";

            // GET through the shared session; the raw HTML is used twice below, once for the form
            // and once for the script that SetBigCity's province lookup searches.
            pageContext = NowHttpRequest.GetPageContextByGet(url);
            if (IfOutputDetailInfo)
            {
                Util.WriteLog(url);
                Util.WriteLog("获取编辑的内容");
                Util.WriteLog(pageContext);
            }
            // Takes the first match of a lazy pattern that runs from a form named mainform to the
            // next "form>"; the dots let either quote style match. The page must contain such a
            // form for the [0] index to succeed.
            _PageFormInfo = new PageFormInfo(ParseContext.GetHandleResult(pageContext, "<form name=.mainform.+?form>")[0].ToString());
            // This is the list object PageFormInfo built, so every edit below changes those same
            // NameValue entries.
            PostDataAL = _PageFormInfo.PostDataAL;

            //抓取地区信息
            SetBigCity(PostDataAL, GetBigCity(pageContext, GetSmallCity(PostDataAL))); 

            // Before any edit, the province field has already been rewritten from the page script
            // using the current city. In price-only mode the product's SellPrice becomes the
            // condition's Price, and it stays there for later calls. For example, a SellPrice of
            // "88" makes ModifyPrice set both price fields to ComputeRPN("88").
            if (OnlineProductEditCondition.IfOnlyRequirePrice)
            {
                OnlineProductEditCondition.Price = _O_ProductInfo.SellPrice;
                ModifyPrice(PostDataAL);
            }
            else
            {
                // ModifyAddress runs last so an explicit city and province override the province
                // SetBigCity wrote. Title and remark each pass through the GetReplaceValue word
                // rules.
                ModifyTitle(PostDataAL);             
                ModifyRemark(PostDataAL);
                ModifyPost(PostDataAL);
                ModifyExpress(PostDataAL);
                ModifyEMS(PostDataAL);
                ModifyPrice(PostDataAL);
                ModifyAddress(PostDataAL);
            }

            // The Referer is set on the shared request object, so it stays for any later request
            // made through NowHttpRequest.
            NowHttpRequest.Referer = url;
            // GetPostData also writes the parameter list to the log on every call, whether or not
            // IfOutputDetailInfo is set.
            httpContext = NowHttpRequest.GetPageContextByPost(url, GetPostData(PostDataAL));
            if (IfOutputDetailInfo)
            {
                Util.WriteLog("编辑后的内容");
                Util.WriteLog(httpContext);
            }

            // A response containing this marker is treated as a server-side failure. A failure log
            // line is written for every attempt that hits it, before the retry decision.
            if (httpContext.IndexOf("类目即将删除") != -1)
            {
                WriteFailureLog(_O_ProductInfo.ProductID, _O_ProductInfo.XID, "更新失败,淘宝服务器出现异常!");
                // This allows at most three retries, for up to four posts per product. The counter
                // lives on the instance and is reset once the product's retries end, so each
                // product gets its own three.
                if (m_ReEditCount < 3)
                {
                    Util.WriteLog("更新失败,停止30秒之后重新进行更新");
                    // Joining the current thread with a timeout blocks it for the full 30000 ms
                    // (30 s), since a thread cannot finish while waiting on itself.
                    Thread.CurrentThread.Join(30000);
                    m_ReEditCount++;
                    // The retry calls EditProduct again from the start, so the edit page is
                    // fetched afresh and every modification is reapplied to the new form values
                    // rather than to the already edited list.
                    this.EditProduct(_O_ProductInfo);
                    m_ReEditCount = 0;
                }
                else
                {
                    m_ReEditCount = 0;
                }
                return;
            }

            // Captures everything from the formError div up to the next </table>. The text is then
            // stripped of tags and control whitespace, and an empty result counts as success.
            errorMsg = ParseContext.GetHandleGroupResultValue(httpContext, "<div class=.formError.>(?<formError>.+?)</table>");
          
            // Each tag is removed lazily, one at a time: "<b>Title</b> too long" becomes "Title
            // too long".
            errorMsg =Regex.Replace(errorMsg, "<.+?>", "");
            errorMsg = DeleteOtherContext(errorMsg);
            // The cleaned error text is logged even when it is empty.
            Util.WriteLog(errorMsg);
            if (errorMsg == "")
            {
                WriteSuccessLog(_O_ProductInfo.ProductID, _O_ProductInfo.XID);
                return;
            }
            WriteFailureLog(_O_ProductInfo.ProductID, _O_ProductInfo.XID, errorMsg);
        }

        /// <summary>
        /// 编辑商品价格
        /// </summary>
        /// <param name="_O_SellProductInfo">商品信息</param>
        /// <param name="errorInfo">更新时返回信息,错误信息</param>
        public void EditProduct(O_SellProductInfo _O_SellProductInfo, out string errorInfo)
        {
            // Unlike the first overload, this one posts the object's fields directly without
            // fetching the edit page first, and it does not set Referer, so the request carries
            // whatever Referer NowHttpRequest already holds.
            string url;           
            string httpContext;

            url = "http://upload.taobao.com/auction/publish/edit.htm?id=" + _O_SellProductInfo.ProductID + "&x_id=" + _O_SellProductInfo.XID + "&auto=false";            

            // The body is built from every property of the object that carries a
            // DataFieldAttribute, with a fixed set of trailing fields appended.
            httpContext = NowHttpRequest.GetPageContextByPost(url, GetPostData(_O_SellProductInfo));
            if (IfOutputDetailInfo)
            {
               Util.WriteLog("编辑后的内容");
                Util.WriteLog(httpContext);
            }

            errorInfo = ParseContext.GetHandleGroupResultValue(httpContext, "<div class=.formError.>(?<formError>.+?)</table>");

            errorInfo = Regex.Replace(errorInfo, "<.+?>", "");           
            errorInfo = DeleteOtherContext(errorInfo);
            Util.WriteLog(errorInfo);
            // The same cleanup as the first overload applies, and the cleaned text also goes back
            // to the caller through errorInfo.
            if (errorInfo == "")
            {
                WriteSuccessLog(_O_SellProductInfo.ProductID, _O_SellProductInfo.XID);
            }
            else
            {
                WriteFailureLog(_O_SellProductInfo.ProductID, _O_SellProductInfo.XID, errorInfo);
            
            }
        }

        /// <summary>
        /// 写入成功日志
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="xid"></param>
        public static void WriteSuccessLog(string productID, string xid)
        {
            // Each log entry is the item's detail-page URL with the two placeholders filled in.
            // Entries go to one file per day, named with a yyyyMMdd stamp, in the SystemLog folder
            // under the application's startup path.
            string url = "http://auction1.taobao.com/auction/item_detail-[Xid]-[ProductID].jhtml";
            string logPath = Application.StartupPath + "\\SystemLog\\更改成功" + DateTime.Now.ToString("yyyyMMdd") + ".txt";

            url = url.Replace("[ProductID]", productID);
            url = url.Replace("[Xid]", xid);
            
            SystemLog _SystemLog = new SystemLog(logPath);
            _SystemLog.WriteLog(url);
        }
        
        /// <summary>
        /// 写入失败日志
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="xid"></param>
        /// <param name="error"></param>
        public static void WriteFailureLog(string productID, string xid, string error)
        {
            string url = "http://auction1.taobao.com/auction/item_detail-[Xid]-[ProductID].jhtml";
            string logPath = Application.StartupPath + "\\SystemLog\\更改失败" + DateTime.Now.ToString("yyyyMMdd") + ".txt";

            url = url.Replace("[ProductID]", productID);
            url = url.Replace("[Xid]", xid);

            SystemLog _SystemLog = new SystemLog(logPath);
            // The failure entry is the item URL, then a CRLF, then the error text on the next
            // line.
            _SystemLog.WriteLog(url + "\r\n" + error);
        }

        /// <summary>
        /// 屏蔽其余字符
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string DeleteOtherContext(string context)
        {
            // CR, LF and tab are removed everywhere, not just at the ends, and Trim then strips
            // the remaining outer spaces. "\r\n\t Bad price \r\n" becomes "Bad price", but
            // "a\r\nb" becomes "ab" with no separator.
            context = context.Replace("\r", "");
            context = context.Replace("\n", "");
            context = context.Replace("\t", "");          

            context = context.Trim();
            return context;
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="_O_ProductInfo">商品数据</param>
        /// <returns></returns>
        public O_SellProductInfo GetProductInfo(O_ProductInfo _O_ProductInfo)
        {
            O_SellProductInfo _O_SellProductInfo  = new O_SellProductInfo();
            string url;
            string pageContext;
            PageFormInfo _PageFormInfo;
            url = "http://upload.taobao.com/auction/publish/edit.htm?id=" + _O_ProductInfo.ProductID + "&x_id=" + _O_ProductInfo.XID + "&auto=false";
          
            // This GET and the form parsing below match EditProduct, so PostDataAL is replaced
            // here as well.
            pageContext = NowHttpRequest.GetPageContextByGet(url);

            _PageFormInfo = new PageFormInfo(ParseContext.GetHandleResult(pageContext, "<form name=.mainform.+?form>")[0].ToString());
            PostDataAL = _PageFormInfo.PostDataAL;

            //抓取地区信息
            SetBigCity(PostDataAL, GetBigCity(pageContext, GetSmallCity(PostDataAL)));
            NameValue _NameValue;
            DataFieldAttribute _DataFieldAttribute;
            // Walking backwards keeps RemoveAt(i) from shifting entries not yet visited. For each
            // field the first writable property whose DataFieldAttribute name matches takes the
            // value. If a name occurs twice, the later field is set first and the earlier one then
            // overwrites it, so the first occurrence in page order ends up in the object.
            for (int i = PostDataAL.Count - 1; i >= 0; i--)
            {
                _NameValue = (NameValue)PostDataAL[i];
                foreach (PropertyInfo _PropertyInfo in _O_SellProductInfo.GetType().GetProperties())
                {
                    if (_PropertyInfo.CanWrite)
                    {
                        // Only attributes of exactly the DataFieldAttribute type are found,
                        // because GetCustomAttribute compares types by equality.
                        _DataFieldAttribute = (DataFieldAttribute)this.GetCustomAttribute(_PropertyInfo, typeof(DataFieldAttribute));
                        if (_DataFieldAttribute != null)
                        {
                            if (_DataFieldAttribute.FieldName == _NameValue.Name)
                            {
                                // The description field keeps its raw HTML. Every other field is
                                // HTML-decoded, so entities such as &amp; become plain characters
                                // in the object.
                                if (_DataFieldAttribute.FieldName == "_fma.publi._0.d")
                                {
                                    _PropertyInfo.SetValue(_O_SellProductInfo, _NameValue.Value, null);
                                }
                                else
                                {
                                    _PropertyInfo.SetValue(_O_SellProductInfo, HttpUtility.HtmlDecode(_NameValue.Value), null);
                                }
                                PostDataAL.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }
            // The IDs are set after the loop, so they replace any value the form mapped into these
            // properties.
            _O_SellProductInfo.ProductID = _O_ProductInfo.ProductID;
            _O_SellProductInfo.XID = _O_ProductInfo.XID;
            return _O_SellProductInfo;
        }

        /// <summary>
        /// 新增商品
        /// </summary>
        /// <param name="_O_SellProductInfo"></param>
        /// <returns></returns>
        public bool NewProduct(O_SellProductInfo _O_SellProductInfo, out string errorInfo)
        {          
            // The publish ID is fetched from a fresh publish page and assigned before the property
            // walk, so the walk reads the new value.
            _O_SellProductInfo.ProductPublishID = this.GetProductPublishID();
            DataFieldAttribute _DataFieldAttribute;
            // Each readable property with a DataFieldAttribute adds a field to NowHttpRequest's
            // pending post data, which builds up until GetPageContextByPost sends it. The field
            // named event_submit_do_edit is skipped. A null property value makes ToString throw
            // NullReferenceException.
            foreach (PropertyInfo _PropertyInfo in _O_SellProductInfo.GetType().GetProperties())
            {
                if (_PropertyInfo.CanRead)
                {
                    _DataFieldAttribute = (DataFieldAttribute)this.GetCustomAttribute(_PropertyInfo, typeof(DataFieldAttribute));
                    if (_DataFieldAttribute != null && _DataFieldAttribute.FieldName != "event_submit_do_edit")
                    {
                        if (_DataFieldAttribute.FieldName == "_date")
                        {
                            //立刻上架则非空
                            if (_O_SellProductInfo.UpShelfType == "1")
                            {
                                // For UpShelfType "1" a combined start time is also added under
                                // "_fma.publi._0.s" as date, space, hour, colon, minute: date D,
                                // hour "9" and minute "30" give "D 9:30".
                                NowHttpRequest.AddPostData("_fma.publi._0.s", _O_SellProductInfo.UpShelfDate + " "+_O_SellProductInfo.UpShelfHour+":" +_O_SellProductInfo.UpShelfMinute);
                                NowHttpRequest.AddPostData(_DataFieldAttribute.FieldName, _PropertyInfo.GetValue(_O_SellProductInfo, null).ToString());
                            }
                        }
                        else if(_DataFieldAttribute.FieldName == "_hour")
                        {
                            if (_O_SellProductInfo.UpShelfType == "1")
                            {
                                NowHttpRequest.AddPostData(_DataFieldAttribute.FieldName, _PropertyInfo.GetValue(_O_SellProductInfo, null).ToString());
                            }
                        }
                        else if(_DataFieldAttribute.FieldName == "_minute")
                        {
                            if (_O_SellProductInfo.UpShelfType == "1")
                            {
                                NowHttpRequest.AddPostData(_DataFieldAttribute.FieldName, _PropertyInfo.GetValue(_O_SellProductInfo, null).ToString());
                            } 
                        }
                        else if (_DataFieldAttribute.FieldName == "_fma.publi._0.im")
                        {
                            // The image field is sent as a file upload, and only when its path is
                            // non-empty; an empty path sends nothing for it.
                            if (_PropertyInfo.GetValue(_O_SellProductInfo, null).ToString() != "")
                            {
                                NowHttpRequest.AddPostFile(_DataFieldAttribute.FieldName, _PropertyInfo.GetValue(_O_SellProductInfo, null).ToString());
                            }
                        }
                        else
                        {
                            NowHttpRequest.AddPostData(_DataFieldAttribute.FieldName, _PropertyInfo.GetValue(_O_SellProductInfo, null).ToString());
                        }
                    }
                }
            }
            // These fixed fields are appended after all property fields on every call, whatever
            // the object holds.
            NowHttpRequest.AddPostData("_fma.publi._0.pa", "1");


            NowHttpRequest.AddPostData("_fma.publi._0.au", "false");
            NowHttpRequest.AddPostData("_fma.publi._0.f", "");
            NowHttpRequest.AddPostData("_fma.publi._0.e", "false");
            NowHttpRequest.AddPostData("_fma.publi._0.fr", "");

            NowHttpRequest.AddPostData("_fma.publi._0.is", "false");
            NowHttpRequest.AddPostData("_fma.publi._0.iso", "false");
            NowHttpRequest.AddPostData("catName", "");
            NowHttpRequest.AddPostData("_fma.publi._0.aut", "");
            NowHttpRequest.AddPostData("_fma.publi._0.s", "");
            NowHttpRequest.AddPostData("_fma.publi._0.ap", "0");
            NowHttpRequest.AddPostData("state", "0");
            NowHttpRequest.AddPostData("mstate", "0");
            NowHttpRequest.AddPostData("oldStory", "");

            // The post goes to the publish page and sends everything queued on NowHttpRequest.
            string httpContext = NowHttpRequest.GetPageContextByPost("http://upload.taobao.com/auction/publish/publish.htm");
            errorInfo = ParseContext.GetHandleGroupResultValue(httpContext, "<div class=.formError.>(?<formError>.+?)</table>");

            // Only tags are stripped here; line breaks and outer spaces are not removed as they
            // are in EditProduct. The method returns true whenever it completes, so a caller must
            // read errorInfo to learn the outcome.
            errorInfo = Regex.Replace(errorInfo, "<.+?>", "");        
          

            return true;
        }

        /// <summary>
        /// 获取商品发布编号
        /// </summary>
        /// <returns></returns>
        string GetProductPublishID()
        {
            string pageURL = "http://upload.taobao.com/auction/publish/publish.htm?auction_type=b&auth_alert=true";
            string httpContext = NowHttpRequest.GetPageContextByGet(pageURL);
            // Scrapes the value attribute of the hidden input whose name matches the pattern (the
            // dots match any character). The value runs up to the first space, '<' or '>'.
            return ParseContext.GetHandleGroupResultValue(httpContext, "name=..fma.publi..0.i. value=.(?<ProductPublishID>[^<> ]+). />");
        }

        /// <summary>
        ///  新增商品
        /// </summary>
        /// <param name="_O_SellProductInfo">商品信息</param>
        /// <param name="loginID">登陆名</param>
        /// <param name="errorInfo">更新时返回信息,错误信息</param>
        /// <returns></returns>
        public bool NewProduct(O_SellProductInfo _O_SellProductInfo, string loginID, out string errorInfo)
        {     
            // The SOAP envelope is assembled by string concatenation. Only description, story and
            // title are HTML-encoded before insertion; every other value goes in exactly as the
            // object holds it.
            System.Text.StringBuilder Send = new System.Text.StringBuilder();
          
         
            // Ticks is read twice and each reading is rendered in hex, then the two are joined.
            // The same string is sent as pictURL and later used as the uploaded image's file name
            // with ".tbi" appended, so both requests name the same file.
            string imageBack = DateTime.Now.Ticks.ToString("x")+DateTime.Now.Ticks.ToString("x");
            
            Send.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\">");
            Send.Append("<soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">");
            Send.Append("<snp:uploadGoods4 xmlns:snp=\"tbassistant4\">");
                Send.Append("<userInfo>");
                    Send.Append("<locale></locale>");
                    Send.Append("<name>"+loginID+"</name>");
                    Send.Append("<version>2.0B1</version>");           
                Send.Append("</userInfo>");

                Send.Append("<goods>");
                    Send.Append("<approveStatus>"+_O_SellProductInfo.UpShelfType.ToString()+"</approveStatus>");
                    Send.Append("<auctionType>"+_O_SellProductInfo.TradeType+"</auctionType>");//出售类型
                    // Only AutoUpShelf "A" gives true; any other value, including null, gives
                    // false.
                    Send.Append("<autoRepost>" + (_O_SellProductInfo.AutoUpShelf=="A"?"true":"false")+ "</autoRepost>");//是否循环上架
                    Send.Append("<bulkPrice>0</bulkPrice>");//一口价,不用管
                    Send.Append("<bulkSaleQuantity>0</bulkSaleQuantity>"); //一口价个数,不用管
                    Send.Append("<category>"+_O_SellProductInfo.WebsiteCategory+"</category>");//二级目录
                    Send.Append("<city>" + _O_SellProductInfo.City + "</city>");
                    Send.Append("<description>" + System.Web.HttpUtility.HtmlEncode(_O_SellProductInfo.Remark) + "</description>");//描述
                    Send.Append("<duration>"+_O_SellProductInfo.ValidPeriod+"</duration>");//有效期                 
                    Send.Append("<emsPostFee>" + _O_SellProductInfo.EMSFreight + "</emsPostFee>");
                    Send.Append("<fastPostFee>"+_O_SellProductInfo.ExpressFreight+"</fastPostFee>");
                    Send.Append("<haveGuarantee>" +(_O_SellProductInfo.Warranty=="1"?"true":"false")+ "</haveGuarantee>");//是否保修                  
                    Send.Append("<haveInvoice>" + (_O_SellProductInfo.Invoice=="1"?"true":"false")+ "</haveInvoice>");//是否有发票                    
                    Send.Append("<id></id>");//不用写
                    Send.Append("<increment>" + _O_SellProductInfo.Increment + "</increment>");//加价幅度                   
                    Send.Append("<lastModified></lastModified>");
                    // Only the exact string "true" maps to option 1; anything else maps to 0.
                    Send.Append("<options>" + (_O_SellProductInfo.DiscountType=="true"?"1":"0") + "</options>");
                    Send.Append("<ordinaryPostFee>" + _O_SellProductInfo.PostFreight + "</ordinaryPostFee>");              
                    Send.Append("<paymentOption>0</paymentOption>");
                    Send.Append("<pictURL>" + imageBack + "</pictURL>");//图片       
                    Send.Append("<postageId>0</postageId>");                   
                    Send.Append("<price>" + _O_SellProductInfo.Price + "</price>");//单价
                    //商品属性
                    string[] nowAttributeArr = _O_SellProductInfo.ProductAttribute.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (_O_SellProductInfo.ProductAttribute != "")
                    {
                        // Empty pieces, such as one after a trailing ';', are dropped by the split,
                        // so the declared array length is the number of elements written.
                        Send.Append("<properties xmlns:q1=\"http://dataobject.tbassistant4.webservice.biz.taobao.com\" soapenc:arrayType=\"q1:GoodsProperty[" + nowAttributeArr.Length + "]\">");
                    }
                    else
                    {
                        // An empty string splits to zero pieces, so an empty properties element
                        // declaring a length of 0 is sent.
                        Send.Append("<properties xmlns:q1=\"http://dataobject.tbassistant4.webservice.biz.taobao.com\" soapenc:arrayType=\"q1:GoodsProperty[0]\">");
                    }
                    string[] nowAttribute;
                    for (int i = 0; i < nowAttributeArr.Length; i++)
                    {
                        if (nowAttributeArr[i] != "")
                        {
                            nowAttribute = nowAttributeArr[i].Split(':');
                            Send.Append("<snp:GoodsProperty>");
                                Send.Append("<propertyId>" + nowAttribute[0] + "</propertyId>");
                                Send.Append("<valueid>" + nowAttribute[1] + "</valueid>");
                              
                            Send.Append("</snp:GoodsProperty>");
                        }
                    }
                    Send.Append("</properties>");                   
                    Send.Append("<prov>" + _O_SellProductInfo.Province + "</prov>");
                    Send.Append("<quantity>" + _O_SellProductInfo.Quantity + "</quantity>");//一口价个数             
                    Send.Append("<secureTradeAgree>true</secureTradeAgree>");//是否同意使用技术交易服务                  
                    Send.Append("<shippingOption>" + _O_SellProductInfo.FreightPay + "</shippingOption>");//邮费承担方式
                    Send.Append("<shopCategoryId>" + _O_SellProductInfo.StoreCategory + "</shopCategoryId>");
                    Send.Append("<shopWindow>" + (_O_SellProductInfo.Recommend=="1"?"true":"false") + "</shopWindow>"); //是否推荐              
                    // As in the other NewProduct overload, only an UpShelfType of "1" sends the set time.
                    if (_O_SellProductInfo.UpShelfType != "1")
                    {
                        Send.Append("<startDate>1980-01-01 00:00:00</startDate>"); 
                    }
                    else
                    {
                        // The seconds are fixed at ":01" and hour and minute are not zero-padded:
                        // date D, hour "9" and minute "5" give "D 9:5:01".
                        string time = _O_SellProductInfo.UpShelfDate + " " + _O_SellProductInfo.UpShelfHour +":"+ _O_SellProductInfo.UpShelfMinute+":01";
                        Send.Append("<startDate>" +time + "</startDate>");//设定时间上架
                    }
                    Send.Append("<story>" + System.Web.HttpUtility.HtmlEncode(_O_SellProductInfo.Story) + "</story>");//物品清单               
                    Send.Append("<stuffStatus>" +_O_SellProductInfo.ProductType+ "</stuffStatus>"); //新旧             
                    Send.Append("<title>" + System.Web.HttpUtility.HtmlEncode(_O_SellProductInfo.Title) + "</title>");//标题
                    Send.Append("</goods>");
                    Send.Append("<bForceReplace>false</bForceReplace>");

            Send.Append("</snp:uploadGoods4>");
            Send.Append("</soap:Body>");
            Send.Append("</soap:Envelope>");
            // errorInfo first holds the raw SOAP response and is replaced below depending on the
            // outcome.
            errorInfo = NowHttpRequest.GetPageContextByXmlPost("http://upload.taobao.com/services/tbassistant4", Send.ToString());
            // Success is detected by the substring "成功" anywhere in the response. On success the
            // goodsId is read from it and the image is uploaded, and errorInfo then holds the
            // upload response. On failure errorInfo holds the retMsg text.
            if (errorInfo.IndexOf("成功") != -1)
            {
                string ProductID = this.GetProductID(errorInfo);
                errorInfo = NowHttpRequest.GetPageContextByImagePost("http://upload.taobao.com/auction/AssistantUploadImageGateWay.do", _O_SellProductInfo.ImageFileName, imageBack + ".tbi", ProductID);
            }
            else
            {
                errorInfo = ParseContext.GetHandleGroupResultValue(errorInfo, "<retMsg.+?>(?<ErrorMsg>.+?)</retMsg>");
            }

            return true;
        }

        /// <summary>
        /// 获取商品编号
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        string GetProductID(string context)
        {
            // Reads the content of the first goodsId element; the element's attributes are skipped
            // by the lazy ".+?" before ">".
            return ParseContext.GetHandleGroupResultValue(context, "<goodsId.+?>(?<goodsId>.+?)</goodsId>");
        }


        /// <summary>
        /// 获取自定义属性信息
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <param name="customAttributeType"></param>
        /// <returns></returns>
        object GetCustomAttribute(PropertyInfo propertyInfo, Type customAttributeType)
        {
            // Inherited attributes are not searched (false), and the exact type comparison means a
            // subclass of the requested attribute type does not match. The first match is
            // returned, and null if there is none.
            object[] customAttributes=propertyInfo.GetCustomAttributes(false);
            foreach (object _Object in customAttributes)
            {
                if (_Object.GetType().Equals(customAttributeType))
                {
                    return _Object;
                }
            }

            return null;

        }

        /// <summary>
        /// The body starts with "0=0" so that every field can be appended with a leading '&amp;'.
        /// Fields named rootCatId and unnamed fields are skipped. Names go in unencoded, and
        /// non-empty values go through HtmlPage.GetFormatCodeText with 54936. For [("a","1"),
        /// ("rootCatId","5"), ("b","")] the body is "0=0&amp;a=" plus the encoded "1", then
        /// "&amp;b=".
        /// </summary>
        string GetPostData(ArrayList postDataAL)
        {
            string context="0=0";
            string logText = "";
            NameValue _NameValue;
            for (int i = 0; i < postDataAL.Count; i++)
            {
                _NameValue = (NameValue)postDataAL[i];
                if (_NameValue.Name == "rootCatId" || _NameValue.Name == "")
                {
                    continue;
                }
                // This value is what the form parser once read for an empty value followed by
                // size=, so it is cleared before posting.
                if (_NameValue.Value == "\" size=")
                {
                    // The change is made on the list entry itself, so it stays in PostDataAL after
                    // this call.
                    _NameValue.Value = "";
                }
                context = context + "&" + _NameValue.Name + "=";
                logText = logText + "&" + _NameValue.Name + "=";
                if (_NameValue.Value != null && _NameValue.Value.Length >0)
                {
                    if (_NameValue.Name == "_fma.publi._0.cat")
                    {
                        // A non-empty value for this name is emptied in place, so the name is
                        // still posted but with an empty value.
                        _NameValue.Value = "";
                    }
                    context += HtmlPage.GetFormatCodeText(_NameValue.Value, 54936);
                    logText += _NameValue.Value;
                }
                logText += "\r\n";
            }

            // The unencoded values, one field per line, are always written to the log.
            Util.WriteLog("参数列表:");
            Util.WriteLog(logText);
            return context;
        }

        /// <summary>
        /// Every property with a DataFieldAttribute is included, readable or not. Values made only
        /// of letters, digits and dots are sent as they are, others are encoded with
        /// GetFormatCodeText and 54936, and null gives "name=". For example, Price "12.5" goes in
        /// raw while a title containing a space is encoded.
        /// </summary>
        string GetPostData(O_SellProductInfo _O_SellProductInfo)
        {
            string context = "0=0";
            DataFieldAttribute _DataFieldAttribute;
            object getValue;
            foreach (PropertyInfo _PropertyInfo in _O_SellProductInfo.GetType().GetProperties())
            {
                _DataFieldAttribute = (DataFieldAttribute)this.GetCustomAttribute(_PropertyInfo, typeof(DataFieldAttribute));
                if (_DataFieldAttribute != null)
                {
                    getValue = _PropertyInfo.GetValue(_O_SellProductInfo, null);
                    if (getValue != null)
                    {
                        if (Regex.IsMatch(getValue.ToString(), @"[^a-zA-Z0-9\.]"))
                        {
                            context = context + "&" + _DataFieldAttribute.FieldName + "=" + HtmlPage.GetFormatCodeText(getValue.ToString(), 54936);
                        }
                        else
                        {
                            context = context + "&" + _DataFieldAttribute.FieldName + "=" + getValue.ToString();
                        }
                    }
                    else
                    {
                        context = context + "&" + _DataFieldAttribute.FieldName + "=";
                    }
                }
            }
            // These trailing fields always follow the property fields. Here "_fma.publi._0.e" is
            // "true", whereas the form-post NewProduct sends "false".
            context = context + "&_fma.publi._0.pa=1&_fma.publi._0.au=false&_fma.publi._0.f=false&_fma.publi._0.e=true";

            return context;
        }
       
        /// <summary>
        /// 修改标题
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyTitle(ArrayList postDataAL)
        {         
            NameValue _NameValue;
            // Only the first title field is changed. The template in Title replaces the title,
            // with the current title substituted for "[title]": template "New [title] sale" and
            // title "Bag" give "New Bag sale". A template without the placeholder replaces the
            // title entirely. '$' is doubled because Regex.Replace reads '$' in a replacement as a
            // substitution.
            for (int i = 0; i < postDataAL.Count; i++)
            {
                _NameValue = (NameValue)postDataAL[i];
                if (_NameValue.Name == "_fma.publi._0.t")
                {
                    // The "[title]" placeholder is matched without case; the text around it stays as typed.
                    _NameValue.Value = Regex.Replace(this.OnlineProductEditCondition.Title, Regex.Escape("[title]"), _NameValue.Value.Replace("$", "$$"), RegexOptions.IgnoreCase);
                    // NameValue is changed in place, so the list entry already holds the replaced
                    // text whether or not the return value is used.
                    _NameValue = GetReplaceValue(_NameValue);
                    break;
                }
            }         
        }

        /// <summary>
        /// 获取替换值
        /// </summary>
        /// <param name="_NameValue"></param>
        /// <returns></returns>
        NameValue GetReplaceValue(NameValue _NameValue)
        {
            // Rules are applied in list order, each to the output of the one before. Rules with
            // null or empty OldWord are skipped. IsRegex "1" treats OldWord as a pattern, where an
            // invalid pattern throws ArgumentException; otherwise the match is literal and
            // case-sensitive. The rules [("a","b"), ("b","c")] turn "ab" into "bb" and then "cc".
            ArrayList _ArrayList = this.OnlineProductEditCondition.NowReplaceContext.GetReplaceContextList();
            O_ReplaceContext _O_ReplaceContext;
            for (int i = 0; i < _ArrayList.Count; i++)
            {
                _O_ReplaceContext = (O_ReplaceContext)_ArrayList[i];
                if (_O_ReplaceContext.OldWord != null && _O_ReplaceContext.OldWord != "")
                {
                    if (_O_ReplaceContext.IsRegex == "1")
                    {
                        _NameValue.Value = Regex.Replace(_NameValue.Value,_O_ReplaceContext.OldWord ,_O_ReplaceContext.NewWord);
                    }
                    else
                    {
                        _NameValue.Value=_NameValue.Value.Replace(_O_ReplaceContext.OldWord,_O_ReplaceContext.NewWord);
                    }
                }
            }
            return _NameValue;
        }

        /// <summary>
        /// 修改价格
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyPrice(ArrayList postDataAL)
        {
            // A Price of exactly "[price]", in any case, leaves prices untouched. Otherwise the
            // current value replaces the placeholder and SimpleRPN.ComputeRPN evaluates the text:
            // "[price]*0.9" on "100" evaluates "100*0.9". Every field named .b or .m is changed,
            // not just the first, and a null Price throws at ToLower.
            if (this.OnlineProductEditCondition.Price.ToLower() != "[price]")
            {
                NameValue _NameValue;
                for (int i = 0; i < postDataAL.Count; i++)
                {
                    _NameValue = (NameValue)postDataAL[i];
                    if (_NameValue.Name == "_fma.publi._0.b" || _NameValue.Name == "_fma.publi._0.m")
                    {
                        _NameValue.Value = SimpleRPN.ComputeRPN(this.OnlineProductEditCondition.Price.ToLower().Replace("[price]", _NameValue.Value));
                    }
                }
            }
        }

        /// <summary>
        /// 修改描述
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyRemark(ArrayList postDataAL)
        {
            NameValue _NameValue;
            for (int i = 0; i < postDataAL.Count; i++)
            {
                _NameValue = (NameValue)postDataAL[i];
                if (_NameValue.Name == "_fma.publi._0.d")
                {
                    // "[Remark]" is replaced literally and with its case as written, unlike the
                    // case-insensitive title placeholder. A template without it replaces the
                    // description entirely.
                    _NameValue.Value = this.OnlineProductEditCondition.Remark.Replace("[Remark]", _NameValue.Value);
                    _NameValue = this.GetReplaceValue(_NameValue);

                    // CRLF pairs are removed only after the replacement rules, so the rules still
                    // see them; a lone "\n" or "\r" stays.
                    _NameValue.Value = _NameValue.Value.Replace("\r\n", "");
                    break;
                }
            }
        }

        /// <summary>
        /// 修改物流
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyPost(ArrayList postDataAL)
        {
            // "-1" means leave the fee alone. Only a fee of digits and dots is posted; "5yuan"
            // leaves the fee alone too.
            if (OnlineProductEditCondition .Post.Trim() != "-1" && Regex.IsMatch(OnlineProductEditCondition.Post.Trim(),@"^[\d\.]+$"))
            {
                NameValue _NameValue;
                for (int i = 0; i < postDataAL.Count; i++)
                {
                    _NameValue = (NameValue)postDataAL[i];
                    if (_NameValue.Name == "_fma.publi._0.se")
                    {
                        // Post is trimmed without a null check, so a null Post throws
                        // NullReferenceException at the condition. Only the first ".se" field is
                        // set.
                        _NameValue.Value = OnlineProductEditCondition.Post.Trim();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 修改快递费用
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyExpress(ArrayList postDataAL)
        {
            // Express follows the same rules as Post, but a null value is skipped. Only the first
            // ".sec" field is set.
            if (OnlineProductEditCondition.Express != null && OnlineProductEditCondition.Express.Trim() != "-1" && Regex.IsMatch(OnlineProductEditCondition.Express.Trim(), @"^[\d\.]+$"))
            {
                NameValue _NameValue;
                for (int i = 0; i < postDataAL.Count; i++)
                {
                    _NameValue = (NameValue)postDataAL[i];
                    if (_NameValue.Name == "_fma.publi._0.sec")
                    {
                        _NameValue.Value = OnlineProductEditCondition.Express.Trim();
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// 修改EMS费用
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyEMS(ArrayList postDataAL)
        {
            // EMS follows the same rules, with null skipped. Only the first ".secu" field is set.
            if (OnlineProductEditCondition.EMS != null && OnlineProductEditCondition.EMS.Trim() != "-1" && Regex.IsMatch(OnlineProductEditCondition.EMS.Trim(), @"^[\d\.]+$"))
            {
                NameValue _NameValue;
                for (int i = 0; i < postDataAL.Count; i++)
                {
                    _NameValue = (NameValue)postDataAL[i];
                    if (_NameValue.Name == "_fma.publi._0.secu")
                    {
                        _NameValue.Value = OnlineProductEditCondition.EMS.Trim();
                        break;
                    }
                }
            }
        }
  
        /// <summary>
        /// 修改地址
        /// </summary>
        /// <param name="postDataAL"></param>
        void ModifyAddress(ArrayList postDataAL)
        {
            // City and Province must both be non-empty, or neither field changes. Every matching
            // field is set, and because this runs last in EditProduct it overrides the province
            // that SetBigCity wrote.
            if (OnlineProductEditCondition.City != null && OnlineProductEditCondition.City !="" && OnlineProductEditCondition.Province != null && OnlineProductEditCondition.Province !="")
            {
                NameValue _NameValue;
                for (int i = 0; i < postDataAL.Count; i++)
                {
                    _NameValue = (NameValue)postDataAL[i];
                    if (_NameValue.Name == "_fma.publi._0.c")
                    {
                        _NameValue.Value = OnlineProductEditCondition.City;
                    }
                    else if (_NameValue.Name == "_fma.publi._0.pr")
                    {
                        _NameValue.Value = OnlineProductEditCondition.Province;
                    }
                }
            }
        }

        /// <summary>
        ///  获取小地址
        /// </summary>
        /// <param name="postDataAL"></param>
        /// <returns></returns>
        string GetSmallCity(ArrayList postDataAL)
        {
            // Returns the first city field's value, or "" when the form has none.
            NameValue _NameValue;
            for (int i = 0; i < postDataAL.Count; i++)
            {
                _NameValue = (NameValue)postDataAL[i];
                if (_NameValue.Name == "_fma.publi._0.c")
                {
                    return _NameValue.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// 设置大地址
        /// </summary>
        /// <param name="postDataAL"></param>
        /// <param name="value"></param>
        void SetBigCity(ArrayList postDataAL, string value)
        {
            // Only the first province field is set; when the form has none, nothing changes.
            NameValue _NameValue;
            for (int i = 0; i < postDataAL.Count; i++)
            {
                _NameValue = (NameValue)postDataAL[i];
                if (_NameValue.Name == "_fma.publi._0.pr")
                {
                   _NameValue.Value = value;
                   break;
                }
            }
        }

        /// <summary>
        /// 获取大地址
        /// </summary>
        /// <param name="pageContext"></param>
        /// <param name="smallCity"></param>
        /// <returns></returns>
        string GetBigCity(string pageContext,string smallCity)
        { 
            // Looks in the page script for a case label whose cityOptions array, within the limits
            // of the pattern, reaches the given city. The script 'case "P1" : var cityOptions =
            // new Array("C1","C2")' with the city C2 yields "P1". The text between the array and
            // the city may not contain the letter 'a'. The city is inserted unescaped, so regex
            // characters in it act as pattern syntax.
            return ParseContext.GetKeyWord(pageContext, @"case .(?<BigCity>.{0,20})\"" :.{0,20}var cityOptions = new Array[^a]+?" + smallCity, "BigCity");
        }        
    }
}
