/*
 * Rotates a file into a folder of numbered backups: it finds the existing backups named for the
 * app and extension, moves the file in under the next number, and trims the oldest ones once the
 * count passes a limit.
 */
using System.IO;
using System.Linq;

namespace qualelia.Utility
{
    public static class FileBackup
    {
        /// <summary>
        /// Moves <paramref name="file"/>, if it exists, to a numbered backup
        /// "<paramref name="appName"/>.NNNN.ext" in <paramref name="backupFolder"/>. When more than
        /// <paramref name="maxBackups"/> backups exist, the oldest are deleted until
        /// <paramref name="keptBackups"/> remain.
        /// </summary>
        public static void Backup(string file, string backupFolder, string appName, int keptBackups, int maxBackups)
        {
            if (!File.Exists(file))
                return;
            Directory.CreateDirectory(backupFolder);
            string extension = Path.GetExtension(file);
            var backups = Directory.GetFiles(backupFolder, appName + ".*" + extension)
                .Select(f => new { Path = f, Number = BackupNumber(f, appName, extension) })
                .Where(b => b.Number > 0)
                .OrderBy(b => b.Number)
                .ToList();
            // The next number follows the highest existing one, not the count: with backups 0003
            // and 0007, the file becomes 0008.
            int next = backups.Count > 0 ? backups[backups.Count - 1].Number + 1 : 1;
            File.Move(file, Path.Combine(backupFolder, string.Format("{0}.{1:D4}{2}", appName, next, extension)));
            if (backups.Count + 1 > maxBackups)
            {
                // With keptBackups 5, maxBackups 10 and 10 backups already there, 11 now exist, so
                // the 6 oldest are deleted, leaving 4 older backups plus the new one.
                foreach (var old in backups.Take(backups.Count + 1 - keptBackups))
                    File.Delete(old.Path);
            }
        }

        private static int BackupNumber(string path, string appName, string extension)
        {
            string name = Path.GetFileName(path);
            // Takes the text between the "appName." prefix and the extension; text that does not
            // parse, or parses to 0 or less, is left out of both numbering and deletion.
            string number = name.Substring(appName.Length + 1, name.Length - appName.Length - 1 - extension.Length);
            int value;
            return int.TryParse(number, out value) ? value : 0;
        }
    }
}
