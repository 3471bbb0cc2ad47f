/*
 * Keeps an in-memory list of UpShelfTime entries, each a store name with begin and end time
 * strings. The list is loaded from UpShelfTime.csv under Global.SystemDataPath when the object is
 * constructed. AddTime and DeleteTime change the list and then rewrite the whole file, so the file
 * mirrors the list after each change. GetTimeList hands out the live list itself, so edits made
 * through it are not saved.
 */
using System.Collections;
using RenveRix.Common.CsvLib;
using RenveRix.Common;
using System.Data;

namespace EShopAssistantAction
{
    public class TimeManage
    {
        /// <summary>
        /// Holds only UpShelfTime objects; the casts in SaveTimeList and DeleteTime depend on that.
        /// </summary>
        private ArrayList m_TimeListAL;

        public TimeManage()
        {
            m_TimeListAL = new ArrayList();
            ReadTimeInfo();
        }

        private void ReadTimeInfo()
        {
            string filePath = Global.SystemDataPath + "\\UpShelfTime.csv";
            CsvStreamReader csvStreamReader=new CsvStreamReader(filePath);
            DataTable tempdt = csvStreamReader[1, -1, 1, -1];
            // Row 0 is skipped because SaveTimeList writes a heading row before the entries;
            // columns 0, 1 and 2 map to the store name, begin time and end time.
            for (int i = 1; i < tempdt.Rows.Count; i++)
            {
                UpShelfTime timeInfo=new UpShelfTime();
                timeInfo.StoreName=tempdt.Rows[i][0].ToString();
                timeInfo.BeginTime = tempdt.Rows[i][1].ToString();
                timeInfo.EndTime = tempdt.Rows[i][2].ToString();
                m_TimeListAL.Add(timeInfo);
            }
        }

        private void SaveTimeList()
        {
            string filePath = Global.SystemDataPath + "\\UpShelfTime.csv";
            CsvStreamWriter csvWriter=new CsvStreamWriter(filePath);
            DataTable dt = new DataTable();
            dt.Columns.Add("StoreName");
            dt.Columns.Add("BeginTime");
            dt.Columns.Add("EndTime");
            // The heading row goes in first, so that ReadTimeInfo's loop, which starts at row 1,
            // passes over it when the file is read back.
            DataRow tempdr = dt.NewRow();
            tempdr[0] = "店铺名称\t";
            tempdr[1] = "开始时间\t";
            tempdr[2] = "结束时间";
            dt.Rows.Add(tempdr);
            for (int i = 0; i < this.m_TimeListAL.Count; i++)
            {
                UpShelfTime timeInfo=(UpShelfTime)m_TimeListAL[i];
                DataRow dr = dt.NewRow();
                dr[0] = timeInfo.StoreName;
                dr[1] = timeInfo.BeginTime;
                dr[2] = timeInfo.EndTime;
                dt.Rows.Add(dr);
            }
            csvWriter.AddData(dt,1);
            csvWriter.Save();
        }

        public ArrayList GetTimeList()
        {
            return m_TimeListAL;
        }

        /// <summary>
        /// Duplicates are allowed; adding the same three strings twice stores two entries and saves
        /// both.
        /// </summary>
        public void AddTime(string storeName,string beginTime,string endTime)
        {
            UpShelfTime timeInfo = new UpShelfTime();
            timeInfo.StoreName = storeName;
            timeInfo.BeginTime = beginTime;
            timeInfo.EndTime = endTime;
            m_TimeListAL.Add(timeInfo);
            SaveTimeList();
        }

        public void DeleteTime(string storeName, string beginTime, string endTime)
        {
            // Only the first entry matching all three strings exactly is removed and saved. A call
            // with no match leaves both the list and the file untouched.
            for (int i = 0; i < m_TimeListAL.Count; i++)
            {
                UpShelfTime timeInfo = (UpShelfTime)m_TimeListAL[i];
                if (timeInfo.StoreName == storeName && timeInfo.BeginTime == beginTime && timeInfo.EndTime == endTime)
                {
                    m_TimeListAL.RemoveAt(i);
                    SaveTimeList();
                    return;
                }
            }
        }
    }
}
