/*
 * Defines the data contracts exchanged with a CaptureCAM diagnostics service over WCF, together
 * with a client proxy that calls that service. LicenseInfo works out option quantities and limits
 * either from a list of LicenseOption entries or from fixed byte arrays, and every derived limit
 * goes through GetOption or a legacy field. CameraStatus carries its state and type twice: once as
 * enums and once as offset integers. Clone(true) fills those integers before sending, and
 * OnDeserialized turns them back into enums on receipt. CCDiagnosticsClient shares one static
 * binding and endpoint template across all instances, raises serializer limits for each channel
 * factory, forwards each call to its channel, and closes or aborts that channel in SafeClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Xml;
using System.Collections;
using System.Security.Permissions;
using QualeliaSnmpLib;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// License state as reported by the service. Callers should read limits through GetOption and
    /// the Get…Limit methods rather than through the obsolete fields, because those methods pick
    /// the list-based or the array-based source.
    /// </summary>
    [DataContract]
    public class LicenseInfo
    {
        [DataMember]
        public bool DongleAvailable;

        [DataMember]
        public int TimeLimit;
        [DataMember]
        public int DemoTimeLimit;

        [DataMember]
        public string HwID;
        [DataMember]
        public string SerialNr;
        [DataMember]
        public string Location;
        [DataMember]
        public string Customer;
        [DataMember]
        public string DongleType;

        [DataMember]
        public bool LicenseOk;
        [DataMember]
        public string LastErrorMessage;
        [Obsolete]
        [DataMember]
        public int Cameras;       
        [Obsolete]
        [DataMember]
        public byte[] Options;
        [Obsolete]
        [DataMember]
        public byte[] DemoOptions;
        [DataMember]
        public List<LicenseOption> WibuOptions;
        [DataMember]
        public int SpareHours;
       
        [Obsolete]
        [DataMember]
        public int FrameRate;
        [Obsolete]
        [DataMember]
        public int LiveStreams;
        [Obsolete]
        [DataMember]
        public bool HasServerLicense;

        [DataMember]
        public LicenseUsage LicenseUsage;

        [DataMember]
        public  int BuildDays;

        [Obsolete]
        [DataMember]
        public int EupGraceDays;

        [DataMember]
        public int EupState;

        [Obsolete]
        [DataMember]
        public bool EupGraceActive;

        [DataMember]
        public int EupCC { get; set; }

        /// <summary>
        /// Starts every string empty and both option arrays at eight entries, so IsWibu, GetOption
        /// and IsMarxDemo can index and call methods on them without null checks on a freshly
        /// constructed object.
        /// </summary>
        public LicenseInfo()
        {
            HwID = "";
            SerialNr = "";
            Location = "";
            Customer = "";
            DongleType = "";
            LicenseOk = false;
            LastErrorMessage = "";
            Options = new byte[8];
            DemoOptions = new byte[8];
            WibuOptions = new List<LicenseOption>();
        }

        /// <summary>
        /// DongleType must be non-null here, because StartsWith is called on it directly.
        /// </summary>
        public bool IsWibu { get { return DongleType.StartsWith("WIBU"); } }

        /// <summary>
        /// Returns a LicenseOption for the given id and never returns null. When the dongle is Wibu
        /// or the list has any entries, the list is searched and a missing id yields a blank
        /// option. Otherwise the demo array takes priority over the real array. Example:
        /// DemoTimeLimit 10 and DemoOptions[3] = 2 give Quantity 2 and DemoDays = (days from the
        /// DaysToDateTime epoch to today) + 10.
        /// </summary>
        public LicenseOption GetOption(int id)
        {
            if (IsWibu || WibuOptions.Count > 0)
            {
                return WibuOptions.FirstOrDefault(l => l.Id == id) ?? new LicenseOption(id);
            }
            //legacy and demo
            LicenseOption result = new LicenseOption(id);
            // A negative id cannot index the arrays, so it gets the blank option, whose Quantity
            // is whatever LicenseOption(id) sets.
            if (id < 0)
              return result;

            //check demo states
            if ((DemoTimeLimit > 0) && (DemoOptions != null) && (id < DemoOptions.Length) && (DemoOptions[id] != 0))
            {
                result.Quantity = DemoOptions[id];
                // Turns the remaining-days count into an absolute day number on the same scale as
                // DaysToDateTime, so the result can be converted back into an expiry date.
                result.DemoDays = (int)(DateTime.Today - new DateTime(2016, 1, 1)).TotalDays + DemoTimeLimit; //DemoTimeLimit is 'days left'
                return result;
            }

            //now real states, CC5 and up
            if ((Options != null) && (id < Options.Length))
            {
                // The byte value is widened to int, so a Quantity taken from the arrays always
                // lies between 0 and 255.
                result.Quantity = Options[id];
            }
            return result;
        }

        /// <summary>
        /// Sums the quantities of options 0 and 1 when the option list applies. Otherwise it falls
        /// back to the single Cameras field.
        /// </summary>
        public int GetRecordingCameraLimit()
        {
            //backwards compatibility
            if (IsWibu || (WibuOptions.Count>0))
                return GetOption(0).Quantity + GetOption(1).Quantity;
            return Cameras;
        }

        /// <summary>
        /// Uses option 3 as the frame rate limit when the option list applies. Otherwise it uses
        /// the FrameRate field.
        /// </summary>
        public int GetFrameRateLimit()
        {
            if (IsWibu || (WibuOptions.Count > 0))
            {
                return GetOption(3).Quantity;
            }
            return FrameRate;
        }

        /// <summary>
        /// Uses option 6 as the live stream limit when the option list applies. Otherwise it uses
        /// the LiveStreams field.
        /// </summary>
        public int GetLiveStreamLimit()
        {
            if (IsWibu || (WibuOptions.Count > 0))
            {
                return GetOption(6).Quantity;
            }
            return LiveStreams;
        }

        //Careful: only Wibu or Marx demo implemented
        public bool IsMarxDemo()
        {
            // A Wibu dongle always reports false here, whatever its options hold.
            if (IsWibu) return false;

            //for CC 5 or higher, look in the WibuOptions
            LicenseOption l = WibuOptions.FirstOrDefault(l0 => l0.Id == 3);
            // If option 3 is present in the list, its DemoDays value alone decides the result, and
            // the array check below is skipped.
            if (l != null)
                return (l.DemoDays != 0);

            //legacy: for CC4, look at the DemoOptions
            return (DemoTimeLimit >= 0) && (3 < DemoOptions.Length) && (DemoOptions[3] != 0);
        }

        /// <summary>
        /// When the option list applies, a present dongle counts as a server license. Otherwise the
        /// HasServerLicense flag decides.
        /// </summary>
        public bool CheckServerLicense()
        {
            if (IsWibu || (WibuOptions.Count > 0))
            {
                return DongleAvailable;
            }
            return HasServerLicense;
        }

        /// <summary>
        /// Day 0 is the fixed epoch also used by GetOption and DateTimeToDays. For example, days =
        /// 31 gives the epoch plus 31 days, with the time set to midnight.
        /// </summary>
        public static DateTime DaysToDateTime(int days)
        {
            return new DateTime(2016, 1, 1) + TimeSpan.FromDays(days);
        }

        public static int DateTimeToDays(DateTime dt)
        {
            // Drops the time of day first, so any moment within the same day maps to the same
            // number. For whole days, DateTimeToDays(DaysToDateTime(n)) returns n.
            return (dt.Date - new DateTime(2016, 1, 1)).Days;
        }
    }

    /// <summary>
    /// Counters for license capacity that is left or in use, carried as part of LicenseInfo.
    /// </summary>
    [DataContract]
    public class LicenseUsage
    {
        [DataMember]
        public int RecLeft;
        [DataMember]
        public int VirtLeft;
        [DataMember]
        public int DispLeft;
        [DataMember]
        public int PdaConnInUse;
        [DataMember]
        public int GigELeft;
        [DataMember]
        public int FpsInUse;
        [DataMember]
        public int GigEFpsInUse;
        [DataMember]
        public int LiveStreamsInUse;

        public LicenseUsage()
        { }

        /// <summary>
        /// Copy constructor. A null source leaves every counter at zero instead of throwing.
        /// </summary>
        public LicenseUsage(LicenseUsage org)
        {
            if (org == null) return;
            RecLeft = org.RecLeft;
            VirtLeft = org.VirtLeft;
            DispLeft = org.DispLeft;
            GigELeft = org.GigELeft;
            PdaConnInUse = org.PdaConnInUse;
            FpsInUse = org.FpsInUse;
            GigEFpsInUse = org.GigEFpsInUse;
            LiveStreamsInUse = org.LiveStreamsInUse;
        }

        /// <summary>
        /// Compares all eight counters for equality. The argument must not be null, because its
        /// fields are read directly.
        /// </summary>
        public bool IsSame(LicenseUsage other)
        {
            return (RecLeft == other.RecLeft) &&
                    (VirtLeft == other.VirtLeft) &&
                    (DispLeft == other.DispLeft) &&
                    (PdaConnInUse == other.PdaConnInUse) &&
                    (GigELeft == other.GigELeft) &&
                    (FpsInUse == other.FpsInUse) &&
                    (GigEFpsInUse == other.GigEFpsInUse) &&
                    (LiveStreamsInUse == other.LiveStreamsInUse);
        }
    }

    /// <summary>
    /// Describes a video stream: its size, frame period, four-character colour code and GOP size.
    /// </summary>
    [DataContract]
    public class VideoFormat
    {
        [DataMember]
        public int Width;
        [DataMember]
        public int Height;
        [DataMember]
        public long FrameDuration;  //in 100ns units, starts at time 0
        [DataMember]
        public uint ColorFormat;
        [DataMember]
        public int GopSize;  //I-frames only have a value of 1, for very short movies this may not reflect the real GOP size

        /// <summary>
        /// Builds a four-line text description. FrameDuration in 100 ns units is divided by 10000
        /// to give milliseconds, so 400000 prints as 40 ms.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Resolution: {0}x{1}\r\n", Width, Height);
            sb.AppendFormat("Period:     {0} ms\r\n", FrameDuration / 10000.0);
            uint fcc = ColorFormat;
            // Prints the four bytes of ColorFormat as characters, lowest byte first.
            sb.AppendFormat("FourCC:     {0}{1}{2}{3}\r\n", (char)(fcc&0xFF), (char)((fcc>>8)&0xFF), (char)((fcc>>16)&0xFF), (char)((fcc>>24)&0xFF));
            sb.AppendFormat("GOP:        {0}", GopSize);
            return sb.ToString();
        }

        /// <summary>
        /// Two formats are compatible when width and height match and the codecs count as equal.
        /// The codecs are equal either when the ColorFormat values are identical or when both
        /// values pass the avc1 or h264 mask test. For example, 1920x1080 avc1 against 1920x1080
        /// h264 is compatible, but a height difference makes it incompatible.
        /// </summary>
        public bool IsCompatibleWith(VideoFormat vf)
        {
            bool codecEqual = ColorFormat == vf.ColorFormat;
            if (!codecEqual)
            {
                uint avc1 = 0x31435641;
                uint h264 = 0x34363248;
                // The test checks that every bit of the constant is set in ColorFormat; it is not
                // an exact equality check.
                if ((ColorFormat&avc1) == avc1 || (ColorFormat&h264)==h264)
                {
                    if((vf.ColorFormat&avc1) == avc1 || (vf.ColorFormat&h264)==h264 )
                    {
                        codecEqual = true;
                    }
                }
            }
            return (Width == vf.Width &&
                        Height == vf.Height && 
                        codecEqual);
        }

        public string GetCodec()
        {
            uint avc1 = 0x31435641;
            uint h264 = 0x34363248;
            // The H.264 mask test runs before the exact-value switch, so a value passing either
            // mask is always reported as H.264.
            if ((ColorFormat & avc1) == avc1 || (ColorFormat & h264) == h264)
            {
                return "H.264";
            }
            switch (ColorFormat)
            {
                case 0x43564548: return "H.265";
                case 0x31494D48: return "HMI (16-bit)";
                case 0x32494D48: return "HMI (32-bit)";
                case 0x30355844: return "MPEG4";
                //no guarantee is made that the codec is correct
                default: return "??";
            }
        }

        /// <summary>
        /// A field-by-field copy. All fields are value types, so the copy shares no state with the
        /// original.
        /// </summary>
        public VideoFormat Clone()
        {
            return new VideoFormat()
            {
                Width = this.Width,
                Height = this.Height,
                FrameDuration = this.FrameDuration,
                ColorFormat = this.ColorFormat,
                GopSize = this.GopSize
            };
        }
    }

    /// <summary>
    /// Live and storage statistics for one camera, as sent by the service.
    /// </summary>
    [DataContract]
    public class CameraStatus
    {
        [DataMember]
        public string Id;
        [DataMember]
        public string Name;
        [DataMember]
        public CameraType Type;
        [DataMember]
        public int typeOnWire;  //to maintain backwards compatibility with versions <6.0
        [DataMember]
        public List<String> Tags;

        [DataMember]
        public CameraState State;
        /// <summary>
        /// Not public, so it is only set by Clone(true) and only read in OnDeserialized.
        /// </summary>
        [DataMember]
        int stateOnWire;  //to maintain backwards compatibility with versions <6.0
        [DataMember]
        public string Error;

        [DataMember]
        public VideoFormat Format;

        [DataMember]
        public float ActualBitRate; //short term moving average
        [DataMember]
        public float ActualFps; //short term moving average
        [DataMember]
        public int MaxFrameSize;
        [DataMember]
        public float LongTermAvgBitRate;
        [DataMember]
        public float LongTermAvgFps;
        [DataMember]
        public float MinFps;
        [DataMember]
        public float MaxFps;
        [DataMember]
        public float MinBitRate; //in kB per frame
        [DataMember]
        public float MaxBitRate; //in kB per frame
        [DataMember]
        public float StorageInit; //fraction of total storage used initially, for long term plot

        [DataMember]
        public UInt64 StorageSize; //[in Bytes] actual (allocated) storage size of segments

        [DataMember]
        public Int64 ContinuousBegin;
        [DataMember]
        public Int64 ContinuousEnd;
        [DataMember]
        public Int64 StoredContinuousEnd;
        [DataMember]
        public Int64 ProtectedBegin;
        [DataMember]
        public Int64 ProtectedEnd;

        [DataMember]
        public int NrSequences;
        [DataMember]
        public int Capabilities;
        [DataMember]
        public CCLiveStreamStatus[] AltLiveStreams;

        /// <summary>
        /// Format starts as an empty VideoFormat rather than null. State and Type start at Disabled
        /// and Unknown.
        /// </summary>
        public CameraStatus()
        {
            Format = new VideoFormat();
            State = CameraState.Disabled;
            Type = CameraType.Unknown;
        }

        /// <summary>
        /// Copies the status. Tags gets a new list, but Format and AltLiveStreams stay shared with
        /// the original object. With bForSerialize, stateOnWire and typeOnWire are filled, offset
        /// by one, and State is mapped to an older equivalent, while the exact value travels in
        /// stateOnWire. Without it, both wire fields stay at zero.
        /// </summary>
        public CameraStatus Clone(bool bForSerialize)
        {
            CameraStatus rhs = new CameraStatus();
            rhs.Id = this.Id;
            rhs.Name = this.Name;
            rhs.Tags = this.Tags == null ? null : new List<String>(this.Tags);
            // Only the reference is copied, so changing Format on either object affects both.
            rhs.Format = this.Format;
            rhs.ActualBitRate = this.ActualBitRate;
            rhs.ActualFps = this.ActualFps;
            rhs.MaxFrameSize = this.MaxFrameSize;
            rhs.LongTermAvgBitRate = this.LongTermAvgBitRate;
            rhs.LongTermAvgFps = this.LongTermAvgFps;
            rhs.MinFps = this.MinFps;
            rhs.MaxFps = this.MaxFps;
            rhs.MinBitRate = this.MinBitRate;
            rhs.MaxBitRate = this.MaxBitRate;
            rhs.StorageInit = this.StorageInit;
            rhs.StorageSize = this.StorageSize;
            rhs.ContinuousBegin = this.ContinuousBegin;
            rhs.ContinuousEnd = this.ContinuousEnd;
            rhs.StoredContinuousEnd = this.StoredContinuousEnd;
            rhs.ProtectedBegin = this.ProtectedBegin;
            rhs.ProtectedEnd = this.ProtectedEnd;
            rhs.NrSequences = this.NrSequences;
            if (bForSerialize)
            {
                rhs.stateOnWire = 1+(int)this.State;  //to maintain backwards compatibility with versions <6.0
                if (State == CameraState.RecordingDisabled) rhs.State = CameraState.RecordingError;  //backwards compatible with versions <6.0
                    else if (State == CameraState.RecordingDisabledLiveAvailable) rhs.State = CameraState.Recording; //backwards compatible with versions <6.0
                    else rhs.State = this.State;  //new state value for versions >=6.0
                rhs.Error = this.Error;
                rhs.typeOnWire = 1 + (int)Type;
                rhs.Type = this.Type;
            }
            else
            {   
                rhs.State = this.State;
                rhs.Error = this.Error;
                rhs.Type = this.Type;
            }

            rhs.Capabilities = this.Capabilities;
            rhs.AltLiveStreams = this.AltLiveStreams;
            return rhs;
        }

        /// <summary>
        /// Runs after the serializer has filled the fields. A wire value of 0, which is the default
        /// when a sender never set it, becomes -1 and leaves the deserialized State or Type
        /// untouched. Example: State value 5 is sent as 6, then reduced to 5 and cast back.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext c)
        {
            stateOnWire -= 1; //for backwards compatibility
            // Values outside 0 to 16 are ignored, so the State member that was received directly
            // is kept.
            if ((stateOnWire >= 0) && (stateOnWire <= 16)) State = (CameraState)stateOnWire;

            typeOnWire -= 1;
            // Only values 0 to 14 are turned into a CameraType. Anything else keeps the Type that
            // was received.
            if (typeOnWire >= 0 && typeOnWire < 15)
                Type = (CameraType)typeOnWire;
        }
    }

    /// <summary>
    /// Status of one alternative live stream of a camera.
    /// </summary>
    [DataContract]
    public class CCLiveStreamStatus
    {
        [DataMember]
        public int Id;
        [DataMember]
        int stateOnWire;  //to maintain backwards compatibility with versions <6.0
        /// <summary>
        /// Not a data member itself. It reads and writes stateOnWire directly, with no offset,
        /// unlike CameraStatus.
        /// </summary>
        public CameraState State
        {
            get { return (CameraState)stateOnWire; }
            set { stateOnWire = (int)value; }
        }
        [DataMember]
        public VideoFormat Format;

        [DataMember]
        public float ActualBitRate; //moving average
        [DataMember]
        public float ActualFps; //moving average
    }

    /// <summary>
    /// One recording segment of a camera, with a timestamp range and a file range.
    /// </summary>
    [DataContract]
    public class CCSegment
    {
        [DataMember]
        public int Id;
        [DataMember]
        public Int64 Begin;
        [DataMember]
        public Int64 End;
        [DataMember]
        public int BeginFile;
        [DataMember]
        public int EndFile;
        [DataMember]
        public bool Protected;
        [DataMember]
        public bool Locked;
        [DataMember]
        public bool Removed;
        /// <summary>
        /// A segment counts as used whenever Begin is non-zero, so a zero Begin marks an empty
        /// slot.
        /// </summary>
        public bool Used
        {
            get
            {
                return Begin != 0;
            }
        }
    }

    /// <summary>
    /// Orders segments by Begin and then by BeginFile, with null sorting before any segment.
    /// </summary>
    public class CCSegmentComparer : IComparer<CCSegment>
    {
        public int Compare(CCSegment x, CCSegment y)
        {
            if (x == null && y == null) return 0;
            else if (x == null) return -1;
            else if (y == null) return 1;

            // The 64-bit difference is reduced to its sign, not cast to int, so large timestamp
            // gaps keep their order.
            Int64 diff = x.Begin - y.Begin;
            if (diff != 0)
            {
                return (diff > 0) ? 1 : -1;
            }

            return x.BeginFile - y.BeginFile;
        }
    }

    /// <summary>
    /// Returned by GetCameraSegmentPartition for a given starting timestamp.
    /// </summary>
    [DataContract]
    public class SegmentPartition
    {
        [DataMember]
        public Int64 TimeStampTicks;
        [DataMember]
        public List<CCSegment> Segments;
        [DataMember]
        public bool FinalPartition;
    }

    /// <summary>
    /// Returned by GetCameraSegmentsChangeList for a given starting timestamp.
    /// </summary>
    [DataContract]
    public class SegmentChangeList
    {
        [DataMember]
        public Int64 TimeStampTicks;
        [DataMember]
        public List<CCSegment> Segments;
        [DataMember]
        public bool FullRefreshRequired;
    }

    /// <summary>
    /// A named time range returned by GetSequences.
    /// </summary>
    [DataContract]
    public class CCSequence
    {
        [DataMember]
        public string Name;
        [DataMember]
        public Int64 Begin;
        [DataMember]
        public Int64 End;
    }

    /// <summary>
    /// One entry in the list returned by GetClientConnections.
    /// </summary>
    [DataContract]
    public class ClientConnectionInfo
    {
        [DataMember]
        public String Source { get; set; }
        [DataMember]
        public String Address { get; set; }
        [DataMember]
        public String Username { get; set; }
        [DataMember]
        public String Type { get; set; }
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public float Bps { get; set; }
        [DataMember]
        public int LivePriority { get; set; }
        [DataMember]
        public String ClientName { get; set; }
    }

    /// <summary>
    /// Status of the SNMP agent together with the clients that have contacted it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CCSnmpDiag
    {
        public CCSnmpDiag()
        {
            Clients = new List<CCSnmpDiagClient>();
        }

        [DataMember]
        public bool IsRunning;

        [DataMember]
        public int PortNr;

        [DataMember]
        public string ErrorMsg;

        [DataMember]
        public byte[] EngineID;

        [DataMember]
        public List<CCSnmpDiagClient> Clients;
    }

    [Serializable]
    [DataContract]
    public class CCSnmpDiagClient
    {
        /// <summary>
        /// Copies a client entry from the SNMP library type and stores its Version enum as an int,
        /// so this contract does not expose the library enum.
        /// </summary>
        public CCSnmpDiagClient(QualeliaSnmpDiagClient client)
        {
            Address = client.Address;
            LastMessageReceived = client.LastMessageReceived;
            MessageCount = client.MessageCount;
            Version = (int)client.Version;
        }

        [DataMember]
        public string Address;

        [DataMember]
        public DateTime LastMessageReceived;

        [DataMember]
        public uint MessageCount;

        [DataMember]
        public int Version;
    }

    [Serializable]
    [DataContract]
    public class CCSnmpObjectInfo
    {
        /// <summary>
        /// Copies an object description from the library type, turning Oid into a string and
        /// ValueType into an int.
        /// </summary>
        public CCSnmpObjectInfo(QualeliaSnmpObjectInfo objectInfo)
        {
            Oid = objectInfo.Oid.ToString();
            MibDataType = objectInfo.MibDataType;
            MibDescription = objectInfo.MibDescription;
            Value = objectInfo.Value;
            ValueType = (int)objectInfo.ValueType;
            MibName = objectInfo.MibName;
        }

        [DataMember]
        public string Oid;

        [DataMember]
        public string MibName;
        
        [DataMember]
        public string MibDataType;
        
        [DataMember]
        public string MibDescription;

        [DataMember]
        public object Value;

        [DataMember]
        public int ValueType;
    }

    [Serializable]
    [DataContract]
    public class CCSnmpMibFiles
    {
        /// <summary>
        /// Starts with an empty error and an empty file list.
        /// </summary>
        public CCSnmpMibFiles()
        {
            Error = "";
            Files = new List<string>();
        }

        /// <summary>
        /// Sets only Error, so Files stays null when this constructor is used.
        /// </summary>
        public CCSnmpMibFiles(string error)
        {
            Error = error;
        }

        [DataMember]
        public string Error;

        [DataMember]
        public List<string> Files;
    }

    /// <summary>
    /// WCF proxy for ICCDiagnostics. Every instance uses the static binding and endpoint set up in
    /// the static constructor.
    /// </summary>
    [ServiceBehavior(MaxItemsInObjectGraph = 5000000)]
    public class CCDiagnosticsClient : ClientBase<ICCDiagnostics>, ICCDiagnostics, IDisposable
    {
        /// <summary>
        /// Runs once before the first instance is created. CacheSetting.AlwaysOn lets ClientBase
        /// reuse channel factories across instances. MaxReceivedMessageSize and MaxBufferSize are
        /// both 20 × 1048576 bytes, and buffered TCP transfer needs those two to be equal. The
        /// buffer pool is 4 × 1048576 bytes.
        /// </summary>
        static CCDiagnosticsClient()
        {
            CCDiagnosticsClient.CacheSetting = CacheSetting.AlwaysOn;

            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            //Normally we would want a Send timeout of 60 sec and a receive timeout of 10 sec.
            //However, when debugging mono clients (in Visual Studio with MonoDevelop plugin), the timeouts are NOT ignored.
            //Therefore the very high receive timeout (10 minutes).
            //'indefinite' is not an option, as a timeout is also used to prevent deadlocks - only applies during 'operation' though
            binding.ReceiveTimeout = TimeSpan.FromSeconds(600);
            binding.SendTimeout = TimeSpan.FromSeconds(60);
            binding.MaxReceivedMessageSize = 20971520;
            binding.MaxBufferSize = 20971520;
            binding.MaxBufferPoolSize = 4194304;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 100;

            // The {0} placeholder is filled with the host name by the address constructor.
            endpoint = @"net.tcp://{0}:14809/CCDiagnostics";
        }

        public static NetTcpBinding binding;

        public static string endpoint;

        public CCDiagnosticsClient()
            : this("localhost")
        { }

        /// <summary>
        /// Formats the host into the endpoint template. Serializer limits are raised here, after
        /// the base constructor has created ChannelFactory and before any call opens the channel.
        /// </summary>
        public CCDiagnosticsClient(string address)
            : base(binding, new EndpointAddress(String.Format(endpoint, address)))
        {
            //set MaxItemsInObjectGraph to really high value
            SetMaxItemsInObjectGraph(this.ChannelFactory, 5000000);
        }

        /// <summary>
        /// Sets the limit on the DataContractSerializer behaviour of every contract operation.
        /// Operations without that behaviour are skipped.
        /// </summary>
        void SetMaxItemsInObjectGraph(ChannelFactory factory, int maxItems)
        {
            System.ServiceModel.Description.DataContractSerializerOperationBehavior behavior = null;
            foreach (System.ServiceModel.Description.OperationDescription op in factory.Endpoint.Contract.Operations)
            {
                behavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>() as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                if (behavior != null) behavior.MaxItemsInObjectGraph = maxItems;
            }
        }
        /// <summary>
        /// Routes disposal through SafeClose, so a using block never throws when it closes the
        /// channel.
        /// </summary>
        public void Dispose()
        {
            SafeClose();
        }
        /// <summary>
        /// Tries a graceful Close unless the channel is already faulted, since closing a faulted
        /// channel throws. Every failure falls back to Abort. Only exceptions other than
        /// communication errors and timeouts are logged.
        /// </summary>
        public void SafeClose()
        {
            try
            {
                if (InnerChannel.State != CommunicationState.Faulted)
                {
                    ((ICommunicationObject)InnerChannel).Close();
                }
                else
                {
                    InnerChannel.Abort();
                }
            }
            catch (CommunicationException)
            {
                InnerChannel.Abort();
            }
            catch (TimeoutException)
            {
                InnerChannel.Abort();
            }
            catch (Exception e)
            {
                InnerChannel.Abort();
                qualelia.Logging.qualeliaLogger.DebugFormat("Unexpected exception in CCDiagnosticsClient::SafeClose: {0}", e);
            }
        }

        /// <summary>
        /// Each method below forwards directly to the service channel. The first call opens the
        /// channel, and faults propagate to the caller.
        /// </summary>
        public string GetConfiguration()
        {
            return Channel.GetConfiguration();
        }

        public CCStatus GetStatus()
        {
            return Channel.GetStatus();
        }

        public LicenseInfo GetLicenseInfo()
        {
            return Channel.GetLicenseInfo();
        }

        public CameraStatus GetCameraStatus(string cameraId)
        {
            return Channel.GetCameraStatus(cameraId);
        }

        [Obsolete]  //too slow with many segments
        public CCSegment[] GetCameraSegments(string cameraId)
        {
            return Channel.GetCameraSegments(cameraId);
        }

        public SegmentPartition GetCameraSegmentPartition(string cameraId, Int64 fromTimeStamp)
        {
            return Channel.GetCameraSegmentPartition(cameraId, fromTimeStamp);
        }

        public SegmentChangeList GetCameraSegmentsChangeList(string cameraId, Int64 fromTimeStamp)
        {
            return Channel.GetCameraSegmentsChangeList(cameraId, fromTimeStamp);
        }

        [Obsolete] //slow with many sequences, not used by cc client program
        public List<CCSequence> GetSequences(string cameraId, string nameFilter, Int64 beginFilter, Int64 endFilter)
        {
            return Channel.GetSequences(cameraId, nameFilter, beginFilter, endFilter);
        }

        public List<ClientConnectionInfo> GetClientConnections()
        {
            return Channel.GetClientConnections();
        }
        

        /// <summary>
        /// These checks take a LoginData object.
        /// </summary>
        public bool CheckUserPasswordV4(LoginData logindata)
        {
            return Channel.CheckUserPasswordV4(logindata);
        }

        public bool HasRightV4(LoginData logindata, String cameraId, uint right)
        {
            return Channel.HasRightV4(logindata, cameraId, right);
        }

        /// <summary>
        /// These overloads pass the user name and password as separate strings.
        /// </summary>
        public bool CheckUserPassword(string userName, string password)
        {
            return Channel.CheckUserPassword(userName, password);
        }

        public bool HasRight(string userName, string password, String cameraId, uint right)
        {
            return Channel.HasRight(userName, password, cameraId, right);
        }

        public CCVersionUpgrade GetActualVersionUpdateData()
        {
            return Channel.GetActualVersionUpdateData();
        }

    }

    /// <summary>
    /// Header of a camera index, including the video formats it accepts.
    /// </summary>
    [DataContract]
    public class IndexHeader
    {
        [DataMember]
        public string Version;
        [DataMember]
        public bool IsReady;
        [DataMember]
        public bool IsRebuilding;
        [DataMember]
        public int NrEntries;
        [DataMember]
        public int RebuildNr;
        [DataMember]
        public VideoFormat[] AllowedFormats;
    }

    /// <summary>
    /// The index header and segments together with any error messages and a count of available
    /// files.
    /// </summary>
    [DataContract]
    public class IndexFileContent
    {
        [DataMember]
        public IndexHeader Header;

        [DataMember]
        public CCSegment[] Segments;

        [DataMember]
        public string[] Errors;

        [DataMember]
        public int NrAvailableFiles;
    }

}
