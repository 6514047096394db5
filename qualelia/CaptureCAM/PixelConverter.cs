/*
 * Builds color lookup tables from raw-code control points and hands them to native code, and also
 * checks the registry for an installed imaging library. CPixelConverterGradient is one control
 * point: a raw code with three band values, sortable by code. CPixelConverter sorts a copy of the
 * gradients and fills one byte table per band, from the lowest raw code to the highest.
 * GetLookupTables copies those tables into caller memory. MilAssembly caches the library's
 * revision and directory once it finds them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using qualelia.Logging;


namespace qualelia.CaptureCAM
{
    [DataContract]
    public class CPixelConverterGradient : ICCConfiguration, IComparable<CPixelConverterGradient>
    {
        public CPixelConverterGradient()
        {
            RawCode = 0;
            Band0 = 0;
            Band1 = 0;
            Band2 = 0;
        }



        /// <summary>
        /// Interpolates each band linearly between left (factor 0) and right (factor 1), truncating
        /// toward zero; RawCode keeps its default of 0. Example: Band0 values of 10 and 20 with
        /// factor 0.25 give 12, from 12.5.
        /// </summary>
        internal CPixelConverterGradient(CPixelConverterGradient left, CPixelConverterGradient right, double factor) 
        {
            Band0 = (int)(factor * (right.Band0-left.Band0) + left.Band0);
            Band1 = (int)(factor * (right.Band1 - left.Band1) + left.Band1);
            Band2 = (int)(factor * (right.Band2 - left.Band2) + left.Band2);
        }



        [DataMember]
        public int RawCode { get; set; }

        [DataMember]
        public int Band0 { get; set; }

        [DataMember]
        public int Band1 { get; set; }

        [DataMember]
        public int Band2 { get; set; }

        #region ICCConfiguration Members

        public void SaveToXml(System.Xml.XmlWriter writer)
        {
            CaptureCAM.Utility.XmlHelper.AddElement(writer, "RawCode", RawCode);
            CaptureCAM.Utility.XmlHelper.AddElement(writer, "Band0", Band0);
            CaptureCAM.Utility.XmlHelper.AddElement(writer, "Band1", Band1);
            CaptureCAM.Utility.XmlHelper.AddElement(writer, "Band2", Band2);
        }

        public void LoadFromXml(System.Xml.XmlNode root, bool bIsReadOnly)
        {
            RawCode = qualelia.CaptureCAM.Utility.XmlHelper.LoadElementInt(root, "RawCode", 0);
            Band0 = qualelia.CaptureCAM.Utility.XmlHelper.LoadElementInt(root, "Band0", 0);
            Band1 = qualelia.CaptureCAM.Utility.XmlHelper.LoadElementInt(root, "Band1", 0);
            Band2 = qualelia.CaptureCAM.Utility.XmlHelper.LoadElementInt(root, "Band2", 0);
        }

        #endregion

        #region IComparable<CPixelConverterGradient> Members

        /// <summary>
        /// Orders by RawCode only, and a non-null gradient counts as smaller than null. Equal codes
        /// compare as 0, so List.Sort may leave them in any order.
        /// </summary>
        public int CompareTo(CPixelConverterGradient other)
        {
            if (other == null)
                return -1;

            return this.RawCode.CompareTo(other.RawCode);
        }

        #endregion
    }

    /// <summary>
    /// Utility-Wrapper for MIL
    /// </summary>
    public static class MilAssembly
    {
        /// <summary>
        /// An installed revision must start with this number's text for the library to count as
        /// installed.
        /// </summary>
        public const int CurrentSupportedMilVersion = 10;
        private static bool _isLoaded = false;
        private static bool _isInstalled = false;
        private static string _revision = null;
        private static string _directory = null;

        /// <summary>
        /// Returns the cached answer once a registry key has been found. Otherwise it searches
        /// again on every call, because _isLoaded is set only on success. directory is null when no
        /// key was found.
        /// </summary>
        public static bool IsMILInstalled(out string directory)
        {
            if (_isLoaded)
            {
                directory = _directory;
                return _isInstalled;
            }
            LoadMil();
            directory = _directory;
            return _isLoaded && _isInstalled;
        }

        private static void LoadMil()
        {
            Microsoft.Win32.RegistryView[] views = new Microsoft.Win32.RegistryView[]
            {
                Microsoft.Win32.RegistryView.Registry32,
                Microsoft.Win32.RegistryView.Registry64
            };
            // On a 64-bit OS the 64-bit registry view is searched before the 32-bit one; on any
            // other OS the 32-bit view comes first.
            if (Environment.Is64BitOperatingSystem) //try 64 first
                views = new Microsoft.Win32.RegistryView[] { Microsoft.Win32.RegistryView.Registry64, Microsoft.Win32.RegistryView.Registry32 };
            string revisionString = CurrentSupportedMilVersion.ToString();
            for (int i = 0; i < views.Length; ++i)
            {
                Microsoft.Win32.RegistryKey nativeKey = null;
                try
                {
                    nativeKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, views[i]);
                    // If Matrox Imaging Library
                    if (TryGetMILValues(nativeKey))
                    {
                        // Found means the key exists and has a non-empty Revision; installed also
                        // needs that revision to match the supported version.
                        _isLoaded = true;
                        _isInstalled = _revision.StartsWith(revisionString);
                        break;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (nativeKey != null) // "checking null for clarity
                        nativeKey.Close();
                }
            }
        }

        /// <summary>
        /// Fills _revision and _directory from the library's key under baseKey and returns true. A
        /// missing key, an empty Revision or any read error clears both fields and returns false.
        /// Directory may still be null when only Revision is present.
        /// </summary>
        private static bool TryGetMILValues(Microsoft.Win32.RegistryKey baseKey)
        {
            if (baseKey != null)
            {
                Microsoft.Win32.RegistryKey milKey = null;
                try
                {
                    milKey = baseKey.OpenSubKey(@"SOFTWARE\Matrox\Matrox Imaging Library");
                    if (milKey != null) // "checking null for clarity
                    {
                        _revision = (string)milKey.GetValue("Revision");
                        if (string.IsNullOrEmpty(_revision))
                            throw new Exception("MIL not installed");
                        _directory = (string)milKey.GetValue("Directory");
                        return true;
                    }
                }
                catch (Exception)
                {
                    _revision = null;
                    _directory = null;
                    return false;
                }
                finally
                {
                    if (milKey != null) // "checking null for clarity
                        milKey.Close();
                }
            }
            _revision = null;
            _directory = null;
            return false;
        }
    }

    /// <summary>
    /// Maps raw codes to three band bytes using lookup tables that are built once, in the
    /// constructor.
    /// </summary>
    public class CPixelConverter
    {
        public CPixelConverter(CPixelConverterSettings settings)
        {
            InitLookUpTables(settings);
        }

        private byte[] band0Table;
        private byte[] band1Table;
        private byte[] band2Table;

        private int offset;
        private int tablesize;

        private bool bInitialized;

        private void InitLookUpTables(CPixelConverterSettings settings)
        {
            // At least two gradients are needed to form a segment. With fewer, the converter stays
            // uninitialized and GetLookupTables returns false.
            if (settings == null || settings.Gradients == null || settings.Gradients.Count <= 1)
                return;
            var gradients = new System.Collections.Generic.List<CPixelConverterGradient>(settings.Gradients);
            gradients.Sort();
            int minCode = gradients[0].RawCode;
            int maxcode = gradients[gradients.Count - 1].RawCode;


            // Table index i stands for raw code i + offset. Example: codes 100 and 110 give a
            // tablesize of 11 and an offset of 100.
            tablesize = maxcode - minCode + 1;
            if (tablesize <=0)
                return;
            
            this.offset = minCode;
            band0Table = new byte[tablesize];
            band1Table = new byte[tablesize];
            band2Table = new byte[tablesize];

            CPixelConverterGradient left = gradients[0];
            int index = 1;
            CPixelConverterGradient right = gradients[index++];

            for (int i = 0; i < tablesize; ++i)
            {
                // Moves to the next segment at most once per entry, and never past the last
                // gradient, so codes beyond it keep using the last segment.
                if (((i+offset) >= right.RawCode) && (index < gradients.Count))
                {
                    left = right;
                    right = gradients[index++];
                }

                // At or below the left point the left colors are copied; at or above the right
                // point the right colors are copied.
                if ((i + offset) <= left.RawCode)
                {
                    band0Table[i] = (byte)(left.Band0);
                    band1Table[i] = (byte)(left.Band1);
                    band2Table[i] = (byte)(left.Band2);
                }
                else
                    if ((i + offset) >= right.RawCode)
                    {
                        band0Table[i] = (byte)(right.Band0);
                        band1Table[i] = (byte)(right.Band1);
                        band2Table[i] = (byte)(right.Band2);
                    }
                    else
                    {
                        // Linear blend with +0.5 rounding. Example: left at 100 with Band0 0 and
                        // right at 110 with Band0 200; raw code 105 gives factor 0.5, so Band0 is
                        // 100 (100.5 truncated).
                        double factor = (double)(offset + i - left.RawCode) / (double)(right.RawCode - left.RawCode);
                        band0Table[i] = (byte)((right.Band0-left.Band0) * factor + left.Band0 + 0.5);
                        band1Table[i] = (byte)((right.Band1 - left.Band1) * factor + left.Band1 + 0.5);
                        band2Table[i] = (byte)((right.Band2 - left.Band2) * factor + left.Band2 + 0.5);
                    }
            }

            bInitialized = true;
        }

        /// <summary>
        /// Get the raw code => band0/band1/band2 mapping.
        /// </summary>
        /// <returns>true, if there are look up tables</returns>
        public bool GetLookupTables(IntPtr band0, IntPtr band1, IntPtr band2, IntPtr expectedBufferSize, IntPtr indexoffset)
        {
            // Returns false and writes nothing when no tables were built.
            if (!bInitialized)
            {
                indexoffset = band0 = band1 = band2 = IntPtr.Zero;
                return false;
            }
            if (expectedBufferSize == IntPtr.Zero)
                throw new Exception("GetLookupTables ExpectedBufferSize should be valid IntPtr");
            if (indexoffset == IntPtr.Zero)
                throw new Exception("GetLookupTables IndexOffset should be valid IntPtr");

            // Uses a two-call size protocol: expectedBufferSize points at a pointer-sized buffer
            // length. If that length is below tablesize, or any band pointer is zero, the needed
            // size is written back and true is returned without copying. Example: with 11 entries,
            // a first call passing 0 gets 11 back, and a second call with 11 and three 11-byte
            // buffers receives the tables.
            if ((int)Marshal.ReadIntPtr(expectedBufferSize).ToInt64() < tablesize || band0 == IntPtr.Zero || band1 == IntPtr.Zero || band2 == IntPtr.Zero)
            {
                Marshal.WriteIntPtr(expectedBufferSize, (IntPtr)tablesize);
                indexoffset = band2 = band1 = band0 = IntPtr.Zero;
                return true;
            }
            expectedBufferSize = IntPtr.Zero;
            // Each destination must hold tablesize bytes. The raw code of entry 0 is then written
            // through indexoffset, so callers can index a table with code minus offset.
            Marshal.Copy(band0Table, 0, band0, band0Table.Length);
            Marshal.Copy(band1Table, 0, band1, band1Table.Length);
            Marshal.Copy(band2Table, 0, band2, band2Table.Length);
            Marshal.WriteIntPtr(indexoffset, (IntPtr)offset);
            return true;
        }
    }
}
