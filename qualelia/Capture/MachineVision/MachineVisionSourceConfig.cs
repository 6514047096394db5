/*
 * Holds the settings for using a machine vision process as a camera source and stores them as XML
 * on top of CameraSourceConfig. SaveToXml writes a Version element, then the base settings, then
 * its own fields. LoadFromXml reads them back, using the current values as fallbacks. A read-only
 * load, or a stored version other than the current one, marks the config read-only and keeps the
 * raw XML, which SaveToXml then writes back unchanged. IsSame compares the base settings and every
 * persisted field.
 */
using System;
using qualelia.CaptureCAM;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;
using qualelia.Capture.Encoders;
using System.Net.Sockets;

namespace qualelia.Capture.MachineVision
{
    /// default settings for MVision when it is used as a device source
    public class MachineVisionSourceConfig : CameraSourceConfig
    {
        public MachineVisionSourceConfig()
        {
            Width = 640;
            Height = 480;
            FrameDuration = 40000;
            GopSize = 25;
            ProgramID = 0;
            CameraID = 0;
            Codec = Codec.H264;
            MVisionAddress= String.Empty;
            MVisionControlPort = 7110;
            MVisionDataPort = -1;
            MVisionVersion = 3;
            OfflineProcess = false;
            OfflineSyncCamId = String.Empty;
            UseImageTimestamps = false;
        }

        /// <summary>
        /// Compared with the stored Version on load; any other value, including the fallback of 1
        /// when the element is missing, makes the config read-only.
        /// </summary>
        const int Version = 2;

        /// <summary>
        /// Program ID of the source (only needed for devices)
        /// </summary>
        public UInt32 ProgramID;

        /// <summary>
        /// Program name of the source (only needed for devices)
        /// </summary>
        public string ProgramName;

        /// <summary>
        /// Device ID of the source (only needed for devices)
        /// </summary>
        public UInt16 CameraID;

        /// <summary>
        /// Device name of the source (only needed for devices)
        /// </summary>
        public string CameraName;

        /// <summary>
        /// IP address of the machine vision process
        /// </summary>
        public string MVisionAddress;

        /// <summary>
        /// This socket port configures the connection to the machine vision control server.
        /// </summary>
        public int MVisionControlPort;

        /// <summary>
        /// used for multiple machinevision processes on one pc 
        /// it specifies which video socket we should use
        /// </summary>
        public int MVisionDataPort;
        
        public int MVisionVersion;
        
        /// <summary>
        /// Kept as an int so it is written to and read from XML as a number; Codec casts it.
        /// </summary>
        int codec;
        /// codec used for video encoding
        public Codec Codec
        {
            get { return (Codec)codec; }
            set { codec = (int)value; }
        }

        /// <summary>
        /// offline processing flag
        /// </summary>
        public bool OfflineProcess;

        /// <summary>
        /// flag if image based timestamps are used in offline processing
        /// </summary>
        public bool UseImageTimestamps;
        
        /// <summary>
        /// the name of the master cam in case of offline sync
        /// </summary>
        public string OfflineSyncCamId;

        /// <summary>
        /// Only HEVC yields the first value; every other codec yields the second.
        /// </summary>
        public override uint GetColorFormat()
        {
            if (Codec == Codec.HEVC)
                return 1129727304u; // FourCC 'HEVC'
            else
                return 826496577u; // FourCC 'AVC1'
        }
        
