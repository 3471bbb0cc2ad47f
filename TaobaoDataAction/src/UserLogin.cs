/*
 * Logs a Taobao account in and out over HTTP and can keep the session alive. Login builds a fresh
 * HttpRequest2, posts the encoded credentials, then loads the member home page and treats a
 * seller-credit marker in it as success. Logout posts through that same request object, so Login
 * must run first. SaveLoginState starts a five-minute UI timer whose ticks re-run Login on a
 * background thread, and Login and Logout switch that timer on and off while updating Logined.
 */
using System;
using System.Threading;

using System.Windows.Forms;

using RenveRix.Common;
using RenveRix.Common.DBBehind;
using RenveRix.Common.SystemBehind;
using RenveRix.Common.DBObject_Table;

namespace TaobaoDataAction
{
    /// <summary>
    /// 处理用户登陆信息
    /// </summary>
    public class UserLogin
    {
        /// <summary>
        /// Applied to the request's CodeName before each post.
        /// </summary>
        protected const string CodeName = "gb2312";//缺省是GB2312编码

        /// <summary>
        /// Null until SaveLoginState runs; Login and Logout only toggle it when it exists.
        /// </summary>
        private System.Windows.Forms.Timer m_LoginTimer;

        /// <summary>
        /// 用户名
        /// </summary>
        protected string m_Name;
        /// <summary>
        /// 密码
        /// </summary>
        protected string m_Password;

        /// <summary>
        /// 是否已经登陆
        /// </summary>
        public bool Logined = false;

        /// <summary>
        /// 当前http请求
        /// </summary>
        protected HttpRequest2 m_NowHttpRequest;

        public UserLogin(string name, string password)
        {
            m_Name = name;
            m_Password = password;
            Logined = false;
          
        }
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
            }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            set
            {
                m_Password = value;
            }
            get
            {
                return m_Password;
            }
        }

        public void SaveLoginState()
        {
            //开始自动保持登陆状态 5分钟检测一次
            m_LoginTimer = new System.Windows.Forms.Timer();                 //实例化Timer类
            m_LoginTimer.Enabled = true;               //将不可用的Timer设置为可用
            m_LoginTimer.Interval = 5 * 60 * 1000;             //设置Timer控件的执行时间间隔,这是5分钟
            m_LoginTimer.Tick += new EventHandler(m_LoginTimer_Tick);//事件加入
        }


        /// <summary>
        /// 当前http请求
        /// </summary>
        public HttpRequest2 NowHttpRequest//当前http请求
        {
            get
            {
                return m_NowHttpRequest;
            }
            set
            {
                m_NowHttpRequest = value;
            }
        }

        /// <summary>
        /// 用户登陆
        /// </summary>
        public virtual bool Login()
        {
            NowHttpRequest = new HttpRequest2();
            string urlPath = "http://member1.taobao.com/member/login.jhtml?ssl=false";
            m_NowHttpRequest.CodeName = CodeName;

            // Both credentials are encoded with code page 54936 before being placed in the form
            // body.
            string postBuffer =  "TPL_username="+HtmlPage.GetFormatCodeText(m_Name, 54936);
             postBuffer= postBuffer+ "&TPL_password="+HtmlPage.GetFormatCodeText(m_Password, 54936);
            postBuffer += "&pstrong=2&action=Authenticator&user_login=&event_submit_do_login=anything";

            try
            {
                string loginInformation = NowHttpRequest.GetPageContextByPost(urlPath, postBuffer);
                // Reuses the same HttpRequest2 after the login post; this result replaces the
                // login response and is the only page checked for the marker.
                loginInformation = NowHttpRequest.GetPageContextByPost("http://my.taobao.com/mytaobao/home/my_taobao.jhtml","");
                if (loginInformation.IndexOf("卖家信用") == -1)
                {
                    throw new Exception();
                }
                Logined = true;
                if (m_LoginTimer != null) m_LoginTimer.Enabled = true;//登出时停止的自动保持登陆重新开始

            }
            catch (Exception err)
            {
                throw new LoginFailureException();
            }
            return true;
        }

        /// <summary>
        /// 用户登出
        /// </summary>
        public virtual bool Logout()
        {

            string urlPath = "http://member1.taobao.com/member/logout.jhtml";
            // Uses the request created by Login; before any Login it is null.
            m_NowHttpRequest.CodeName = CodeName;

            string postBuffer = "";

            try
            {
                string loginInformation = NowHttpRequest.GetPageContextByPost(urlPath, postBuffer);
            }
            catch (Exception err)
            {
                throw err;
            }
            Logined = false;
            if (m_LoginTimer != null) m_LoginTimer.Enabled = false;//登出后不再自动登陆
            return true;
        }

        private void m_LoginTimer_Tick(object sender, EventArgs e)
        {
            // Auto-login runs only when both name and password are non-null and non-empty.
            if (m_Name != ""&&m_Name!=null&&m_Password!=""&&m_Password!=null)
            {
                Thread nowThread = new Thread(new ThreadStart(AutoLogin));
                nowThread.IsBackground = true;
                nowThread.Start();
            }
        }
        /// <summary>
        /// Runs on a background thread so it does not keep the process alive; failures are
        /// swallowed and only clear Logined.
        /// </summary>
        private void AutoLogin()
        {
            try
            {
                Login();//执行自动登陆过程
                Logined = true;
            }
            catch (Exception err)
            {
                Logined = false;
            }
        }
    }

}
