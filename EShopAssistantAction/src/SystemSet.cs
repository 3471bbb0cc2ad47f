/*
 * Loads settings from SystemSet.ini under Global.SystemDataPath into an O_Set at construction, and
 * writes them back through the parameterless Save. The typed fields come from the Set and Express
 * sections. The string overloads of ReadData and Save give raw access to any section and key.
 * Changes made to Set reach the file only when the parameterless Save is called.
 */
using System;
using RenveRix.Common;
using EShopAssistantAction.Object;

namespace EShopAssistantAction
{
    public class SystemSet
    {
        private string m_FileName;
        private IniFile m_IniFile;
        public O_Set Set;

        public SystemSet()
        {
            m_FileName = Global.SystemDataPath + "\\SystemSet.ini";
            m_IniFile = new IniFile(m_FileName);
            ReadData();
        }

        /// <summary>
        /// Replaces Set with a fresh O_Set on each call, so references still held to the earlier
        /// object keep the old values.
        /// </summary>
        public void ReadData()
        {
            Set = new O_Set();
            Set.UseCategoryList = m_IniFile.ReadString("Set", "UseCategoryList", "");
            Set.KeyWordList = m_IniFile.ReadString("Set", "KeyWordList", "");
            try
            {
                Set.PrintTop = Convert.ToDouble(m_IniFile.ReadString("Express", "PrintTop", "0"));
            }
            catch
            {
                Set.PrintTop = 0;
            }
            try
            {
                Set.PrintLeft = Convert.ToDouble(m_IniFile.ReadString("Express", "PrintLeft", "0"));
            }
            catch
            {
                Set.PrintLeft = 0;
            }
            try
            {
                Set.PrintScale = Convert.ToDouble(m_IniFile.ReadString("Express", "PrintScale", "1"));
            }
            catch
            {
                Set.PrintScale = 1;
            }
        }

        public string ReadData(string category, string item)
        {
            return ReadData(category, item, "");
        }

        /// <summary>
        /// Reads straight from the file on each call, so it sees values written by Save even when
        /// ReadData has not reloaded Set.
        /// </summary>
        public string ReadData(string category, string item, string defaultValue)
        {
            return m_IniFile.ReadString(category, item, defaultValue);
        }

        public void Save(string category, string item, string value)
        {
            m_IniFile.WriteString(category, item, value);
        }

        public void Save()
        {
            m_IniFile.WriteString("Set", "UseCategoryList", Set.UseCategoryList);
            m_IniFile.WriteString("Set", "KeyWordList", Set.KeyWordList);
            m_IniFile.WriteString("Express", "PrintTop", Set.PrintTop.ToString());
            m_IniFile.WriteString("Express", "PrintLeft", Set.PrintLeft.ToString());
            m_IniFile.WriteString("Express", "PrintScale", Set.PrintScale.ToString());
        }
    }
}
