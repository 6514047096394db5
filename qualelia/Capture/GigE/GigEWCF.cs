/*
 * Defines the WCF data contracts and endpoint addresses exchanged with a GigE capture service:
 * replies for MIL loading and camera validation, diagnostic commands, support-file results, and
 * per-camera and application statistics. Several types keep an enum value in an int field and
 * expose an enum-typed property that casts both ways, so only the integer goes on the wire.
 * GigEDiagCommand carries an arbitrary object by running it through ObjectSerializer into a byte
 * array. No state is shared between the types; each is a plain carrier that one side fills and the
 * other reads.
 */
using System;
using System.ServiceModel;
using System.Net.Sockets;
using System.Net;
using System.Runtime.Serialization;
using System.Reflection;
using qualelia.CaptureCAM;
using qualelia.Capture.Encoders;

namespace qualelia.Capture.GigE
{
    public sealed class GigEWCFParams
    {
        /// <summary>
        /// A complete net.tcp address on the local machine with a fixed port, usable as is without
        /// formatting.
        /// </summary>
        public static readonly string GigEWCFControlServiceURI = "net.tcp://localhost:14810/GigEWCFControlService";
        /// <summary>
        /// Composite format string: {0} takes the host and {1} the port, so it must go through
        /// String.Format before it is a valid URI.
        /// </summary>
        public static readonly string GigEWCFDiagServiceURI = "net.tcp://{0}:{1}/GigEWCFDiagService";
    }

    [DataContract]
    public class MILLoadReply
    {
        /// <summary>
        /// The fields are private but carry DataMember, so the data contract serializer writes
        /// them; the Success and ErrorMsg properties are only in-process accessors and are not
        /// serialized themselves.
        /// </summary>
        [DataMember]
        bool bSuccess;
        [DataMember]
        string errorMsg;

        /// <summary>
        /// A reply built without arguments reports failure with an empty message, so a reply nobody
        /// filled in never reads as success.
        /// </summary>
        public MILLoadReply()
        {
            bSuccess = false;
            errorMsg = "";
        }

        public MILLoadReply(bool bSuccess)
        {
            this.bSuccess = bSuccess;
            errorMsg = "";
        }

        public MILLoadReply(bool bSuccess, string errorMsg)
        {
            this.bSuccess = bSuccess;
            this.errorMsg = errorMsg;
        }

        public bool Success
        {
            get { return bSuccess; }
            set { bSuccess = value; }
        }

        public string ErrorMsg
        {
            get { return errorMsg; }
            set { errorMsg = value; }
        }
    }

    [DataContract]
    public class GigEValidationReply
    {
        [DataMember]
        GigEValidationStatus status;
        [DataMember]
        CGigECamSourceConfig camConfig;

        /// <summary>
        /// Starts as Invalid with camConfig left null until Config is set; the data contract
        /// serializer does not run this constructor, so a received reply has whatever values were
        /// sent.
        /// </summary>
        public GigEValidationReply()
        {
            status = GigEValidationStatus.Invalid;
        }
        
        public GigEValidationStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public CGigECamSourceConfig Config
        {
            get { return camConfig; }
            set { camConfig = value; }
        }
    }

    [DataContract]
    public class GigEDiagCommand
    {
        /// <summary>
        /// The int is what is serialized; CommandType casts it, and any int, including one with no
        /// matching GigECommandType member, casts without error.
        /// </summary>
        [DataMember]
        public int commandType;
        [DataMember]
        public byte[] extra;

        public GigECommandType CommandType
        {
            get { return (GigECommandType)commandType; }
            set { commandType = (int) value; }
        }

        public object Extra
        {
            // Every read of Extra rebuilds an object from the extra bytes and every write
            // re-serializes into extra, so only the byte array travels and the object type must be
            // something ObjectSerializer can handle.
            get { return qualelia.CaptureCAM.Utility.ObjectSerializer.ByteArrayToObject(extra); }
            set { extra = qualelia.CaptureCAM.Utility.ObjectSerializer.ObjectToByteArray(value); }
        }
    }

    /// <summary>
    /// Marked Serializable, so its public fields, including status as a plain int, are what the
    /// runtime serializer writes.
    /// </summary>
    [Serializable, Obfuscation(Exclude = false)]
    public class GigESupportFileResult
    {
        public int status; //GigESupportFileStatus
        public string File;
        public Int64 FileSize;
        public int RequestId;
        public string StatusMessage;
        public int Progress;

        public GigESupportFileResult()
        {
            // A new result starts as Error with RequestId -1 and empty strings, so an unfilled
            // result never looks successful.
            Status = GigESupportFileStatus.Error;
            File = string.Empty;
            FileSize = 0;
            StatusMessage = string.Empty;
            Progress = 0;
            RequestId = -1;
        }

