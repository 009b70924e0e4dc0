using TorvaRen.Serialization;
using Newtonsoft.Json;

namespace TorvaRen
{
    /// <summary>
    /// Consolidated known values of Tool parameters, which
    /// are provided by the TX.SVG.Tool XRD record.  We
    /// confine ourselves to values commonly seen in regular
    /// printers/cutters.  Exotic and unusual tools will just
    /// waste mental space for us.  Speedy out-of-range checks
    /// are 0 and 22.
    /// </summary>
    [JsonConverter(typeof(UnknownEnumAsZeroSerializer))]
    public enum CommonToolIds
    {
        SP0_Unknown = 0,
        SP1_Pen = 1,
        SP2_Laser = 2,
        SP3_Knife = 3,
        SP4_ElectricKnife = 4,
        SP5_Router = 5,
        SP6_CameraON = 6,
        SP7_LaserPointer = 7,
        SP8_Bevel = 8,
        SP9_SafeTool = 9,
        SP10_Crease = 10,
        SP11_DrivenWheel = 11,
        SP12_AirOscillating = 12,
        SP13_KissCut = 13,
        SP14_TangentialPen = 14,
        SP15_AuxPen = 15,
        SP16_PerfCut = 16,
        SP17_PressCut = 17,
        SP18_Drill = 18,
        SP19_Print = 19,
        SP20_UltraSonic = 20,
        SP21_Engraver = 21,
    }
}
