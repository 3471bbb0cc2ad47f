/*
 * Gates the program by the machine code of the computer it runs on. MachineCode is fetched once
 * from Util.GetMachineCode and cached in a static field. SoftUseState and UserFunctionList both
 * compare that code against the same fixed list of codes. Most listed codes get a fixed answer, a
 * few get an answer that depends on how the current date string from StardandDate compares with a
 * cutoff, and any unlisted code reaches a final branch. Setting MachineCode replaces the cached
 * value, so later checks use the assigned code instead of the fetched one.
 */
using System;
using RenveRix.Common;

namespace EShopAssistantAction
{
    /// <summary>
    /// Features that UserFunctionList can be asked about; All sits alongside the individual order
    /// and batch operations.
    /// </summary>
    public enum FunctionList
    {
        All,
        GetOrder, //获取订单
        BatchUpshelf, //批量重新上架
        BatchEdit, //批量编辑
        BatchDelete, //批量删除
        BatchRate, //批量评价
        BatchUpshelfCsv, //按商品文件上架
    }

    public class UserLimit
    {
        /// <summary>
        /// Null means the code has not been fetched yet. The getter fills it on the first read, and
        /// assigning null through the setter makes the next read fetch again.
        /// </summary>
        static string m_MachineCode = null;

        public static string MachineCode
        {
            // Lazy getter: only the first read, or the first read after a null assignment, calls
            // Util.GetMachineCode; later reads return the cached string.
            get
            {
                if (m_MachineCode == null)
                {
                    m_MachineCode = Util.GetMachineCode();
                }
                return m_MachineCode;
            }
            set { m_MachineCode = value; }
        }

