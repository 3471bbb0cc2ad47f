/*
 * Fetches the property data of one category from a remote SOAP service and stores it in seven
 * database tables. Each public Get method logs in when needed and posts one hand-built SOAP
 * envelope carrying CategoryID and the user name. It keeps the raw XML response in its own field
 * and starts a thread that parses that field into a DataTable and writes it with BatchExec.
 * GetPropertyInfo calls the seven Get methods in turn, so the requests run one after another while
 * the save threads can overlap. Each save thread sets its own finished flag, and callers poll
 * IfFinished, which throws a stored save error or reports whether all seven flags are set.
 */
using System;
using System.Collections;
using System.Threading;
using System.Text.RegularExpressions;

using RenveRix.Common;
using RenveRix.DB;
using RenveRix.DB.Entity;
using EShopAssistantCommon.Object;
using TaobaoDataAction;
using System.Data;

namespace EShopAssistantCommon
{
    /// <summary>
    /// 淘宝类目属性
    /// </summary>
    public class TaobaoOnlineCategoryProperty
    {
        /// <summary>
        /// Session shared by every request in this class; Login replaces it only when it is null or
        /// no longer logged in, and NowUserLogin can supply one from outside.
        /// </summary>
        UserLogin m_UserLogin;
        /// <summary>
        /// Credentials used when Login has to build a new session; the user name is also placed in
        /// the userInfo element of every SOAP envelope this class sends.
        /// </summary>
        string m_UserName;
        string m_Password;

        /// <summary>
        /// 类目ID
        /// </summary>
        public string CategoryID;

        /// <summary>
        /// 数据库操作对象
        /// </summary>
        public IDBOperator DataOperator;

        /// <summary>
        /// 类目属性文本
        /// </summary>
        string m_CategoryPropertyText;
        /// <summary>
        /// Each response field has a flag like this one: the Get method fills the response field
        /// before it starts the thread, and the save thread sets the flag as its very last step.
        /// </summary>
        bool m_CategoryPropertyTextFinished = false;

        /// <summary>
        /// 属性内容
        /// </summary>
        string m_PropertyContent;
        bool m_PropertyContentFinished = false;

        /// <summary>
        /// 类目属性值
        /// </summary>
        string m_CategoryPropertyValue4;
        bool m_CategoryPropertyValue4Finished = false;

        /// <summary>
        /// 属性值
        /// </summary>
        string m_PropertyValue4;
        bool m_PropertyValue4Finished = false;

        /// <summary>
        /// 属性值关系
        /// </summary>
        string m_PropertyValueRelation4;
        bool m_PropertyValueRelation4Finished = false;

        /// <summary>
        /// 属性关系
        /// </summary>
        string m_PropertyRelation;
        bool m_PropertyRelationFinished = false;

        /// <summary>
        /// 值内容
        /// </summary>
        string m_ValueContent;
        bool m_ValueContentFinished = false;

        /// <summary>
        /// 批量保存失败时的错误
        /// </summary>
        Exception m_SaveError;

