/*
 * Makes and restores zip backups of the settings folder. AutoBackup calls SaveBackup at most once
 * per calendar day and prunes old zips. SaveBackup saves the registry, then zips the settings
 * root. ExtractAndLoadBackup takes a safety backup, replaces the target folder with the zip's
 * contents and finds the registry JSON inside. It passes that file to LoadBackup, which swaps
 * ZebraFileTypeRegistry.Instance. Most failures are logged rather than thrown, though LoadBackup
 * has no catch of its own.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EvteTro.Logging;
using Serilog;

namespace EvteTro.DISerialization.ZebraBackup
{
    public static class ZebraSettingsBackup
    {
        public static void AutoBackup()
        {
            try
            {
                // CreateDirectory also returns an existing folder, so this works on first run. The
                // list is ordered newest first.
                var files = Directory.CreateDirectory(ZebraFileTypeRegistry.Instance.GetDirectoryForText("ZebraSettingsBackup"))
                    .GetFiles("*.zip")
                    .OrderByDescending(f => f.LastWriteTime).ToList();
                var recentFile = files.FirstOrDefault();
                // Example: the newest zip was written yesterday at 23:59 and it is now 00:01, so
                // the dates differ and a backup is made.
                if (recentFile == null || DateTime.Now.Date != recentFile.LastWriteTime.Date)
                {
                    SaveBackup();
                }
                // The listing was taken before any new save, so the newest zip just written is not
                // counted. With 105 zips listed, the 5 oldest are deleted.
                foreach (var fileInfo in files.Skip(100))
                {
                    File.Delete(fileInfo.FullName);
                }
            }
            catch (Exception e)
            {
                Log.Logger.RError(nameof(ZebraSettingsBackup), e, "Automatic Backup failed",
                    "Please Report to developers.");
            }
        }

        public static bool SaveBackup(string filename = null)
        {
            var registry = ZebraFileTypeRegistry.Instance;
            // If the registry fails to save, no zip is made and false is returned.
            if (!registry.Save())
            {
                Log.Logger.RError(nameof(ZebraSettingsBackup), "Failed to save backup - registry failed to save",
                    "Please Report to developers.");
                return false;
            }

            if (filename == null)
            {
                // The round-trip "o" format contains ':' and '.', which are replaced with '-' so
                // the stamp is usable in a file name.
                var timeStamp = DateTime.Now.ToString("o").Replace(":", "-").Replace(".", "-");

                filename =
                    registry.GetDirectoryForText("ZebraSettingsBackup") + "\\" +
                    timeStamp + ".zip";
            }

            try
            {
                Log.Information("Creating Backup of {SettingsRoot} to {BackupPath}", registry.SettingsRoot(), filename);
                // GetDirectoryName gives null for a root path. That throws here and is reported
                // below as a failed backup.
                Directory.CreateDirectory(Path.GetDirectoryName(filename) ??
                                          throw new ArgumentNullException(nameof(filename)));
                // CreateFromDirectory throws if the zip already exists, and the catch below turns
                // that into a false return.
                ZipFile.CreateFromDirectory(registry.SettingsRoot(), filename);
                Log.Information("Saved Backup of {SettingsRoot} to {BackupPath}", registry.SettingsRoot(), filename);
                return true;
            }
            catch (Exception e)
            {
                Log.Logger.RError(nameof(ZebraSettingsBackup), e, "Failed to save backup",
                    "Please Report to developers.");
                return false;
            }
        }

        public static void ExtractAndLoadBackup(string zipPath, string savePath, bool overwrite)
        {
            try
            {
                // Only the folder part of savePath is used, and the whole folder is treated as the
                // restore target.
                var saveFolder = Path.GetDirectoryName(savePath);

                if (saveFolder == null || !File.Exists(zipPath))
                {
                    Log.Logger.RError(nameof(ZebraSettingsBackup), "Bad file paths",
                        "Please check your backup and save location exist.");
                    return;
                }

                if (!Directory.Exists(saveFolder))
                {
                    Directory.CreateDirectory(saveFolder);
                }

                // Without overwrite, the target must be empty, either just created or already
                // bare.
                if (!overwrite)
                {
                    if (Directory.GetDirectories(saveFolder).Any() || Directory.GetFiles(saveFolder).Any())
                    {
                        Log.Logger.RError(nameof(ZebraSettingsBackup), "Extract location not empty.",
                            "You must extract to a clean directory.");
                        return;
                    }
                }

                // Overwriting clears the folder: without a safety copy of the current settings, stop.
                if (!SaveBackup() && overwrite)
                {
                    return;
                }
                // This is reached with overwrite false even if the safety backup failed, because
                // the folder was checked empty. The delete removes the folder itself, and the
                // extraction creates it again.
                Log.Information("Clearing Directory {extractDirectory}", saveFolder);
                Directory.Delete(saveFolder, true);
                Log.Information("Extracting to Directory {extractDirectory}", saveFolder);
                ZipFile.ExtractToDirectory(zipPath, saveFolder);

                // Only top-level .json files are searched. The match needs a line containing
                // "$type": "ZebraFileTypeRegistry" with exactly that spacing. Each candidate is
                // read in full.
                var fileRegistry = Directory.GetFiles(saveFolder, "*.json")
                    .FirstOrDefault(f => File.ReadAllLines(f).Any(l => l.Contains("\"$type\": \"ZebraFileTypeRegistry\"")));
                if (fileRegistry == null)
                {
                    Log.Logger.RError(nameof(ZebraSettingsBackup), "Could not find Zebra File Type Registry within Zip",
                        "Please check your zip file.");
                    return;
                }

                LoadBackup(fileRegistry);
            }
            catch (Exception e)
            {
                Log.Logger.RError(nameof(ZebraSettingsBackup), e, "Failed to load Backup", "Please Report to developers.");
            }
        }

        public static void LoadBackup(string filename)
        {
            var registry = ZebraSerialization.Instance.Load<ZebraFileTypeRegistry>(filename);

            if (registry == null)
            {
                Log.Logger.RError(nameof(ZebraSettingsBackup),
                    "Failed to load Backup from {ZebraFileTypeRegistry}",
                    "Please check the specified file path is correct and accessible in windows explorer.", filename);
                return;
            }

            registry.ValidateDictionaries();
            // Assigning the singleton is what makes the restored settings active for later users
            // of Instance.
            ZebraFileTypeRegistry.Instance = registry;
            Log.Information("Successfully loaded backup {ZebraFileTypeRegistry}", filename);
        }
    }
}
