/*
 * Declares the backup zip file type under the "ZebraSettingsBackup" key, which ZebraSettingsBackup
 * uses to find its folder, marked as not a setting and offered as the single registration.
 */
using System.Collections.Generic;

namespace EvteTro.DISerialization.ZebraBackup
{
    public class ZebraSettingsBackupFileTypeRegistration : IZebraTextFileRegistration, IZebraExtendable
    {
        public static readonly ZebraTextFileType Registration = new ZebraTextFileType(
            "ZebraSettingsBackup", @"Backups\ZebraCut", ".zip",
            "Backup Zip|*.zip", isSetting: false);

        public IEnumerable<ZebraTextFileType> GetRegistrations()
        {
            yield return Registration;
        }
    }
}
