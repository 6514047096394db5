using System;
using System.IO;

namespace qualelia.CaptureCAM.Config
{
    public static class ClientPath
    {
        /// <summary>
        /// The folder <paramref name="relativePath"/> beside the executable, created when missing.
        /// </summary>
        public static string GetAbsolutePath(string relativePath)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relativePath);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