        /// <summary>
        /// Every path ends in one of three strings, "0", "1" or "-1", chosen by the first branch
        /// that matches. Callers compare against these strings.
        /// </summary>
        public static string SoftUseState()
        {
            // Each check is an exact, case-sensitive, ordinal string match on the whole code. A
            // code that differs only in letter case, or has extra trailing characters, falls
            // through to later branches.
            if (MachineCode == "BFEBFBFF000006FD001F3C33C0E6")
                return "0";

            // Braceless ifs behave the same as the braced ones below. A matched code returns at
            // once, so later branches never see it.
            if (MachineCode == "BFEBFBFF000006FD001EC9058CBC")
                return "0";

            if (MachineCode == "078BFBFF00040FF2S14KJ9DP709791001BB9A601DB")
            {
                return "0";
            }

            if (MachineCode == "BFEBFBFF00000F4130534737314a5930363839303838202020202020001320830582")
            {
                return "0";
            }
            if (MachineCode == "AFE9FBFF000006D80013A904F743")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF00000F64PVF804Z31JA24N000B2F19CB18")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FD001C262BCA2C")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF00000F444LJ2VMV60016E6400FEE")
            {
                return "0";
            }
            if (MachineCode == "AFE9FBFF000006D8S03WJ40YA5968100030D2DDEE4")
            {
                return "0";
            }
            // This code is a prefix of the one just above; because matching is whole-string, each
            // form has to be listed separately to be accepted.
            if (MachineCode == "AFE9FBFF000006D8S03WJ40YA59681")
            {
                return "0";
            }
            if (MachineCode == "BFE9FBFF000006ECSB2D51E4JHUT1E0015C5791752")
            {
                return "0";
            }
            if (MachineCode == "BFE9FBFF000006ECSB2D51E4JHUT1E0019D2C86B30")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB2003018ACF475")
            {
                return "0";
            }
            if (MachineCode == "0000005500000F125FB57MYW00E04C934AE1")
            {
                return "0";
            }
            if (MachineCode == "BFE9FBFF000006E80018DE20109E")
            {
                return "0";
            }
            // Long runs of zeros inside a code carry no special meaning here; the whole string
            // still has to match character for character.
            if (MachineCode == "178BFBFF00060FB20000000000000000000000000000000000000000000000000050DA740D09")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FD00E0B0E8294C")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF00000F2930534a30344a583030313835373720202020202000E04CC00333")
            {
                return "0";
            }
            if (MachineCode == "0383F9FF000006B1CSH305DAGU3LNB00D059CBF443")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FD00E04C0384F3")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB200F569C7DE36")
            {
                return "0";
            }
            if (MachineCode == "078BFBFF00020FC2S03WJ10L40674900030D3E4520")
            {
                return "0";
            }
            if (MachineCode == "078BFBFF00020FC2WD-WCAMD736236000142A8AD65E")
            {
                return "0";
            }
            // Codes do not share a fixed length or layout; this much shorter one matches any
            // MachineCode equal to it.
            if (MachineCode == "B1FVM4PE")
            {
                return "0";
            }
            if (MachineCode == "A7E9F9BF00000695NP0QT3C27TS7000802DB4D5E")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00040FB2000B2F2285D9")
            {
                return "0";
            }
            if (MachineCode == "0383FBFF000006A0Y2JFZ43E00E04C111E99")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB2001D0F3189E5")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB200E0B0F554A8")
            {
                return "0";
            }
            if (MachineCode == "3JT16XRS5ADB6A421099")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF5A070F29WD-WMA8C2800877000B6AF7B493")
            {
                return "0";
            }
            if (MachineCode == "A7E9F9BF0000069595751813T0004235B3452")
            {
                return "0";
            }
            if (MachineCode == "E1R4WZEE00104B309E45")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00040FB2324445365659454e20202020202020202020202000E06109AE24")
            {
                return "0";
            }
            // A time-limited group starts here. The current date string is compared with a cutoff
            // using string.CompareTo, which orders the text culture-sensitively rather than as
            // dates, so it follows date order when both strings share the same zero-padded
            // year-month-day layout. A date equal to the cutoff still returns "0"; only a later
            // one switches to "-1".
            if (MachineCode == "0383FBFF000006A05JVD6QGT00508D617ABC")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return "-1";
                }
                else
                {
                    return "0";
                }
            }
            // Same cutoff and outcome as the preceding code. Each date-limited code is tested on
            // its own, so changing one cutoff leaves the others as they are.
            if (MachineCode == "078BFBFF00020FC2WD-WMAM9R1674320016EC19BE26")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return "-1";
                }
                else
                {
                    return "0";
                }
            }
            if (MachineCode == "0383FBFF000006A0Y3360K6E00508D617ABC")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return "-1";
                }
                else
                {
                    return "0";
                }
            }
            if (MachineCode == "A7E9F9BF00000695MPB2LAX2FNPK8G000CF15FE1B3")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return "-1";
                }
                else
                {
                    return "0";
                }
            }
            if (MachineCode == "A7E9F9BF00000695MPB2LAX2FNPK8G001125134C94")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return "-1";
                }
                else
                {
                    return "0";
                }
            }
            // Unlike the group above, this code has a later cutoff and switches to "1" rather than
            // "-1" once that cutoff has passed.
            if (MachineCode == "AFEBFBFF00010661001C256AE022")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-18") > 0)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
            // Unconditional matches resume after the date-limited group, so these machines get "0"
            // whatever the date.
            if (MachineCode == "078BFBFF00020FC2WD-WMAM9A788276001485D7F096")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FD002268C04AD6")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FD0021865A517E")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF00000F49001A4D294CA5")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF20000F293JV7MG44000AEB6D06A0")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FD0022159314A8")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB2003018A15D1A")
            {
                return "0";
            }
            if (MachineCode == "078BFBFF00020FC2003018AF7069")
            {
                return "0";
            }
            if (MachineCode == "BFEBFBFF000006FDK407T862EL8B001EEC65D127")
            {
                return "0";
            }
            // Date-limited like the code earlier with the later cutoff; it also moves from "0" to
            // "1", but with its own cutoff.
            if (MachineCode == "178BFBFF00060FB2WD-WMAP9A361170001D7D54F8C1")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-21") > 0)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
            if (MachineCode == "BFEBFBFF00000F490017A41AA002")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB200E0B0FF3FD7")
            {
                return "0";
            }
            if (MachineCode == "178BFBFF00060FB28000600FE800")
            {
                return "0";
            }
            // Reached only by codes that match none of the branches above. Such machines get "1"
            // once the current date string sorts after this fixed cutoff, and "-1" on or before
            // it.
            if (StardandDate.GetNowDate().CompareTo("2008-06-15") > 0)
            {
                return "1";
            }
            else
            {
                return "-1";
            }
        }

        /// <summary>
        /// Walks the same machine-code list as SoftUseState and returns true wherever that method
        /// returns "0". Date-limited codes turn false once their cutoff has passed, whether
        /// SoftUseState gives them "-1" or "1".
        /// </summary>
        public static bool UserFunctionList(FunctionList _FunctionList)
        {
            // Matching follows the same rules as in SoftUseState: exact, case-sensitive,
            // whole-string comparison, with the first match returning.
            if (MachineCode == "BFEBFBFF000006FD001F3C33C0E6")
                return true;

            if (MachineCode == "BFEBFBFF000006FD001EC9058CBC")
                return true;

            if (MachineCode == "078BFBFF00040FF2S14KJ9DP709791001BB9A601DB")
            {
                return true;
            }

            if (MachineCode == "BFEBFBFF00000F4130534737314a5930363839303838202020202020001320830582")
            {
                return true;
            }
            if (MachineCode == "AFE9FBFF000006D80013A904F743")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF00000F64PVF804Z31JA24N000B2F19CB18")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FD001C262BCA2C")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF00000F444LJ2VMV60016E6400FEE")
            {
                return true;
            }
            if (MachineCode == "AFE9FBFF000006D8S03WJ40YA5968100030D2DDEE4")
            {
                return true;
            }
            if (MachineCode == "AFE9FBFF000006D8S03WJ40YA59681")
            {
                return true;
            }
            if (MachineCode == "BFE9FBFF000006ECSB2D51E4JHUT1E0015C5791752")
            {
                return true;
            }
            if (MachineCode == "BFE9FBFF000006ECSB2D51E4JHUT1E0019D2C86B30")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB2003018ACF475")
            {
                return true;
            }
            if (MachineCode == "0000005500000F125FB57MYW00E04C934AE1")
            {
                return true;
            }
            if (MachineCode == "BFE9FBFF000006E80018DE20109E")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB20000000000000000000000000000000000000000000000000050DA740D09")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FD00E0B0E8294C")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF00000F2930534a30344a583030313835373720202020202000E04CC00333")
            {
                return true;
            }
            if (MachineCode == "0383F9FF000006B1CSH305DAGU3LNB00D059CBF443")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FD00E04C0384F3")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB200F569C7DE36")
            {
                return true;
            }
            if (MachineCode == "078BFBFF00020FC2S03WJ10L40674900030D3E4520")
            {
                return true;
            }
            if (MachineCode == "078BFBFF00020FC2WD-WCAMD736236000142A8AD65E")
            {
                return true;
            }
            if (MachineCode == "B1FVM4PE")
            {
                return true;
            }
            if (MachineCode == "A7E9F9BF00000695NP0QT3C27TS7000802DB4D5E")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00040FB2000B2F2285D9")
            {
                return true;
            }
            if (MachineCode == "0383FBFF000006A0Y2JFZ43E00E04C111E99")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB2001D0F3189E5")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB200E0B0F554A8")
            {
                return true;
            }
            if (MachineCode == "3JT16XRS5ADB6A421099")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF5A070F29WD-WMA8C2800877000B6AF7B493")
            {
                return true;
            }
            if (MachineCode == "A7E9F9BF0000069595751813T0004235B3452")
            {
                return true;
            }
            if (MachineCode == "E1R4WZEE00104B309E45")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00040FB2324445365659454e20202020202020202020202000E06109AE24")
            {
                return true;
            }
            // Time-limited group: true up to and including the cutoff date string and false after
            // it, using the same culture-sensitive string comparison as SoftUseState.
            if (MachineCode == "0383FBFF000006A05JVD6QGT00508D617ABC")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (MachineCode == "078BFBFF00020FC2WD-WMAM9R1674320016EC19BE26")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (MachineCode == "0383FBFF000006A0Y3360K6E00508D617ABC")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (MachineCode == "A7E9F9BF00000695MPB2LAX2FNPK8G000CF15FE1B3")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (MachineCode == "A7E9F9BF00000695MPB2LAX2FNPK8G001125134C94")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-16") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            // This code's later cutoff matches its SoftUseState branch. After the cutoff it is
            // refused here, even though SoftUseState returns "1" for it rather than "-1".
            if (MachineCode == "AFEBFBFF00010661001C256AE022")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-18") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (MachineCode == "078BFBFF00020FC2WD-WMAM9A788276001485D7F096")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FD002268C04AD6")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FD0021865A517E")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF00000F49001A4D294CA5")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF20000F293JV7MG44000AEB6D06A0")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FD0022159314A8")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB2003018A15D1A")
            {
                return true;
            }
            if (MachineCode == "078BFBFF00020FC2003018AF7069")
            {
                return true;
            }
            if (MachineCode == "BFEBFBFF000006FDK407T862EL8B001EEC65D127")
            {
                return true;
            }
            // Date-limited like the group above, but with its own later cutoff, again mirroring
            // the matching branch in SoftUseState.
            if (MachineCode == "178BFBFF00060FB2WD-WMAP9A361170001D7D54F8C1")
            {
                if (StardandDate.GetNowDate().CompareTo("2009-10-21") > 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (MachineCode == "BFEBFBFF00000F490017A41AA002")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB200E0B0FF3FD7")
            {
                return true;
            }
            if (MachineCode == "178BFBFF00060FB28000600FE800")
            {
                return true;
            }
            // Any machine code not listed above is refused regardless of the date, unlike
            // SoftUseState, whose fallback depends on the date.
            return false;
        }
    }
}
