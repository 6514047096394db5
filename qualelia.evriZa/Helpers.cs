using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using Ionic.Zip;
using System.Xml.XPath;
using qualelia.CaptureCAM;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.evriZa
{
    public static class Helpers
    {
        private static bool IsOSVistaOrLater()
        {
            OperatingSystem os = System.Environment.OSVersion;
            return (os.Platform == PlatformID.Win32NT) && (os.Version.Major >= 6);
        }

        internal static void GetSystemInformation(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("SystemInformation");

            xmlWriter.WriteElementString("Date", DateTime.Now.ToString());

            WriteOSVersion(xmlWriter);
            xmlWriter.WriteElementString("CLRVersion", System.Environment.Version.ToString());
            xmlWriter.WriteElementString("NETVersion", GetInstalledDotNetVersion());
            xmlWriter.WriteElementString("CurrentUser", System.Environment.UserName);
            xmlWriter.WriteElementString("PCName", System.Environment.MachineName);

            AddLicenseInfo(xmlWriter);
            AddQualeliaProductsVersionInfo(xmlWriter);

            xmlWriter.WriteStartElement("CPUs");
            xmlWriter.WriteAttributeString("Count", System.Environment.ProcessorCount.ToString());
            RegistryKey machKeyRoot = null;
            RegistryKey cpuKey = null;
            try
            {
                // If this key is missing, the OpenSubKey call on it inside the loop throws. The
                // catch then ends the CPU list early, and the CPUs element is still closed below.
                machKeyRoot = Registry.LocalMachine.OpenSubKey("Hardware\\Description\\System\\CentralProcessor", false);
                for (int i = 0; i < System.Environment.ProcessorCount; ++i)
                {
                    // "?" is written when the per-CPU subkey is missing. If the key exists but has
                    // no name value, the element is written empty.
                    string processorName = "?";
                    cpuKey = machKeyRoot.OpenSubKey(i.ToString());
                    if (cpuKey != null)
                    {
                        processorName = cpuKey.GetValue("ProcessorNameString") as string;
                        if (!String.IsNullOrEmpty(processorName))
                            processorName = processorName.Trim();
                        cpuKey.Close();
                    }
                    xmlWriter.WriteElementString("CPU_" + i, processorName);
                }
            }
            catch (System.Exception) //in case of trouble, do not break
            { }

            // cpuKey can still be open here if an exception happened between opening it and
            // closing it in the loop. Closing an already-closed key again is harmless.
            if (cpuKey != null)
                cpuKey.Close();
            if (machKeyRoot != null)
                machKeyRoot.Close();

            xmlWriter.WriteEndElement(); //CPUs

            // The WMI dump only runs when the platform is Win32NT and the major version is 6 or
            // higher.
            if (IsOSVistaOrLater()) //WMI is only supported on Vista and newer. Skip it on older systems
            {
                DumpWMIInfo(xmlWriter, "Win32_BaseBoard", "Motherboard", false);
                DumpWMIInfo(xmlWriter, "Win32_BIOS", "BIOS", false);
                DumpWMIInfo(xmlWriter, "Win32_Processor", "Processor", false);
                DumpWMIInfo(xmlWriter, "Win32_PhysicalMemory", "PhysicalMemory", false);
                DumpWMIInfo(xmlWriter, "Win32_VideoController", "Graphics", false);
                // This is the only single-object path; the "@" key selects the class's singleton
                // instance, not a query over the whole class.
                DumpWMIInfo(xmlWriter, "Win32_OperatingSystem=@", "OperatingSystem", true);
                DumpWMIInfo(xmlWriter, "Win32_NetworkAdapter", "NetworkAdapter", false);
                DumpWMIInfo(xmlWriter, "Win32_NetworkAdapterConfiguration", "NetworkAdapterConfiguration", false);
                DumpWMIInfo(xmlWriter, "Win32_DiskDrive", "DiskDrive", false);
                DumpWMIInfo(xmlWriter, "Win32_DiskPartition", "DiskPartition", false);
                DumpWMIInfo(xmlWriter, "Win32_LogicalDisk", "LogicalDisk", false);
                DumpWMIInfo(xmlWriter, "Win32_CodecFile", "CodecFile", false);
            }

            Process[] processes = Process.GetProcesses();
            if (processes != null)
            {
                xmlWriter.WriteStartElement("Processes");
                xmlWriter.WriteAttributeString("Count", processes.Length.ToString());
                foreach (Process p in processes)
                {
                    xmlWriter.WriteStartElement("Process");
                    // This outer try covers the attribute reads, which throw for processes that
                    // have exited or cannot be accessed. The Process element is still closed
                    // below, so the XML stays balanced.
                    try
                    {
                        xmlWriter.WriteAttributeString("Responding", p.Responding.ToString());
                        xmlWriter.WriteAttributeString("Handles", p.HandleCount.ToString());
                        xmlWriter.WriteAttributeString("Threads", p.Threads == null ? "0" : p.Threads.Count.ToString());
                        xmlWriter.WriteAttributeString("Name", p.ProcessName);
                        xmlWriter.WriteAttributeString("Id", p.Id.ToString());

                        // StartTime has its own catch because it often fails for system processes
                        // while the other properties can still be read.
                        try
                        {
                            xmlWriter.WriteElementString("StartTime", p.StartTime.ToString());
                        }
                        catch (System.Exception)
                        { }

                        xmlWriter.WriteStartElement("CPUTimes");
                        try
                        {
                            xmlWriter.WriteElementString("User", p.UserProcessorTime.ToString());
                            xmlWriter.WriteElementString("Privileged", p.PrivilegedProcessorTime.ToString());
                            xmlWriter.WriteElementString("Total", p.TotalProcessorTime.ToString());
                        }
                        catch (System.Exception) //in case access violation, etc
                        { }
                        // The CPUTimes element is always closed, even when reading the times
                        // failed; it then holds only the values written before the error, or none.
                        xmlWriter.WriteEndElement(); //if there is an error, just write an empty element

                        xmlWriter.WriteStartElement("Memory");
                        try
                        {
                            xmlWriter.WriteElementString("Private", p.PrivateMemorySize64.ToString());
                            xmlWriter.WriteElementString("Virtual", p.VirtualMemorySize64.ToString());
                            xmlWriter.WriteElementString("PeakVirtual", p.PeakVirtualMemorySize64.ToString());
                            xmlWriter.WriteElementString("Paged", p.PagedMemorySize64.ToString());
                            xmlWriter.WriteElementString("PeakPaged", p.PeakPagedMemorySize64.ToString());
                            xmlWriter.WriteElementString("WorkingSet", p.WorkingSet64.ToString());
                            xmlWriter.WriteElementString("PeakWorkingSet", p.PeakWorkingSet64.ToString());
                            xmlWriter.WriteElementString("NonPagedSystem", p.NonpagedSystemMemorySize64.ToString());
                            xmlWriter.WriteElementString("PagedSystem", p.PagedSystemMemorySize64.ToString());
                        }
                        catch (System.Exception) //in case access violation, etc
                        { }
                        // The same rule applies to Memory: the element is closed even if only some
                        // of its values were written.
                        xmlWriter.WriteEndElement();
                    }
                    catch (System.Exception) //in case access violation, etc
                    { }
                    xmlWriter.WriteEndElement(); //Process
                }
                xmlWriter.WriteEndElement(); //Processes
            }

            IDictionary variables = Environment.GetEnvironmentVariables();
            if (variables != null)
            {
                xmlWriter.WriteStartElement("EnvironmentVariables");
                foreach (DictionaryEntry de in variables)
                {
                    xmlWriter.WriteStartElement("Variable");
                    // Keys and values are cast with as string, so a null result here leaves the
                    // attribute out.
                    xmlWriter.WriteAttributeString("Name", de.Key as string);
                    xmlWriter.WriteAttributeString("Value", de.Value as string);
                    xmlWriter.WriteEndElement(); //Variable
                }

                xmlWriter.WriteEndElement(); //EnvironmentVariables
            }

            DriveInfo[] drives = DriveInfo.GetDrives();
            if (drives != null)
            {
                xmlWriter.WriteStartElement("DiskDrives");
                foreach (DriveInfo d in drives)
                {
                    xmlWriter.WriteStartElement("Disk");
                    // Most DriveInfo members throw for drives that are not ready. Name and Ready
                    // are written first, so they still appear for those drives.
                    try
                    {
                        xmlWriter.WriteAttributeString("Name", d.Name);
                        xmlWriter.WriteAttributeString("Ready", d.IsReady.ToString());
                        xmlWriter.WriteElementString("VolumeLabel", d.VolumeLabel);
                        xmlWriter.WriteElementString("DriveType", d.DriveType.ToString());
                        xmlWriter.WriteElementString("DriveFormat", d.DriveFormat);
                        xmlWriter.WriteElementString("RootDirectory", d.RootDirectory.ToString());
                        xmlWriter.WriteElementString("TotalSize", d.TotalSize.ToString());
                        xmlWriter.WriteElementString("TotalFreeSpace", d.TotalFreeSpace.ToString());
                        xmlWriter.WriteElementString("AvailableFreeSpace", d.AvailableFreeSpace.ToString());
                    }
                    catch (System.Exception) //in case access violation, diskette drive not formatted etc
                    { }
                    xmlWriter.WriteEndElement(); //Disk
                }
                xmlWriter.WriteEndElement(); //DiskDrives
            }
            
            xmlWriter.WriteEndElement(); //SystemInformation
        }

        /// <summary>
        /// When bSingle is true, one object is read from the given WMI path and written under
        /// friendlyName. Otherwise a SELECT over the class writes one friendlyName element per
        /// result inside friendlyName + "List", with Index counting up from 0. Nothing here catches
        /// a WMI or write failure, so any error goes back to GetSystemInformation.
        /// </summary>
        private static void DumpWMIInfo(XmlWriter xmlOut, String wmiPath, String friendlyName, bool bSingle)
        {
            if (bSingle)
            {
                xmlOut.WriteStartElement(friendlyName);
                ManagementObject os = new ManagementObject(new ManagementScope(@"\\.\root\cimv2"),
                                                           new ManagementPath(wmiPath),
                                                           new ObjectGetOptions());
                DumpWMIObject(xmlOut, os);
            }
            else
            {
                xmlOut.WriteStartElement(friendlyName + "List");
                int id = 0;
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "root\\CIMV2", "SELECT * FROM " + wmiPath);
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    xmlOut.WriteStartElement(friendlyName);
                    xmlOut.WriteAttributeString("Index", id.ToString());
                    ++id;
                    DumpWMIObject(xmlOut, queryObj);
                    xmlOut.WriteEndElement();
                }
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Writes each WMI property of the object as a child element named after the property. A
        /// null object writes nothing.
        /// </summary>
        private static void DumpWMIObject(XmlWriter xmlOut, ManagementObject mo)
        {
            if (mo == null)
                return;
            foreach (PropertyData prop in mo.Properties)
            {
                // Properties with no value write no element at all.
                if (prop.Value == null)
                    continue;
                if (prop.IsArray)
                {
                    if (prop.Name == "BiosCharacteristics")
                    {
                        // BiosCharacteristics is expected as ushort[]. Each code is turned into
                        // text, and codes with no text (BiosFeatureToString returns null) are left
                        // out of the output.
                        ushort[] featureCodes = prop.Value as ushort[];
                        if (featureCodes != null)
                        {
                            foreach (ushort featureCode in featureCodes)
                            {
                                string feature = BiosFeatureToString(featureCode);
                                if (!String.IsNullOrEmpty(feature))
                                    SafeWriteElementString(xmlOut, "BiosCharacteristic", feature);
                            }
                        }
                    }
                    else if (prop.Type == CimType.String) //array of strings
                    {
                        // Each string in the array becomes its own element, all sharing the
                        // property name.
                        foreach (string line in prop.Value as string[])
                        {
                            SafeWriteElementString(xmlOut, prop.Name, line);
                        }
                    }
                    else if (prop.Type == CimType.UInt16) //array of shorts
                    {
                        StringBuilder sb = new StringBuilder();
                        // The ushort values are joined with a space after each one. Example: {3,
                        // 7} gives "3 7 ".
                        foreach (int i in prop.Value as ushort[])
                        {
                            sb.AppendFormat("{0} ", i);
                        }
                        SafeWriteElementString(xmlOut, prop.Name, sb.ToString());
                    }
                }
                else //normal scalar property
                    SafeWriteElementString(xmlOut, prop.Name, Convert.ToString(prop.Value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes one element. Only characters with code 0 to 10 are rewritten first; any other
        /// character the XmlWriter rejects still throws here and is wrapped.
        /// </summary>
        private static void SafeWriteElementString(XmlWriter xmlOut, string name, string value)
        {
            try
            {
                //check if value contains control chars
                if (!String.IsNullOrEmpty(value))
                {
                    char[] chars = value.ToCharArray();
                    foreach (char c in chars)
                    {
                        // Any character with code 10 or below sends the whole string through
                        // SanitizeString. The loop stops at the first such character because
                        // SanitizeString rewrites all of them in one pass.
                        if (c <= 10)
                        {
                            value = SanitizeString(value);
                            break;
                        }
                    }
                }
                xmlOut.WriteElementString(name, value);
            }
            catch (System.Exception ex)
            {
                // The name and the value (sanitized if that happened) go into the message, so the
                // exception says which property could not be written. Nothing in DumpWMIObject
                // catches this exception.
                throw new Exception("Failed to write Name=" + name + " Value=" + value, ex);
            }
        }

        /// <summary>
        /// Replaces every character with code 0 to 10 by the text CHAR_&lt;code&gt;; other
        /// characters pass through unchanged. Example: "A\tB" becomes "ACHAR_9B". Codes 11 and up,
        /// including carriage return (13), are left as they are.
        /// </summary>
        private static string SanitizeString(string s)
        {
            StringBuilder sb = new StringBuilder();
            char[] chars = s.ToCharArray();
            foreach (char c in chars)
            {
                if (c <= 10)
                    sb.Append(String.Format("CHAR_{0}", (int)c));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the .NET 4.x Version and Release values and adds a label from the Release
        /// threshold table. Example: Release 379893 gives "&lt;Version&gt; (379893: 4.5.2 or
        /// later)". A Release value below 378389 gets no label. If the key is missing, the result
        /// is "? (not found)".
        /// </summary>
        private static string GetInstalledDotNetVersion()
        {
            try
            {
                string ver = "? (not found)";
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
                if (key != null)
                {
                    ver = key.GetValue("Version", ver).ToString();
                    uint release = Convert.ToUInt32(key.GetValue("Release", 0));
                    if (release != 0)
                    {
                        ver += " (" + release.ToString();
                        // The thresholds are checked from highest to lowest, so the first match is
                        // the highest one the value reaches.
                        if (release >= 381029)
                            ver += ": 4.6 preview or later";
                        else if (release >= 379893)
                            ver += ": 4.5.2 or later";
                        else if (release >= 378675)
                            ver += ": 4.5.1 or later";
                        else if (release >= 378389)
                            ver += ": 4.5 or later";
                        ver += ")";
                    }

                    key.Close();
                }
                return ver;
            }
            catch (System.Exception ex)
            {
                return "? (" + ex.Message + ")";
            }
        }

        private static void WriteOSVersion(XmlWriter xmlWriter)
        {
            try
            {
                xmlWriter.WriteElementString("OSVersion", String.Format("{0} ({1})", System.Environment.OSVersion.VersionString,
                    System.Environment.Is64BitOperatingSystem ? "x64" : "x86"));

                ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2",
                                                              "SELECT * FROM Win32_OperatingSystem");

                foreach (ManagementObject queryObj in query.Get())
                {
                    xmlWriter.WriteElementString("OSName", Convert.ToString(queryObj.GetPropertyValue("Caption")));

                    // OSLanguage is a numeric locale ID that is turned into an English culture
                    // name. An unknown ID throws, and the catch below then skips only this part.
                    CultureInfo ci = new CultureInfo((int)Convert.ToUInt32(queryObj.GetPropertyValue("OSLanguage")));
                    xmlWriter.WriteElementString("OSLanguage", ci.EnglishName);
                }
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Asks the local CCDiagnosticsClient for dongle and licence data. Any failure, including
        /// the server not being reachable, writes a single Dongle element saying no information is
        /// available. Either way the LicenseInfo element is closed before the client is closed.
        /// </summary>
        private static void AddLicenseInfo(XmlWriter writer)
        {
            writer.WriteStartElement("LicenseInfo");

            CCDiagnosticsClient client = new CCDiagnosticsClient("127.0.0.1");
            try
            {
                client.Open();
                LicenseInfo info = client.GetLicenseInfo();
                // If the dongle is not available, only the Dongle element is written.
                if (info.DongleAvailable)
                {
                    writer.WriteElementString("Dongle", "Connected");
                    writer.WriteElementString("SerialNumber", info.SerialNr);
                    writer.WriteElementString("HWId", info.HwID);
                    writer.WriteElementString("Customer", info.Customer);
                    if (info.EupCC > 0)
                        writer.WriteElementString("EUP", LicenseInfo.DaysToDateTime(info.EupCC).ToShortDateString());
                    else
                        writer.WriteElementString("EUP", "None");
                    // TimeLimit is counted in days from today. Example: 30 gives today's date plus
                    // 30 days.
                    int expiration = info.TimeLimit;
                    if (expiration > 0)
                    {
                        DateTime valid = DateTime.Today.AddDays(expiration);
                        writer.WriteElementString("ExpirationTime", valid.ToShortDateString());
                    }
                    else
                        writer.WriteElementString("ExpirationTime", "None");

                    writer.WriteStartElement("Options");
                    if (info.WibuOptions != null)
                    {
                        foreach (var opt in info.WibuOptions)
                        {
                            // Options with a quantity of 0 or less are left out.
                            if (opt.Quantity > 0)
                            {
                                string optDescription;
                                switch (opt.Id)
                                {
                                case 0:
                                    optDescription = "Recording cameras";
                                    break;
                                case 1:
                                    optDescription = "GigE cameras";
                                    break;
                                case 3:
                                    optDescription = "Fps";
                                    break;
                                case 4:
                                    optDescription = "Virtual cameras";
                                    break;
                                case 5:
                                    optDescription = "Display-only cameras";
                                    break;
                                case 6:
                                    optDescription = "Live streams";
                                    break;
                                case 7:
                                    optDescription = "qualeliaPDA connections";
                                    break;
                                case 8:
                                    optDescription = "RTSP server";
                                    break;
                                case 9:
                                    optDescription = "Language Chinese";
                                    break;
                                case 10:
                                    optDescription = "Language Italian";
                                    break;
                                case 11:
                                    optDescription = "Language Russian";
                                    break;
                                case 12:
                                    optDescription = "Language Spanish";
                                    break;
                                case 13:
                                    optDescription = "Language Portuguese";
                                    break;
                                case 14:
                                    optDescription = "Language Turkish";
                                    break;
                                case 15:
                                    optDescription = "Language Korean";
                                    break;
                                case 16:
                                    optDescription = "Language Japanese";
                                    break;
                                default:
                                    // Ids with no text here come out as "Option" followed by the
                                    // number, for example "Option2".
                                    optDescription = "Option" + opt.Id;
                                    break;
                                }
                                writer.WriteStartElement("Option");
                                writer.WriteAttributeString("Description", optDescription);
                                writer.WriteAttributeString("Value", opt.Quantity.ToString());
                                if (opt.DemoDays > 0)
                                    writer.WriteAttributeString("ExpirationTime", LicenseInfo.DaysToDateTime(opt.DemoDays).ToShortDateString());
                                writer.WriteEndElement(); //Option
                            }
                        }
                    }
                    writer.WriteEndElement(); //Options
                }
                else
                    writer.WriteElementString("Dongle", "Not connected");
            }
            catch (System.Exception)
            {
                writer.WriteElementString("Dongle", "No information available - garreNix server not found on localhost");
            }
            writer.WriteEndElement(); //LicenseInfo
            client.SafeClose();
        }
        
        private static void AddQualeliaProductsVersionInfo(XmlWriter writer)
        {
            writer.WriteStartElement("QualeliaProducts");

            // The version is taken once from this uninstall key and written for each component
            // value that is present, so all listed components show the same version.
            RegistryKey cc = OpenRegistryKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\garreNix-CAM", false);
            if (cc != null)
            {
                string ver = cc.GetValue("DisplayVersion") as string;
                if (ver != null)
                {
                    if (cc.GetValue("Player") != null)
                    {
                        writer.WriteStartElement("Product");
                        writer.WriteAttributeString("Name", "garreNix Player");
                        writer.WriteAttributeString("Version", ver);
                        writer.WriteEndElement();
                    }
                    if (cc.GetValue("Manager") != null)
                    {
                        writer.WriteStartElement("Product");
                        writer.WriteAttributeString("Name", "garreNix Manager");
                        writer.WriteAttributeString("Version", ver);
                        writer.WriteEndElement();
                    }
                    if (cc.GetValue("Server") != null)
                    {
                        writer.WriteStartElement("Product");
                        writer.WriteAttributeString("Name", "garreNix Server");
                        writer.WriteAttributeString("Version", ver);
                        writer.WriteEndElement();
                    }
                    if (cc.GetValue("Encoder") != null)
                    {
                        writer.WriteStartElement("Product");
                        writer.WriteAttributeString("Name", "garreNix Encoder");
                        writer.WriteAttributeString("Version", ver);
                        writer.WriteEndElement();
                    }
                    if (cc.GetValue("MachineVision") != null)
                    {
                        writer.WriteStartElement("Product");
                        writer.WriteAttributeString("Name", "garreNix Machine Vision");
                        writer.WriteAttributeString("Version", ver);
                        writer.WriteEndElement();
                    }
                }
                cc.Close();
            }

            LogQualeliaProductVersion(writer, "qualeliaAnalyzer", "qualeliaAnalyzer", true);
            LogQualeliaProductVersion(writer, "qualeliaPDA", "qualeliaPDA", false);
            LogQualeliaProductVersion(writer, "garreNix-ScreenCam", "garreNix", false);
            LogQualeliaProductVersion(writer, "qualeliaHD Server", "qualelia Historical Data", false);
            LogQualeliaProductVersion(writer, "qualeliaDatCoordinator", "qualeliaDatCoordinator", false);
            LogQualeliaProductVersion(writer, "qualeliaDatManager", "qualeliaDatManager", false);
            LogQualeliaProductVersion(writer, "qualeliaLicenseService V2", "qualeliaLicenseService-V2", false);
            LogQualeliaProductVersion(writer, "qualeliaDongleViewer", "qualeliaDongleViewer", false);
            LogQualeliaProductVersion(writer, "qualeliaLogic", "qualeliaLogicV5", false);

            try
            {
                // using closes the key even when reading the version info below throws.
                using (RegistryKey logicKey = OpenRegistryKey("Software\\qualelia\\qualeliaLogic", false))
                if (logicKey != null)
                {
                    string path = logicKey.GetValue("Path") as string;
                    if (path != null && Directory.Exists(path))
                    {
                        path = Path.Combine(path, "qualeliaLogicServerUi.exe");
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
                        if (fvi.FileVersion != null)
                        {
                            writer.WriteStartElement("Product");
                            writer.WriteAttributeString("Name", "qualeliaLogic");
                            writer.WriteAttributeString("Version", fvi.FileVersion);
                            writer.WriteEndElement();
                        }
                    }
                    logicKey.Close();
                }
            }
            catch (System.Exception)
            { }

            try
            {
                // The first pass reads the default ClassesRoot view and is labelled 32 bit. The
                // second pass opens the 64-bit view, and only on a 64-bit OS. Only the key opened
                // in the second pass is closed, because Registry.ClassesRoot is a shared static
                // key.
                for (int i = 0; i < 2; ++i)
                {
                    RegistryKey classesRootKey = null;
                    if (i == 0)
                        classesRootKey = Registry.ClassesRoot;
                    else if (Environment.Is64BitOperatingSystem)
                        classesRootKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                    else
                        break;

                    RegistryKey inprocServerKey = classesRootKey.OpenSubKey("CLSID\\{98AE4E1A-BA50-4325-AF7F-B491CADD4F0A}\\InprocServer32", false);
                    if (inprocServerKey != null)
                    {
                        // The empty value name reads the key's default value, which holds the DLL
                        // path.
                        string path = inprocServerKey.GetValue("") as string;
                        if (path != null && File.Exists(path))
                        {
                            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
                            if (fvi.FileVersion != null)
                            {
                                writer.WriteStartElement("Product");
                                writer.WriteAttributeString("Name", "qualeliaFiles PRO " + (i == 0 ? "32 bit" : "64 bit"));
                                writer.WriteAttributeString("Version", fvi.FileVersion);
                                writer.WriteEndElement();
                            }
                        }
                        inprocServerKey.Close();
                    }
                    if (i != 0)
                        classesRootKey.Close();
                }
            }
            catch (System.Exception)
            { }

            //qualeliaLicenseService special log
            try
            {
                RegistryKey licstKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\services\\qualeliaLicenseService", false);
                if (licstKey != null)
                {
                    string path = licstKey.GetValue("ImagePath") as string;
                    if (path != null)
                    {
                        // The service ImagePath may be quoted, so the quotes are removed before
                        // the File.Exists check. A path that carries arguments still fails that
                        // check and is skipped.
                        path = path.Replace("\"", "");
                        if (File.Exists(path))
                        {
                            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
                            if (fvi.FileVersion != null)
                            {
                                writer.WriteStartElement("Product");
                                writer.WriteAttributeString("Name", "qualeliaLicenseService");
                                writer.WriteAttributeString("Version", fvi.FileVersion);
                                writer.WriteEndElement();
                            }
                        }
                    }
                    licstKey.Close();
                }
            }
            catch (System.Exception)
            { }

            writer.WriteEndElement(); //QualeliaProducts
        }

        private static void LogQualeliaProductVersion(XmlWriter writer, string productName, string keyName, bool bSearchInUserKeys)
        {
            RegistryKey key = OpenRegistryKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + keyName, bSearchInUserKeys);
            if (key != null)
            {
                string ver = key.GetValue("DisplayVersion") as string;
                if (ver != null)
                {
                    writer.WriteStartElement("Product");
                    writer.WriteAttributeString("Name", productName);
                    writer.WriteAttributeString("Version", ver);
                    writer.WriteEndElement();
                }
                key.Close();
            }
        }

        /// <summary>
        /// Looks in LocalMachine first. When bSearchInUserKeys is true, each loaded user hive is
        /// then tried in enumeration order, and the first hit wins. Any exception gives null. The
        /// caller owns the returned key and must close it.
        /// </summary>
        private static RegistryKey OpenRegistryKey(string keyName, bool bSearchInUserKeys)
        {
            try
            {
                RegistryKey res = Registry.LocalMachine.OpenSubKey(keyName, false);
                if (res != null)
                    return res;
                else if (bSearchInUserKeys)
                {
                    foreach (string subKey in Registry.Users.GetSubKeyNames())
                    {
                        res = Registry.Users.OpenSubKey(subKey + "\\" + keyName, false);
                        if (res != null)
                            return res;
                    }
                }
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Divides by 1024 while the value is above 1024, for up to four steps, and sets the
        /// matching unit name. Example: 1536 gives 1.5 with "KB"; exactly 1024 stays 1024 "bytes".
        /// </summary>
        private static double GetSizeInXBytes(long sizeInBytes, ref string sizeName)
        {
            double res = sizeInBytes;
            sizeName = "bytes";
            if (res > 1024)
            {
                res /= 1024;
                sizeName = "KB";
            }
            if (res > 1024)
            {
                res /= 1024;
                sizeName = "MB";
            }
            if (res > 1024)
            {
                res /= 1024;
                sizeName = "GB";
            }
            if (res > 1024)
            {
                res /= 1024;
                sizeName = "TB";
            }
            return res;
        }

        // http://www.microsoft.com/whdc/system/bus/firmware/smbios_def.mspx
        static string BiosFeatureToString(ushort feature)
        {
            string res = null;
            switch (feature)
            {
                case 4:
                    res = "ISA is supported"; break;
                case 5:
                    res = "MCA is supported"; break;
                case 6:
                    res = "EISA is supported"; break;
                case 7:
                    res = "PCI is supported"; break;
                case 8:
                    res = "PC Card (PCMCIA) is supported"; break;
                case 9:
                    res = "Plug and Play is supported"; break;
                case 10:
                    res = "APM is supported"; break;
                case 11:
                    res = "BIOS is Upgradeable (Flash)"; break;
                case 12:
                    res = "BIOS shadowing is allowed"; break;
                case 13:
                    res = "VL-VESA is supported"; break;
                case 14:
                    res = "ESCD support is available"; break;
                case 15:
                    res = "Boot from CD is supported"; break;
                case 16:
                    res = "Selectable Boot is supported"; break;
                case 17:
                    res = "BIOS ROM is socketed"; break;
                case 18:
                    res = "Boot From PC Card (PCMCIA) is supported"; break;
                case 19:
                    res = "EDD (Enhanced Disk Drive) Specification is supported"; break;
                case 20:
                    res = "Int 13h - Japanese Floppy for NEC 9800 1.2mb (3.5, 1k Bytes/Sector, 360 RPM) is supported"; break;
                case 21:
                    res = "Int 13h - Japanese Floppy for Toshiba 1.2mb (3.5, 360 RPM) is supported"; break;
                case 22:
                    res = "Int 13h - 5.25 / 360 KB Floppy Services are supported"; break;
                case 23:
                    res = "Int 13h - 5.25 /1.2MB Floppy Services are supported"; break;
                case 24:
                    res = "Int 13h - 3.5 / 720 KB Floppy Services are supported"; break;
                case 25:
                    res = "Int 13h - 3.5 / 2.88 MB Floppy Services are supported"; break;
                case 26:
                    res = "Int 5h, Print Screen Service is supported"; break;
                case 27:
                    res = "Int 9h, 8042 Keyboard services are supported"; break;
                case 28:
                    res = "Int 14h, Serial Services are supported"; break;
                case 29:
                    res = "Int 17h, printer services are supported"; break;
                case 30:
                    res = "Int 10h, CGA/Mono Video Services are supported"; break;
                case 31:
                    res = "NEC PC-98"; break;
                case 32:
                    res = "ACPI is supported"; break;
                case 33:
                    res = "USB Legacy is supported"; break;
                case 34:
                    res = "AGP is supported"; break;
                case 35:
                    res = "I2O boot is supported"; break;
                case 36:
                    res = "LS-120 boot is supported"; break;
                case 37:
                    res = "ATAPI ZIP Drive boot is supported"; break;
                case 38:
                    res = "1394 boot is supported"; break;
                case 39:
                    res = "Smart Battery is supported"; break;
                default:
                    res = null; break;
            }
            return res;
        }

        internal static void GetRegistryKeys(XmlWriter xmlWriter)
        {
            ExportedRegKeys.Instance.Load();
            ExportedRegKeys.Instance.ToXml(xmlWriter);
        }

        /// <summary>
        /// Collects files from the machines of Type 10 cameras. Only cameras with a non-blank
        /// HMIAddress and a port of 0 or more are used. If any step throws, the files gathered so
        /// far are returned, and a list is always returned, never null.
        /// </summary>
        internal static string[] GetScreenCamFiles(string configFile, CollectorFactory factory, SupportLogger logger)
        {
            List<string> screenCamFiles = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(configFile);
                XmlNodeList nodeList = doc.SelectNodes("/Configuration/Cameras/Camera[@Type='10']");
                if (nodeList != null)
                {
                    List<Tuple<string, int>> machines = new List<Tuple<string, int>>();
                    foreach (XmlNode camera in nodeList)
                    {
                        XmlNode source = camera["Source"];
                        if (source != null)
                        {
                            string ipAddress = XmlHelper.LoadElementString(source, "HMIAddress", string.Empty);
                            int port = XmlHelper.LoadElementInt(source, "HMIControlPort", -1);
                            if (!String.IsNullOrWhiteSpace(ipAddress) && port >= 0)
                                machines.Add(Tuple.Create(ipAddress, port));
                        }
                    }

                    if (machines.Count > 0)
                    {
                        List<string> errors = null;
                        // Errors from the collector are logged but do not stop the files that were
                        // collected from being added.
                        List<string> files = factory.CollectScreenCamFiles(machines, out errors);
                        if (errors != null)
                            foreach (var e in errors)
                                logger.Log(Level.Exception, e);
                        if (files != null)
                            foreach (var f in files)
                                screenCamFiles.Add(f);
                    }
                }
            }
            catch (System.Exception)
            { }
            return screenCamFiles.ToArray();
        }

        /// <summary>
        /// Gathers Dataformat paths for camera types 6, 12 and 13 in that order. A file that cannot
        /// be read or parsed gives an empty or partial array; duplicate paths are kept.
        /// </summary>
        internal static string[] GetGigEDCFPaths(string configFile)
        {
            List<string> paths = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(configFile);

                //GigE path
                XmlNodeList configFiles = doc.SelectNodes("/Configuration/Cameras/Camera[@Type='6']/Source/MIL/Dataformat");
                if (configFiles != null)
                {
                    foreach (XmlNode configFileNode in configFiles)
                        paths.Add(configFileNode.InnerText);
                }
                //GigEVision 2.0 CVB
                configFiles = doc.SelectNodes("/Configuration/Cameras/Camera[@Type='12']/Source/CVB/Dataformat");
                if (configFiles != null)
                {
                    foreach (XmlNode configFileNode in configFiles)
                        paths.Add(configFileNode.InnerText);
                }
                //GigEVision 2.0 TLI
                configFiles = doc.SelectNodes("/Configuration/Cameras/Camera[@Type='13']/Source/eBUS/Dataformat");
                if (configFiles != null)
                {
                    foreach (XmlNode configFileNode in configFiles)
                        paths.Add(configFileNode.InnerText);
                }
            }
            catch (System.Exception)
            { }

            return paths.ToArray();
        }

        internal static string[] GetIndexesPathsfromConfig(string configFileFullName)
        {
            List<string> paths = new List<string>();
            try
            {

                XmlDocument doc = new XmlDocument();
                doc.Load(configFileFullName);
                // This takes every Directory element at any depth in the document, not just those
                // under one parent.
                XmlNodeList nodes = doc.GetElementsByTagName("Directory");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        paths.Add(node.InnerText);
                    }
                }
            }
            catch (System.Exception)
            { }

            return paths.ToArray();
        }

        /// <summary>
        /// Returns null when the root key is null, the subkey is missing, the value is missing, or
        /// reading fails. The subkey is always closed before returning.
        /// </summary>
        internal static object GetRegValue(RegistryKey rootKey, string path, string name)
        {
            object res = null;
            RegistryKey key = null;
            if (rootKey == null)
                return null;

            try
            {
                key = rootKey.OpenSubKey(path, false);
                if (key == null)
                    return res;

                res = key.GetValue(name);
            }
            catch (System.Exception)
            {
            }

            if (key != null)
                key.Close();

            return res;
        }

        /// <summary>
        /// Always writes under CurrentUser, creating the path if it does not exist. Failures are
        /// ignored, so the caller gets no signal that the write did not happen.
        /// </summary>
        internal static void SetRegValue(string path, string name, object value)
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey(path);
                if (key == null)
                    return;

                key.SetValue(name, value);
            }
            catch (System.Exception)
            {
            }

            if (key != null)
                key.Close();
        }
    }
}
