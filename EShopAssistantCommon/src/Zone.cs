/*
 * Loads Id, Pid, Prov and City from M_Zone once, at construction, and serves filtered views of
 * them. Root zones have Pid '0', and child zones are the rows whose Pid equals the given id. Each
 * call filters its own copy of the table.
 */
using System;
using RenveRix.DB;
using System.Data;

namespace EShopAssistantCommon
{
	public class Zone
	{
		private DataTable m_ZoneList;
		public Zone()
		{
			InitData();
		}

		private void InitData()
		{
			string sql="select Id,Pid,Prov,City from M_Zone order by Id asc";
			m_ZoneList=Global.GetSystemDataDBOperator().Query(sql).Tables[0];
		}

		public DataView GetRootZone()
		{
			DataTable DT=m_ZoneList.Copy();
			DT.DefaultView.RowFilter="Pid = '0' ";
			return DT.DefaultView;
		}

		public DataView GetChildZone(string id)
		{
			DataTable DT=m_ZoneList.Copy();
			// Apostrophes are doubled so the id stays inside the quoted filter literal, and a null
			// id matches Pid ''.
			DT.DefaultView.RowFilter="Pid = '"+(id==null?"":id.Replace("'","''"))+"' ";
			return DT.DefaultView;
		}

	
	}
}
