using System;
using System.Windows.Forms;

namespace EShopAssistantMaster
{
	/// <summary>
	/// 添加/编辑对话框的基类
	/// </summary>
	public class frmAddBaseDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// 是否保存或删除过数据
		/// </summary>
		protected bool m_UpdateData = false;

		public frmAddBaseDialog()
		{
		}

		/// <summary>
		/// 设定组类别
		/// </summary>
		public virtual void SetGroupCode(string groupCode)
		{
		}
	}
}
