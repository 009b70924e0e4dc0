/*
 * Picks machine axis letters for a tool id and reports whether it is tangential, by membership in
 * two fixed sets. Axis answers also depend on the shared writable HasWAxis flag: W and V only when
 * it is true and the tool is in the W-axis set, otherwise Z and C.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvaRen
{
    public static class ToolKnowledge
    {
        public static char VerticalAxisForTool(CommonToolIds? tool)
        {
            // Example: SP3_Knife is not in WAxisTools, so it gets 'Z' even with HasWAxis true,
            // while SP20_UltraSonic gets 'W'.
            if (!HasWAxis || tool == null || !WAxisTools.Contains(tool.Value))
            {
                return 'Z';
            }
            return 'W';
        }

        public static char RotationalAxisForTool(CommonToolIds? tool)
        {
            if (!HasWAxis || tool == null || !WAxisTools.Contains(tool.Value))
            {
                return 'C';
            }
            return 'V';
        }

        public static bool ToolIsTangential(CommonToolIds? tool)
        {
            return tool != null && TangentialKnifeTools.Contains(tool.Value);
        }

        /// <summary>
        /// SP20_UltraSonic is in this set and in WAxisTools, so it is both tangential and on W and
        /// V.
        /// </summary>
        private static readonly HashSet<CommonToolIds> TangentialKnifeTools =
            new HashSet<CommonToolIds>() { CommonToolIds.SP3_Knife, CommonToolIds.SP4_ElectricKnife,
                CommonToolIds.SP8_Bevel, CommonToolIds.SP10_Crease, CommonToolIds.SP11_DrivenWheel,
                CommonToolIds.SP12_AirOscillating, CommonToolIds.SP13_KissCut, CommonToolIds.SP14_TangentialPen,
                CommonToolIds.SP16_PerfCut, CommonToolIds.SP17_PressCut, CommonToolIds.SP20_UltraSonic };

        private static readonly HashSet<CommonToolIds> WAxisTools =
            new HashSet<CommonToolIds>() { CommonToolIds.SP2_Laser, CommonToolIds.SP5_Router,
                CommonToolIds.SP20_UltraSonic, CommonToolIds.SP21_Engraver };
        /// <summary>
        /// Setting this false sends every tool to Z and C.
        /// </summary>
        public static bool HasWAxis = true;
    }
}