        public override void SaveToXml(System.Xml.XmlWriter writer, bool useAesEncryption)
        {
            // A read-only config writes back the XML captured at load, so changes made to its
            // fields since then are not saved.
            if (ReadOnly)
            {
                writer.WriteRaw(savedConfig);
                return;
            }

            // Version goes first, ahead of the base settings, so a later load can read it before
            // anything else.
            XmlHelper.AddElement(writer, "Version", Version);
            base.SaveToXml(writer, useAesEncryption);

            XmlHelper.AddElement(writer, "ProgramID", ProgramID.ToString());
            XmlHelper.AddElement(writer, "CameraID", CameraID.ToString());
            XmlHelper.AddElement(writer, "MVisionAddress", MVisionAddress);
            XmlHelper.AddElement(writer, "MVisionControlPort", MVisionControlPort);
            XmlHelper.AddElement(writer, "MVisionDataPort", MVisionDataPort);
            XmlHelper.AddElement(writer, "OfflineProcess", OfflineProcess);
            XmlHelper.AddElement(writer, "OfflineSyncCamId", OfflineSyncCamId);
            XmlHelper.AddElement(writer, "Codec", codec);
            XmlHelper.AddElement(writer, "UseImageTimestamps", UseImageTimestamps);
            XmlHelper.AddElement(writer, "MVisionVersion", MVisionVersion);
        }

        public override void LoadFromXml(System.Xml.XmlNode root, bool bIsReadOnly, bool useAesDecryption)
        {
            // A missing Version element loads as 1, which differs from 2, so such configs load
            // read-only.
            int version = XmlHelper.LoadElementInt(root, "Version", 1);
            if (bIsReadOnly || (version != Version))
            {
                this.ReadOnly = true;
                savedConfig = XmlHelper.Serialize(root);
            }

            // Passes the ReadOnly property, which may just have been forced by a version mismatch,
            // rather than bIsReadOnly, so the base class sees the same state.
            base.LoadFromXml(root, ReadOnly, useAesDecryption);

            // Each field falls back to its current value, so a missing element keeps the
            // constructor default.
            ProgramID = XmlHelper.LoadElementUInt32(root, "ProgramID", ProgramID);
            CameraID = XmlHelper.LoadElementUInt16(root, "CameraID", CameraID);
            MVisionAddress = XmlHelper.LoadElementString(root, "MVisionAddress", MVisionAddress);
            MVisionControlPort = XmlHelper.LoadElementInt(root, "MVisionControlPort", MVisionControlPort);
            MVisionDataPort = XmlHelper.LoadElementInt(root, "MVisionDataPort", MVisionDataPort);
            // MVisionVersion falls back to 2 rather than the current value, so a config without
            // this element loads 2 even though the constructor sets 3.
            MVisionVersion = XmlHelper.LoadElementInt(root, "MVisionVersion", 2);
            OfflineProcess = XmlHelper.LoadElementBool(root, "OfflineProcess", OfflineProcess);
            OfflineSyncCamId = XmlHelper.LoadElementString(root, "OfflineSyncCamId", OfflineSyncCamId);
            codec = XmlHelper.LoadElementInt(root, "Codec", codec);
            UseImageTimestamps = XmlHelper.LoadElementBool(root, "UseImageTimestamps", UseImageTimestamps);
        }

        public override bool IsSame(CameraSourceConfig newConfig)
        {
            // Anything that is not a MachineVisionSourceConfig, including null, compares as
            // different before the base check runs.
            MachineVisionSourceConfig config = newConfig as MachineVisionSourceConfig;
            if (config == null)
                return false;
            if (!base.IsSame(newConfig))
                return false;
            if (!ProgramID.Equals(config.ProgramID))
                return false;
            if (!CameraID.Equals(config.CameraID))
                return false;
            // Strings are compared with ordinal, case-sensitive equality; null equals only null.
            if (MVisionAddress != config.MVisionAddress)
                return false;
            if (MVisionControlPort != config.MVisionControlPort)
                return false;
            if (MVisionDataPort!= config.MVisionDataPort)
                return false;
            if (MVisionVersion != config.MVisionVersion)
                return false;
            if (OfflineProcess != config.OfflineProcess)
                return false;
            if (OfflineSyncCamId != config.OfflineSyncCamId)
                return false;
            if (Codec != config.Codec)
                return false;
            if (UseImageTimestamps != config.UseImageTimestamps)
                return false;
            // ProgramName and CameraName are neither persisted nor compared, so they do not affect
            // the result.
            return true;
        }
    }
}
