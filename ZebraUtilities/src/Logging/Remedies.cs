/*
 * Fixed user-facing advice sentences that are passed along with logged errors, as
 * TypeNameSerializationBinder does with DevReport.
 */
namespace ZebraUtilities.Logging
{
    public static class Remedies
    {

        /// <summary>
        /// TypeNameSerializationBinder uses this for type-name collisions and for type names it
        /// cannot find.
        /// </summary>
        public const string DevReport = "Please Report to developers.";
        public const string SimplifyGeometry = "Please simplify your geometry.";
        public const string DevReportFile = "Please send this file to the developers for investigation.";
        public const string ContainmentRemedy = "Please simplify your geometry. Try to ensure no curves overlap.";
        public const string ReloadZebra = "Please close and reload ZebraCut";
        /// <summary>
        /// This is the only remedy that names a specific command and gives the cuttable coordinate
        /// range, so its wording depends on both staying as described.
        /// </summary>
        public const string MoveGeometryToMachine = "Please move your geometry into the area your machine can cut - the MoveToMachinePosition command will do this. The cuttable areas is from (0,0,0) to (x,Ymax,Zmax) where X is either the length of your machine or infinity if your machine supports framing.";

        /// <summary>
        /// The remedies from here on point the user to settings, earlier messages, file paths or
        /// the machine connection rather than to geometry.
        /// </summary>
        public const string CheckYourProcessLibrary = "Please check your Process Library";
        public const string CheckEarlierErrors = "Please check earlier errors";
        public const string CheckFilePathAccessible = "Please check the specified file path is correct and accessible in windows explorer.";
        public const string CheckMachineConnection = "Please check the machine and CutPilot are ready and connected.";
    }
}
