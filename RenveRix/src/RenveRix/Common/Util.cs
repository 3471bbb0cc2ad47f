/*
 * Builds a machine code from a CPU signature read from /proc/cpuinfo plus the first usable network
 * card address. When both are empty it falls back to /etc/machine-id. GetCpuID turns the first
 * processor's flag names back into a bit mask ordered by CPUFLAGS and packs family, model and
 * stepping into a second 32-bit word, and prints both as 16 hex digits. Small text helpers sit
 * alongside.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;

namespace RenveRix.Common
{
	/// <summary>
	/// 通用函数
	/// </summary>
	public class Util
	{
		// CPUID(1) 的 EDX 各位在 /proc/cpuinfo 中的名称（第 0 位起）
		private static readonly string[] CPUFLAGS = new string[] {
			"fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov",
			"pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

		/// <summary>
		/// 取本机机器码：CPU 标识（特征位 + 型号签名）加网卡物理地址
		/// </summary>
		public static string GetMachineCode()
		{
			string code = GetCpuID() + GetMacAddress();
			if (code == "" && File.Exists("/etc/machine-id"))
			{
				code = File.ReadAllText("/etc/machine-id").Trim().ToUpper();
			}
			return code;
		}

		private static string GetCpuID()
		{
			if (!File.Exists("/proc/cpuinfo"))
			{
				return "";
			}
			int family = -1, model = 0, stepping = 0;
			string flags = null;
			foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
			{
				int pos = line.IndexOf(':');
				if (pos < 0)
				{
					if (flags != null) break; // 只取第一个处理器
					continue;
				}
				string name = line.Substring(0, pos).Trim();
				string value = line.Substring(pos + 1).Trim();
				if (name == "cpu family") family = Convert.ToInt32(value);
				else if (name == "model") model = Convert.ToInt32(value);
				else if (name == "stepping") stepping = Convert.ToInt32(value);
				else if (name == "flags") flags = " " + value + " ";
			}
			if (family < 0 || flags == null)
			{
				return "";
			}
			uint edx = 0;
			for (int i = 0; i < CPUFLAGS.Length; i++)
			{
				// Empty names mark bit positions with no listed flag and stay 0. The flags text is
				// padded with spaces so that " sse " does not match inside sse2.
				if (CPUFLAGS[i] != "" && flags.IndexOf(" " + CPUFLAGS[i] + " ") >= 0)
				{
					edx |= 1u << i;
				}
			}
			// Example: family 6, model 158, stepping 10 gives base model 0xE, extended model 9 and
			// the word 000906EA. A family of 15 or above keeps 15 as the base and the rest as the
			// extended family.
			int baseFamily = family >= 15 ? 15 : family;
			int extFamily = family >= 15 ? family - 15 : 0;
			int baseModel = model & 0xF;
			int extModel = (family == 6 || family >= 15) ? (model >> 4) & 0xF : 0;
			uint eax = (uint)((extFamily << 20) | (extModel << 16) | (baseFamily << 8) | (baseModel << 4) | (stepping & 0xF));
			return edx.ToString("X8") + eax.ToString("X8");
		}

		private static string GetMacAddress()
		{
			try
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					{
						continue;
					}
					string mac = ni.GetPhysicalAddress().ToString();
					// Skips interfaces with an empty or all-zero address; the first remaining
					// non-loopback interface wins, and any exception yields an empty string.
					if (mac != "" && mac.Replace("0", "") != "")
					{
						return mac.ToUpper();
					}
				}
			}
			catch (Exception)
			{
			}
			return "";
		}

		/// <summary>
		/// 用系统浏览器打开网址
		/// </summary>
		public static void OpenUrl(string url)
		{
			if (!string.IsNullOrEmpty(url))
			{
				Process.Start(url);
			}
		}

		/// <summary>
		/// 取文本前面的部分，按字节计长（汉字占两个字节）不超过 maxLength
		/// </summary>
		public static string GetPartWord(string text, int maxLength)
		{
			if (text == null)
			{
				return "";
			}
			int length = 0;
			for (int i = 0; i < text.Length; i++)
			{
				// Example: "ab中文" with maxLength 4 counts 1, 2, 4, then 6, so "ab中" is returned.
				length += text[i] > 0x7F ? 2 : 1;
				if (length > maxLength)
				{
					return text.Substring(0, i);
				}
			}
			return text;
		}

		/// <summary>
		/// 去掉回车换行
		/// </summary>
		public static string DeleteEnter(string text)
		{
			if (text == null)
			{
				return "";
			}
			return text.Replace("\r", "").Replace("\n", "");
		}
	}
}
