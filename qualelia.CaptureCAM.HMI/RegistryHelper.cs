using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;

namespace qualelia.CaptureCAM.HMI
{
    /// <summary>
    /// The settings of the HMI under HKCU\Software\qualelia\garreNix-ScreenCam.
    /// </summary>
    public static class RegistryHelper
    {
        public const string KeyPath = @"Software\qualelia\garreNix-ScreenCam";
        public const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public const int DefaultPortNr = 9690;
        public const int DefaultPdaPortNr = 9691;
        public const int DefaultFramerate = 5;
        private const string CamerasKey = KeyPath + @"\Cameras";
        // Mono's registry is not safe for several threads at once: a read on the UI thread could
        // miss the service port while a pool thread saved the cameras. Each access to the
        // program's own key takes this lock.
        private static readonly object sync = new object();

        public static string GetPassword()
        {
            return Crypt.Decrypt(GetValue("Password", "")) ?? "";
        }

        public static void SetPassword(string password)
        {
            SetValue("Password", string.IsNullOrEmpty(password) ? "" : Crypt.Encrypt(password));
        }

        public static int GetPortNr()
        {
            return GetValue("PortNr", DefaultPortNr);
        }

        public static void SetPortNr(int portNr)
        {
            SetValue("PortNr", portNr);
        }

        public static int GetPdaPortNr()
        {
            return GetValue("PdaPortNr", DefaultPdaPortNr);
        }

        public static void SetPdaPortNr(int portNr)
        {
            SetValue("PdaPortNr", portNr);
        }

        public static bool GetEnablePda()
        {
            return GetValue("EnablePda", 0) != 0;
        }

        public static void SetEnablePda(bool enable)
        {
            SetValue("EnablePda", enable ? 1 : 0);
        }

        public static bool GetDisableAero()
        {
            return GetValue("DisableAero", 0) != 0;
        }

        public static void SetDisableAero(bool disable)
        {
            SetValue("DisableAero", disable ? 1 : 0);
        }

        /// <summary>
        /// True only while the program has never saved its cameras.
        /// </summary>
        public static bool IsFirstRun()
        {
            lock (sync)
            using (var key = Registry.CurrentUser.OpenSubKey(CamerasKey))
            {
                return key == null;
            }
        }

        public static void SaveToRegistry(List<HMICameraInfo> cameras)
        {
            lock (sync)
            {
                Registry.CurrentUser.DeleteSubKeyTree(CamerasKey, false);
                using (var key = Registry.CurrentUser.CreateSubKey(CamerasKey))
                {
                    foreach (var camera in cameras)
                    {
                        using (var camKey = key.CreateSubKey(camera.CameraIndex.ToString()))
                        {
                            camKey.SetValue("Name", camera.CameraName ?? "");
                            camKey.SetValue("DataPort", camera.DataPort);
                            camKey.SetValue("CaptureX", camera.CaptureArea.X);
                            camKey.SetValue("CaptureY", camera.CaptureArea.Y);
                            camKey.SetValue("CaptureWidth", camera.CaptureArea.Width);
                            camKey.SetValue("CaptureHeight", camera.CaptureArea.Height);
                            camKey.SetValue("Framerate", camera.Framerate);
                        }
                    }
                }
            }
        }

        public static void LoadFromRegistry(out List<HMICameraInfo> cameras)
        {
            cameras = new List<HMICameraInfo>();
            lock (sync)
            using (var key = Registry.CurrentUser.OpenSubKey(CamerasKey))
            {
                if (key == null)
                    return;
                foreach (var name in key.GetSubKeyNames())
                {
                    int index;
                    if (!int.TryParse(name, out index))
                        continue;
                    using (var camKey = key.OpenSubKey(name))
                    {
                        cameras.Add(new HMICameraInfo
                        {
                            CameraIndex = index,
                            CameraName = (string)camKey.GetValue("Name", ""),
                            DataPort = (int)camKey.GetValue("DataPort", 0),
                            CaptureArea = new Rectangle((int)camKey.GetValue("CaptureX", 0), (int)camKey.GetValue("CaptureY", 0),
                                (int)camKey.GetValue("CaptureWidth", 0), (int)camKey.GetValue("CaptureHeight", 0)),
                            Framerate = (int)camKey.GetValue("Framerate", DefaultFramerate)
                        });
                    }
                }
            }
            cameras = cameras.OrderBy(c => c.CameraIndex).ToList();
        }

        /// <summary>
        /// Whether the program's value is in the Run key; false when the registry refuses.
        /// </summary>
        public static bool GetAutoStart()
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RunKeyPath))
                {
                    return key?.GetValue(StatusContext.AppName) != null;
                }
            }
            catch (Exception ex) when (ex is SecurityException || ex is UnauthorizedAccessException || ex is IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds or removes the program's value in the Run key; false when the registry refuses.
        /// </summary>
        public static bool SetAutoStart(bool autoStart)
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(RunKeyPath))
                {
                    if (autoStart)
                        key.SetValue(StatusContext.AppName, "\"" + Application.ExecutablePath + "\"");
                    else
                        key.DeleteValue(StatusContext.AppName, false);
                }
                return true;
            }
            catch (Exception ex) when (ex is SecurityException || ex is UnauthorizedAccessException || ex is IOException)
            {
                return false;
            }
        }

        private static T GetValue<T>(string name, T defaultValue)
        {
            lock (sync)
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                object value = key?.GetValue(name);
                return value is T ? (T)value : defaultValue;
            }
        }

        private static void SetValue(string name, object value)
        {
            lock (sync)
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, value);
            }
        }
    }
}
