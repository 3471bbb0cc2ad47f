/*
 * Progress dialog that downloads the attribute data of one category. Load starts Run on a
 * background thread. Run sets up a TaobaoOnlineCategoryProperty with the global login, the form's
 * CategoryID and a database operator, then calls its fetch steps one after another, updating the
 * label and the bar on the window thread after each step. It then polls IfFinished every two
 * seconds before closing. Cancel and any closing of the form abort the worker.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace EShopAssistantCommon
{
    /// <summary>
    /// Summary description for frmProgress.
    /// </summary>
    public class frmProgress : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set in Load; Cancel and Closing use it to stop the worker.
        /// </summary>
        private Thread m_MainThread;

        private System.Windows.Forms.Label lblStatusInfo;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar pbProgress;
        /// <summary>
        /// Must be assigned before the form is shown, because Load starts the worker that reads it.
        /// </summary>
        public string CategoryID;

        private System.ComponentModel.Container components = null;

        public frmProgress()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblStatusInfo = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatusInfo
            // 
            this.lblStatusInfo.Location = new System.Drawing.Point(16, 8);
            this.lblStatusInfo.Name = "lblStatusInfo";
            this.lblStatusInfo.Size = new System.Drawing.Size(368, 23);
            this.lblStatusInfo.TabIndex = 0;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(16, 32);
            this.pbProgress.Maximum = 80;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(480, 23);
            this.pbProgress.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(422, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取  消";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmProgress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(512, 72);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lblStatusInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "类目属性获取进度";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProgress_Closing);
            this.Load += new System.EventHandler(this.frmProgress_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Runs on a worker thread and sets label, progress bar and Close through OnWindowThread. Seven steps of
        /// 10 each reach the bar maximum of 80 only with the initial 10.
        /// </summary>
        private void Run()
        {
            TaobaoOnlineCategoryProperty taobaoOnlineCategoryProperty = new TaobaoOnlineCategoryProperty();
            taobaoOnlineCategoryProperty.NowUserLogin = Global.NowUserLogin;
            taobaoOnlineCategoryProperty.CategoryID = this.CategoryID;
            // Each run gets its own operator from Global.GetDBOperator.
            taobaoOnlineCategoryProperty.DataOperator = Global.GetDBOperator();
            
            // An abort from Cancel or Closing arrives here as a ThreadAbortException and ends the
            // worker without a message. Any other exception reaches the message box below.
            try
            {
                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取类目属性..."; });
                if (!taobaoOnlineCategoryProperty.GetCategoryProperty())
                {
                    // When the first step returns false the bar gets 70 and Close is called; the
                    // closing aborts this worker, so the later steps do not run.
                    OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 70; });
                    OnWindowThread(delegate { this.lblStatusInfo.Text = "完成"; });
                    OnWindowThread(delegate { this.Close(); });
                }
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取属性文字..."; });
                // The steps run strictly in this order, each one only after the previous call has
                // returned.
                taobaoOnlineCategoryProperty.GetPropertyContent();
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取类目属性值..."; });
                taobaoOnlineCategoryProperty.GetCategoryPropertyValue4();
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取值内容..."; });
                taobaoOnlineCategoryProperty.GetValueContent();
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取属性值..."; });
                taobaoOnlineCategoryProperty.GetPropertyValue4();
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取属性值关联关系..."; });
                taobaoOnlineCategoryProperty.GetPropertyValueRelation4();
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "正在获取属性关联关系..."; });
                taobaoOnlineCategoryProperty.GetPropertyRelation();
                OnWindowThread(delegate { pbProgress.Value = pbProgress.Value + 10; });

                OnWindowThread(delegate { this.lblStatusInfo.Text = "数据保存中..."; });
                // Waits for IfFinished, checking every 2000 ms. A thread joining itself can never
                // complete, so Join(2000) simply waits out the timeout. If the flag never becomes
                // true, the loop ends only when the thread is aborted.
                while (true)
                {
                    if (taobaoOnlineCategoryProperty.IfFinished)
                    {
                        break;
                    }
                    System.Threading.Thread.CurrentThread.Join(2000);
                }
                OnWindowThread(delegate { this.lblStatusInfo.Text = "完成"; });
                OnWindowThread(delegate { this.Close(); });
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                // A failed request or save is shown, and the window closes instead of staying
                // half-finished.
                OnWindowThread(delegate { MessageBox.Show("类目属性获取失败:" + ex.Message); this.Close(); });
            }
        }

        /// <summary>
        /// The worker changes the label, the bar and the window on the window's own thread.
        /// </summary>
        private void OnWindowThread(MethodInvoker change)
        {
            // Invoke blocks the worker until the delegate has run on the window thread. As a
            // result, the label and bar changes land in step order before the next fetch starts.
            this.Invoke(change);
        }

        private void frmProgress_Load(object sender, System.EventArgs e)
        {
            // Runs as a background thread so that it does not keep the process alive once the
            // windows have closed.
            this.m_MainThread = new Thread(new ThreadStart(Run));
            this.m_MainThread.IsBackground = true;
            this.m_MainThread.Start();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (this.m_MainThread != null)
            {
                // Close then raises Closing, which calls Abort on the same thread again.
                this.m_MainThread.Abort();
                this.Close();
            }
        }

        private void frmProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, whether it comes from Cancel, from the window's close box or
            // from the Close calls inside Run.
            if (this.m_MainThread != null)
            {
                this.m_MainThread.Abort();
            }
        }
    }
}
