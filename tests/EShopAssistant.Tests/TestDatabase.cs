using System;
using System.IO;
using RenveRix.DB;

namespace EShopAssistant.Tests
{
	// Shared test helper: databases made from the shipped schema (SystemData/<name>.sql beside the tests).
	public static class TestDatabase
	{
		public static string SystemDataPath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemData"); }
		}

		// A database in a new temp folder; AccessDBOperator makes it from a copy of the shipped <name>.sql on first use.
		public static AccessDBOperator CreateTemp(string dbName)
		{
			string dir = Path.Combine(Path.GetTempPath(), "eshopdb_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string sql = Path.ChangeExtension(dbName, ".sql");
			File.Copy(Path.Combine(SystemDataPath, sql), Path.Combine(dir, sql));
			AccessDBOperator op = new AccessDBOperator();
			op.DBPath = dir;
			op.DBName = dbName;
			return op;
		}

		// Drops the program's databases beside the tests (Global.SystemDataPath), so the next use makes them anew.
		public static void ResetProgramDatabases()
		{
			foreach (string file in Directory.GetFiles(SystemDataPath, "*.mdb"))
			{
				File.Delete(file);
			}
		}
	}

	// Keeps copies of files in the tests' SystemData and puts them back on Dispose.
	public sealed class SystemDataBackup : IDisposable
	{
		private readonly string[] m_Names;
		private readonly byte[][] m_Data;

		public SystemDataBackup(params string[] names)
		{
			m_Names = names;
			m_Data = new byte[names.Length][];
			for (int i = 0; i < names.Length; i++)
			{
				string file = Path.Combine(TestDatabase.SystemDataPath, names[i]);
				m_Data[i] = File.Exists(file) ? File.ReadAllBytes(file) : null;
			}
		}

		public void Dispose()
		{
			for (int i = 0; i < m_Names.Length; i++)
			{
				string file = Path.Combine(TestDatabase.SystemDataPath, m_Names[i]);
				if (m_Data[i] == null) File.Delete(file); else File.WriteAllBytes(file, m_Data[i]);
			}
		}
	}
}
