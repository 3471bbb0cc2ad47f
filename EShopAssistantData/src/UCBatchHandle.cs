/*
 * A blank user control, sized 400 by 300 by the designer, whose Update takes a product list and
 * does nothing unless a subclass overrides it.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantData
{
	/// <summary>
	/// UCBatchHandle 的摘要说明。
	/// </summary>
	public class UCBatchHandle : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public UCBatchHandle()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            // 
            // UCBatchHandle
            // 
            this.Name = "UCBatchHandle";
            this.Size = new System.Drawing.Size(400, 300);

		}
		#endregion

        /// <summary>
        /// Overloads the parameterless Control.Update; this base ignores the list, even null.
        /// </summary>
        public virtual void Update(ArrayList productList)
        {
        }
	}
}