        public GigESupportFileStatus Status
        {
            get { return (GigESupportFileStatus)status; }
            set { status = (int)value; }
        }

        /// <summary>
        /// Runs before fields are read from the stream, because deserialization skips the
        /// constructor; fields absent from the stream then keep these values. status and File are
        /// not set here, so if absent they stay 0 and null.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializingMethod(StreamingContext context)
        {
            FileSize = 0;
            RequestId = -1;
            StatusMessage = string.Empty;
            Progress = 0;
        }
    }


    #region Data contract classes

    /// <summary>
    /// Stats about the general status of a camera.
    /// </summary>
    /// 
    [DataContract]
    public class GigECamera
    {
        [DataMember]
        public int DeviceNr { get; set; }

        [DataMember]
        public GigEStats DeviceData { get; set; }

        public GigECamera(int deviceNr, GigEStats deviceData)
        {
            this.DeviceNr = deviceNr;
            this.DeviceData = deviceData;
            // Both constructors leave FileLocation null; only this one sets IsFileGabber
            // explicitly.
            this.FileLocation = null;
            this.IsFileGabber = false;
        }

        [DataMember]
        public string FileLocation { get; set; }

        //Offline mode & vendor: filegabber or imagesequence
        [DataMember]
        public bool IsFileGabber { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GigECamera()
        {
            // DeviceNr -1 and null DeviceData mark a camera object not yet filled; these defaults
            // apply only to objects built in code, not to deserialized ones.
            this.DeviceNr = -1;
            this.DeviceData = null;
            this.FileLocation = null;
        }

    }

    /// <summary>
    /// Stats about the general status of the application.
    /// </summary>
    [DataContract]
    public class GeneralApplicationStats
    {
        /// <summary>
        /// The status travels as this private int; the Status property casts it to and from
        /// GigEManagerStatus.
        /// </summary>
        [DataMember]
        private int StatusInternal;

        [DataMember]
        public GigESDK Sdk { get; set; }

        [DataMember]
        public string SdkVersion { get; set; }

        [DataMember]
        public string NvidiaVersion { get; set; }

        [DataMember]
        public string IntelVersion { get; set; }

        public GigEManagerStatus Status
        {
            get { return (GigEManagerStatus)StatusInternal; }
            set { StatusInternal = (Int32)value; }
        }

    }

    [DataContract]
    public class GigEStats
    {
        /// <summary>
        /// Two-way model and camera communication
        /// </summary>

        #region Constructor

        public GigEStats() { }

        #endregion

        #region Camera info

        //Data on Capture side required to get the camera identified
        [DataMember]
        public string CaptureCamName;      //qualelia.Capture interface source properties

        #endregion

        #region Camera info from SDK or viewer

        [DataMember]
        public string CameraVendor { get; set; }
        [DataMember]
        public string CameraModel { get; set; }
        [DataMember]
        public string NetworkAdapter { get; set; }
        [DataMember]
        public string IPAddress { get; set; }
        [DataMember]
        public string MACAddress { get; set; }
        [DataMember]
        public string CameraUsername { get; set; }
        [DataMember]
        public string AccessToken { get; set; }

        #endregion

        #region Frame grab statistics

        /// <summary>
        /// Frame counters are unsigned 32-bit values, so they cannot go negative and wrap past
        /// UInt32.MaxValue.
        /// </summary>
        [DataMember]
        public UInt32 ProcessedFrames;

        [DataMember]
        public UInt32 MissedFrames;

        [DataMember]
        public UInt32 CorruptFrames;

        [DataMember]
        public UInt32 RejectedFrames;

        /// <summary>Type of encoder: Software, NVidia or Intel</summary>
        [DataMember]
        public EncoderType EncType;

        /// <summary>Number of bytes of encoded frames</summary>
        [DataMember]
        public UInt64 EncodedBytes;

        /// <summary>Number of encoded frames</summary>
        [DataMember]
        public UInt32 EncodedFrames;

        /// <summary>State of the camera</summary>
        [DataMember]
        public GigEProcessStatus Status;

        [DataMember]
        public UInt32 InputBufferSize;

        /// <summary>Flag if we are using hardware acceleration.</summary>
        [DataMember]
        public bool UseHwAcceleration;

        /// <summary>Current grab frame rate.</summary>
        [DataMember]
        public UInt32 GrabFrameRate;

        /// <summary>Error indicator: gets the error state of the process.</summary>
        [DataMember]
        public bool ContainsError { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
 
        /// <summary>Connected indicator: gets the endpoint connected state of the process.</summary>
        [DataMember]
        public bool Connected { get; set; }

        /// <summary>Slave indicator: gets the slave/trigger state of the camera.</summary>
        [DataMember]
        public bool IsSlave { get; set; }

        #endregion
    }

    #endregion
}