        /// <summary>
        /// 初始化
        /// </summary>
        public TaobaoOnlineCategoryProperty()
        {
            // With this constructor the credentials are expected to come from NowUserLogin;
            // otherwise Login builds its session from these empty strings.
            m_UserName = "";
            m_Password = "";
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        public TaobaoOnlineCategoryProperty(string userName, string password)
        {
            // These are read only when Login has to create a new session, and the name goes into
            // every request envelope.
            m_UserName = userName;
            m_Password = password;
        }

        /// <summary>
        /// 当前登录信息
        /// </summary>
        public UserLogin NowUserLogin
        {
            // The value must not be null, because its Name and Password are read at once; keeping
            // it lets Login reuse this session for as long as its Logined stays true.
            set
            {
                m_UserLogin = value;
                m_UserName = m_UserLogin.Name;
                m_Password = m_UserLogin.Password;
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        private void Login()
        {
            // Every Get method calls this first, so the first call, or a call after the session
            // stops being logged in, creates and logs in a new UserLogin; every other call reuses
            // the stored session and its NowHttpRequest.
            if (m_UserLogin == null || (!m_UserLogin.Logined))
            {
                m_UserLogin = new UserLogin(m_UserName, m_Password);
                m_UserLogin.Login();
            }
        }

        /// <summary>
        /// 获取类目属性信息
        /// </summary>
        public void GetPropertyInfo()
        {
            //类目属性
            GetCategoryProperty();
            //属性内容
            GetPropertyContent();
            //类目属性值
            GetCategoryPropertyValue4();
            //属性值
            GetPropertyValue4();
            //属性值关系
            GetPropertyValueRelation4();
            //属性关系
            GetPropertyRelation();
            //值内容
            GetValueContent();
        }

        /// <summary>
        /// 是否全部完成了
        /// </summary>
        public bool IfFinished
        {
            get
            {
                // Each flag is set only at the end of its own save thread, after the batch write
                // has been tried. The result is true only when all seven saves have run. If
                // GetCategoryProperty finds no aliasName, no save thread starts and it sets its
                // flag itself. A batch write that failed is thrown here instead of being reported
                // as finished.
                if (m_SaveError != null)
                {
                    // Only one error is kept: each failing save thread overwrites m_SaveError, so
                    // this is whichever failure was written last. Nothing in this class resets the
                    // field, so every later read throws the same exception again.
                    throw m_SaveError;
                }
                if (m_CategoryPropertyTextFinished && m_PropertyContentFinished && m_CategoryPropertyValue4Finished
                    && m_PropertyValue4Finished && m_PropertyValueRelation4Finished && m_PropertyRelationFinished
                    && m_ValueContentFinished)
                {
                    return true;
                }
                return false;
            }
        }

        #region 类目属性

        /// <summary>
        /// 获取类目属性
        /// </summary>
        /// <returns>是否执行成功</returns>
        public bool GetCategoryProperty()
        {
            Login();
            // CategoryID must be set before this call; it and m_UserName are concatenated into the
            // envelope as they are, so a null CategoryID yields an empty long element and any XML
            // special characters are not escaped.
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getCategoryProperty xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>1984-00-00 00:00:00</dateTime></snp:getCategoryProperty></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            // The post blocks until the response arrives; the text is kept in a field so that the
            // save thread can read it after this method has returned.
            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            m_CategoryPropertyText = strResponse;
            // A response with no aliasName element is treated as having no category properties.
            // Nothing is saved, the method returns false, and m_CategoryPropertyTextFinished is
            // set here, as there is nothing to save.
            if (strResponse.IndexOf("<aliasName") != -1)
            {
                //启动一个线程保存类目属性
                Thread t = new Thread(this.SaveCategoryProperty);
                // The thread is never joined; the caller learns that the save is done only by
                // polling IfFinished.
                t.Start();
            }
            else
            {
                m_CategoryPropertyTextFinished = true;
                return false;
            }
            // True only means that a save thread was started, not that any rows were parsed or
            // written.
            return true;
        }

        /// <summary>
        /// 保存类目属性
        /// </summary>
        private void SaveCategoryProperty()
        {
            // Reads the response stored by GetCategoryProperty, so this must only run after that
            // field has been filled, which the start order in GetCategoryProperty ensures.
            string strResponse = m_CategoryPropertyText;
            int startIndex = 0;
            int endIndex = 0;

            // Columns are added without a type, so each one is a string column holding the text
            // taken from the response.
            DataTable dt = new DataTable();
            dt.Columns.Add("AliasName");
            dt.Columns.Add("CategoryId");
            dt.Columns.Add("MultiSelected");
            dt.Columns.Add("ObjOrder");
            dt.Columns.Add("PropertyId");
            dt.Columns.Add("Required");
            dt.Columns.Add("Status");
            // Scans the response block by block: each block runs from an aliasName tag to the next
            // closing multiRef tag, and the next search starts where that block ended. For
            // example, with aliasName at 100 and 300 and </multiRef> at 250 and 450, the blocks
            // are 100 to 250 and 300 to 450; the search from 450 then finds nothing and the loop
            // ends.
            while (true)
            {
                try
                {
                    //定义开始查询的位置
                    startIndex = strResponse.IndexOf("<aliasName", startIndex);
                    if (startIndex == -1)
                    {
                        break;
                    }
                    //定义结束查询的位置
                    endIndex = strResponse.IndexOf("</multiRef>", startIndex);
                    // A missing closing tag gives -1, which is below startIndex, so the scan stops
                    // and a last block without </multiRef> adds no row.
                    if (endIndex < startIndex)
                    {
                        break;
                    }
                    string content = strResponse.Substring(startIndex, endIndex - startIndex);
                    //实例化实体
                    O_CategoryProperty thisCategoryProperty = new O_CategoryProperty();
                    // Each field is taken from the first match of its pattern inside the block;
                    // the opening-tag part accepts attributes after the tag name, such as a type
                    // attribute.
                    thisCategoryProperty.AliasName = ParseContext.GetHandleGroupResultValue(content, "<aliasName.+?>(?<aliasName>.+?)</aliasName>");
                    thisCategoryProperty.CategoryId = ParseContext.GetHandleGroupResultValue(content, "<categoryId.+?>(?<categoryId>.+?)</categoryId>");
                    thisCategoryProperty.MultiSelected = ParseContext.GetHandleGroupResultValue(content, "<multiSelected.+?>(?<multiSelected>.+?)</multiSelected>");
                    thisCategoryProperty.ObjOrder = ParseContext.GetHandleGroupResultValue(content, "<order.+?>(?<order>.+?)</order>");
                    thisCategoryProperty.PropertyId = ParseContext.GetHandleGroupResultValue(content, "<propertyId.+?>(?<propertyId>.+?)</propertyId>");
                    thisCategoryProperty.Required = ParseContext.GetHandleGroupResultValue(content, "<required.+?>(?<required>.+?)</required>");
                    thisCategoryProperty.Status = ParseContext.GetHandleGroupResultValue(content, "<status.+?>(?<status>.+?)</status>");
                    DataRow dr = dt.NewRow();
                    dr["AliasName"] = thisCategoryProperty.AliasName;
                    dr["CategoryId"] = thisCategoryProperty.CategoryId;
                    dr["MultiSelected"] = thisCategoryProperty.MultiSelected;
                    dr["ObjOrder"] = thisCategoryProperty.ObjOrder;
                    dr["PropertyId"] = thisCategoryProperty.PropertyId;
                    dr["Required"] = thisCategoryProperty.Required;
                    dr["Status"] = thisCategoryProperty.Status;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    // A failure while parsing one block is logged, and the loop moves on to the
                    // next block instead of ending the save.
                    Util.WriteLog(ex.ToString());
                }
                finally
                {
                    // Moves the next search to the end of the current block, so a block is read
                    // only once and the next aliasName found lies after it.
                    startIndex = endIndex;
                }
            }
            try
            {
                // All parsed rows go to the table in a single BatchExec call; when no block
                // parsed, an empty table is still passed.
                Global.GetDBOperator().BatchExec(dt, "TbCategoryProperty");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                // Storing the error lets IfFinished raise it on the thread that polls, since an
                // exception here would otherwise stay on this background thread.
                m_SaveError = ex;
            }
            // This is set whether or not the batch write succeeded; a failed write has left its
            // error in m_SaveError, which IfFinished throws.
            m_CategoryPropertyTextFinished = true;
        }

        /// <summary>
        /// 获取属性内容
        /// </summary>
        public void GetPropertyContent()
        {
            Login();
            // Unlike GetCategoryProperty, this always starts a save thread, whatever the response
            // contains, and its request carries no range elements.
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getPropertyContent xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>2000-07-05 11:38:24</dateTime></snp:getPropertyContent></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            // Written before the thread starts, so SavePropertyContent always sees this response.
            m_PropertyContent = strResponse;
            //启动一个线程保存属性内容
            Thread t = new Thread(this.SavePropertyContent);
            t.Start();
        }

        /// <summary>
        /// 保存属性内容
        /// </summary>
        private void SavePropertyContent()
        {
            string strResponse = m_PropertyContent;
            int startIndex = 0;
            int endIndex = 0;

            DataTable dt = new DataTable();
            dt.Columns.Add("Id");
            dt.Columns.Add("Name");
            dt.Columns.Add("Status");
            while (true)
            {
                try
                {
                    //定义开始查询的位置
                    startIndex = strResponse.IndexOf("<id", startIndex);
                    if (startIndex == -1)
                    {
                        break;
                    }
                    //定义结束查询的位置
                    endIndex = strResponse.IndexOf("</multiRef>", startIndex);
                    if (endIndex < startIndex)
                    {
                        break;
                    }
                    string content = strResponse.Substring(startIndex, endIndex - startIndex);
                    //实例化实体
                    O_PropertyContent thisPropertyContent = new O_PropertyContent();
                    thisPropertyContent.Id = ParseContext.GetHandleGroupResultValue(content, "<id.+?>(?<id>.+?)</id>");
                    thisPropertyContent.Name = ParseContext.GetHandleGroupResultValue(content, "<name.+?>(?<name>.+?)</name>");
                    thisPropertyContent.Status = ParseContext.GetHandleGroupResultValue(content, "<status.+?>(?<status>.+?)</status>");
                    DataRow dr = dt.NewRow();
                    dr["Id"] = thisPropertyContent.Id;
                    dr["Name"] = thisPropertyContent.Name;
                    dr["Status"] = thisPropertyContent.Status;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    Util.WriteLog(ex.ToString());
                }
                finally
                {
                    startIndex = endIndex;
                }
            }
            try
            {
                // The three parsed values per block go to these table columns as strings in one
                // batch write.
                Global.GetDBOperator().BatchExec(dt, "TbPropertyContent");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                m_SaveError = ex;
            }
            m_PropertyContentFinished = true;
        }

        /// <summary>
        /// 获取类目属性值
        /// </summary>
        public void GetCategoryPropertyValue4()
        {
            Login();
            int start = 0;
            // start is an int and end a string; both are written as text into startNum and endNum,
            // so this single request asks for the range 0 to 20000.
            string end = "20000";
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getCategoryPropertyValue4 xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>2000-07-05 11:31:59</dateTime><startNum>" + start.ToString() + "</startNum><endNum>" + end + "</endNum></snp:getCategoryPropertyValue4></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            // Kept for SaveCategoryPropertyValue4, which is started right after.
            m_CategoryPropertyValue4 = strResponse;
            //启动一个线程保存类目属性值
            Thread t = new Thread(this.SaveCategoryPropertyValue4);
            t.Start();
        }

        /// <summary>
        /// 保存类目属性值
        /// </summary>
        private void SaveCategoryPropertyValue4()
        {
            string strResponse = m_CategoryPropertyValue4;
            // Unlike the index scans, this takes every match of one pattern over the whole
            // response; only multiRef elements whose captured body leads to a categoryId tag are
            // listed, and each list entry is the GroupCollection of one match.
            ArrayList arrValue = ParseContext.GetHandleGroupResult(strResponse, "<multiRef.+?>(?<ItemContext>[^<]+?<categoryId.+?)</multiRef>");

            DataTable dt = new DataTable();
            dt.Columns.Add("CategoryId");
            dt.Columns.Add("ObjOrder");
            dt.Columns.Add("PropertyId");
            dt.Columns.Add("ValueId");
            dt.Columns.Add("Status");
            for (int i = 0; i < arrValue.Count; i++)
            {
                try
                {
                    // ItemContext is the named group holding the element body, and ToString on a
                    // Group returns its matched text.
                    string itemContext = ((GroupCollection)arrValue[i])["ItemContext"].ToString();
                    //实例化实体
                    O_CategoryPropertyValue thisObject = new O_CategoryPropertyValue();
                    thisObject.CategoryId = ParseContext.GetHandleGroupResultValue(itemContext, "<categoryId.+?>(?<categoryId>.+?)</categoryId>");
                    thisObject.ObjOrder = ParseContext.GetHandleGroupResultValue(itemContext, "<order.+?>(?<order>.+?)</order>");
                    thisObject.PropertyId = ParseContext.GetHandleGroupResultValue(itemContext, "<propertyId.+?>(?<propertyId>.+?)</propertyId>");
                    thisObject.ValueId = ParseContext.GetHandleGroupResultValue(itemContext, "<valueId.+?>(?<valueId>.+?)</valueId>");
                    thisObject.Status = ParseContext.GetHandleGroupResultValue(itemContext, "<status.+?>(?<status>.+?)</status>");
                    DataRow dr = dt.NewRow();
                    dr["CategoryId"] = thisObject.CategoryId;
                    dr["ObjOrder"] = thisObject.ObjOrder;
                    dr["PropertyId"] = thisObject.PropertyId;
                    dr["ValueId"] = thisObject.ValueId;
                    dr["Status"] = thisObject.Status;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    // A bad entry is logged and skipped, so the table holds only the entries that
                    // parsed.
                    Util.WriteLog(ex.ToString());
                }
            }
            try
            {
                // The rows are written to the category-property-value table in one batch, even
                // when the list was empty.
                Global.GetDBOperator().BatchExec(dt, "TbCategoryPropertyValue");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                m_SaveError = ex;
            }
            m_CategoryPropertyValue4Finished = true;
        }

        /// <summary>
        /// 获属性值
        /// </summary>
        public void GetPropertyValue4()
        {
            Login();
            // Here both range bounds are strings; the same window of 0 to 20000 is requested as in
            // GetCategoryPropertyValue4.
            string start = "0";
            string end = "20000";
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getPropertyValue4 xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>2000-07-05 11:33:03</dateTime><startNum>" + start + "</startNum><endNum>" + end + "</endNum></snp:getPropertyValue4></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            m_PropertyValue4 = strResponse;
            //启动一个线程保存属性值
            Thread t = new Thread(this.SavePropertyValue4);
            t.Start();
        }

        /// <summary>
        /// 保存属性值
        /// </summary>
        private void SavePropertyValue4()
        {
            string strResponse = m_PropertyValue4;
            // Entries are selected by an order tag in the element body rather than by categoryId,
            // and this table has no CategoryId column.
            ArrayList arrValue = ParseContext.GetHandleGroupResult(strResponse, "<multiRef.+?>(?<ItemContext>[^<]+?<order.+?)</multiRef>");

            DataTable dt = new DataTable();
            dt.Columns.Add("ObjOrder");
            dt.Columns.Add("PropertyId");
            dt.Columns.Add("ValueId");
            dt.Columns.Add("Status");
            for (int i = 0; i < arrValue.Count; i++)
            {
                try
                {
                    string itemContext = ((GroupCollection)arrValue[i])["ItemContext"].ToString();
                    //实例化实体
                    O_PropertyValue thisObject = new O_PropertyValue();
                    // Each value comes from the first match of its pattern inside the selected
                    // element body.
                    thisObject.ObjOrder = ParseContext.GetHandleGroupResultValue(itemContext, "<order.+?>(?<order>.+?)</order>");
                    thisObject.PropertyId = ParseContext.GetHandleGroupResultValue(itemContext, "<propertyId.+?>(?<propertyId>.+?)</propertyId>");
                    thisObject.Status = ParseContext.GetHandleGroupResultValue(itemContext, "<status.+?>(?<propertyId>.+?)</status>");
                    thisObject.ValueId = ParseContext.GetHandleGroupResultValue(itemContext, "<valueId.+?>(?<valueId>.+?)</valueId>");
                    DataRow dr = dt.NewRow();
                    dr["ObjOrder"] = thisObject.ObjOrder;
                    dr["PropertyId"] = thisObject.PropertyId;
                    dr["ValueId"] = thisObject.ValueId;
                    dr["Status"] = thisObject.Status;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    Util.WriteLog(ex.ToString());
                }
            }
            try
            {
                Global.GetDBOperator().BatchExec(dt, "TbPropertyValue");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                m_SaveError = ex;
            }
            m_PropertyValue4Finished = true;
        }

        /// <summary>
        /// 获取属性值关系
        /// </summary>
        public void GetPropertyValueRelation4()
        {
            Login();
            string start = "0";
            string end = "20000";
            // Requests the relations for the one category in CategoryID, again over the range 0 to
            // 20000.
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getPropertyValueRelation4 xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>2000-07-05 11:38:42</dateTime><startNum>" + start + "</startNum><endNum>" + end + "</endNum></snp:getPropertyValueRelation4></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            m_PropertyValueRelation4 = strResponse;
            //启动一个线程保存属性值关系
            Thread t = new Thread(this.SavePropertyValueRelation4);
            t.Start();
        }

        /// <summary>
        /// 保存属性值关系
        /// </summary>
        private void SavePropertyValueRelation4()
        {
            string strResponse = m_PropertyValueRelation4;
            // Entries are selected by an affectProperties tag in the element body; elements
            // without it add no row.
            ArrayList arrValue = ParseContext.GetHandleGroupResult(strResponse, "<multiRef.+?>(?<ItemContext>[^<]+?<affectProperties.+?)</multiRef>");

            DataTable dt = new DataTable();
            dt.Columns.Add("AffectProperties");
            dt.Columns.Add("CategoryId");
            dt.Columns.Add("Description");
            dt.Columns.Add("Status");
            dt.Columns.Add("Properties");
            dt.Columns.Add("SpuId");
            dt.Columns.Add("Title");
            for (int i = 0; i < arrValue.Count; i++)
            {
                try
                {
                    string itemContext = ((GroupCollection)arrValue[i])["ItemContext"].ToString();
                    //实例化实体
                    O_PropertyValueRelation thisObject = new O_PropertyValueRelation();
                    thisObject.AffectProperties = ParseContext.GetHandleGroupResultValue(itemContext, "<affectProperties.+?>(?<affectProperties>.+?)</affectProperties>");
                    thisObject.CategoryId = ParseContext.GetHandleGroupResultValue(itemContext, "<category.Id.+?>(?<categoryId>.+?)</category.Id>");
                    thisObject.Description = ParseContext.GetHandleGroupResultValue(itemContext, "<description.+?>(?<description>.+?)</description>");
                    thisObject.Status = ParseContext.GetHandleGroupResultValue(itemContext, "<status.+?>(?<propertyId>.+?)</status>");
                    thisObject.Properties = ParseContext.GetHandleGroupResultValue(itemContext, "<properties.+?>(?<properties>.+?)</properties>");
                    thisObject.SpuId = ParseContext.GetHandleGroupResultValue(itemContext, "<spuId.+?>(?<spuId>.+?)</spuId>");
                    // Seven values per entry fill the seven string columns declared above, one row
                    // per matched element.
                    thisObject.Title = ParseContext.GetHandleGroupResultValue(itemContext, "<title.+?>(?<title>.+?)</title>");
                    DataRow dr = dt.NewRow();
                    dr["AffectProperties"] = thisObject.AffectProperties;
                    dr["CategoryId"] = thisObject.CategoryId;
                    dr["Description"] = thisObject.Description;
                    dr["Status"] = thisObject.Status;
                    dr["Properties"] = thisObject.Properties;
                    dr["SpuId"] = thisObject.SpuId;
                    dr["Title"] = thisObject.Title;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    Util.WriteLog(ex.ToString());
                }
            }
            try
            {
                Global.GetDBOperator().BatchExec(dt, "TbPropertyValueRelation");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                m_SaveError = ex;
            }
            m_PropertyValueRelation4Finished = true;
        }

        /// <summary>
        /// 获取属性关系
        /// </summary>
        public void GetPropertyRelation()
        {
            Login();
            // No range elements are sent for this call, unlike the three methods ending in 4.
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getPropertyRelation xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>2000-07-05 11:38:35</dateTime></snp:getPropertyRelation></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            m_PropertyRelation = strResponse;
            //启动一个线程保存属性关系
            Thread t = new Thread(this.SavePropertyRelation);
            t.Start();
        }

        /// <summary>
        /// 保存属性关系
        /// </summary>
        private void SavePropertyRelation()
        {
            string strResponse = m_PropertyRelation;
            int startIndex = 0;
            int endIndex = 0;

            DataTable dt = new DataTable();
            dt.Columns.Add("ChildrenPropertyId");
            dt.Columns.Add("PropertyId");
            dt.Columns.Add("Status");
            dt.Columns.Add("ValueId");
            while (true)
            {
                try
                {
                    //定义开始查询的位置
                    startIndex = strResponse.IndexOf("<childrenPropertyId", startIndex);
                    if (startIndex == -1)
                    {
                        break;
                    }
                    //定义结束查询的位置
                    endIndex = strResponse.IndexOf("</multiRef>", startIndex);
                    if (endIndex < startIndex)
                    {
                        break;
                    }
                    string content = strResponse.Substring(startIndex, endIndex - startIndex);
                    //实例化实体
                    O_PropertyRelation thisPropertyRelation = new O_PropertyRelation();
                    thisPropertyRelation.ChildrenPropertyId = ParseContext.GetHandleGroupResultValue(content, "<childrenPropertyId.+?>(?<childrenPropertyId>.+?)</childrenPropertyId>");
                    thisPropertyRelation.PropertyId = ParseContext.GetHandleGroupResultValue(content, "<propertyId.+?>(?<propertyId>.+?)</propertyId>");
                    thisPropertyRelation.Status = ParseContext.GetHandleGroupResultValue(content, "<status.+?>(?<status>.+?)</status>");
                    thisPropertyRelation.ValueId = ParseContext.GetHandleGroupResultValue(content, "<valueId.+?>(?<valueId>.+?)</valueId>");
                    DataRow dr = dt.NewRow();
                    dr["ChildrenPropertyId"] = thisPropertyRelation.ChildrenPropertyId;
                    dr["PropertyId"] = thisPropertyRelation.PropertyId;
                    dr["Status"] = thisPropertyRelation.Status;
                    dr["ValueId"] = thisPropertyRelation.ValueId;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    Util.WriteLog(ex.ToString());
                }
                finally
                {
                    startIndex = endIndex;
                }
            }
            try
            {
                // Same single batch write as the other saves, into the property-relation table.
                Global.GetDBOperator().BatchExec(dt, "TbPropertyRelation");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                m_SaveError = ex;
            }
            m_PropertyRelationFinished = true;
        }

        /// <summary>
        /// 获取值内容
        /// </summary>
        public void GetValueContent()
        {
            Login();
            // Sends the same catIds and userInfo layout as GetCategoryProperty, with its own
            // method element.
            string strSendContext = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><snp:getValueContent xmlns:snp=\"tbassistant4\"><catIds soapenc:arrayType=\"xsd:long[1]\"><long>" + CategoryID + "</long></catIds><userInfo><locale></locale><name>" + m_UserName + "</name><version>2.0B1</version></userInfo><dateTime>1984-00-00 00:00:00</dateTime></snp:getValueContent></soap:Body></soap:Envelope>";
            string url = "http://upload.taobao.com/services/tbassistant4";

            string strResponse = m_UserLogin.NowHttpRequest.GetPageContextByXmlPost(url, strSendContext);
            m_ValueContent = strResponse;
            //启动一个线程保存值内容
            Thread t = new Thread(this.SaveValueContent);
            t.Start();
        }

        /// <summary>
        /// 保存值内容
        /// </summary>
        private void SaveValueContent()
        {
            string strResponse = m_ValueContent;
            int startIndex = 0;
            int endIndex = 0;

            DataTable dt = new DataTable();
            dt.Columns.Add("Id");
            dt.Columns.Add("ObjValue");
            while (true)
            {
                try
                {
                    //定义开始查询的位置
                    startIndex = strResponse.IndexOf("<id", startIndex);
                    if (startIndex == -1)
                    {
                        break;
                    }
                    //定义结束查询的位置
                    endIndex = strResponse.IndexOf("</multiRef>", startIndex);
                    if (endIndex < startIndex)
                    {
                        break;
                    }
                    string content = strResponse.Substring(startIndex, endIndex - startIndex);
                    //实例化实体
                    O_ValueContent thisValueContent = new O_ValueContent();
                    thisValueContent.Id = ParseContext.GetHandleGroupResultValue(content, "<id.+?>(?<id>.+?)</id>");
                    // The parsed value is stored in the ObjValue column.
                    thisValueContent.Value = ParseContext.GetHandleGroupResultValue(content, "<value.+?>(?<value>.+?)</value>");
                    DataRow dr = dt.NewRow();
                    dr["Id"] = thisValueContent.Id;
                    dr["ObjValue"] = thisValueContent.Value;
                    dt.Rows.Add(dr);
                }
                catch (Exception ex)
                {
                    Util.WriteLog(ex.ToString());
                }
                finally
                {
                    startIndex = endIndex;
                }
            }
            try
            {
                Global.GetDBOperator().BatchExec(dt, "TbValueContent");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                m_SaveError = ex;
            }
            // Set only after the write attempt, so IfFinished can turn true only once this
            // response has been fully handled.
            m_ValueContentFinished = true;
        }
        #endregion
    }
}
