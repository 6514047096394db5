/*
 * Client proxy and data contracts for querying a machine vision process about its HALCON programs
 * over WCF net.tcp. CMachineVisionInfoClient shares one binding, built once by its static
 * constructor, across all instances, forwards Ping and program-info calls straight to the channel,
 * and SafeClose ends the channel by closing or aborting it depending on its state. The data
 * classes carry procedure timing with running minimum and maximum, video and PDA counters and
 * buffers, and program descriptions. MVProgramInfo finds PDA and video-out modules first by number
 * and then by name, and MVVideoOutModuleInfo turns encoder settings and codec into the values it
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using qualelia.CaptureCAM;
using qualelia.Capture.Encoders;
using qualelia.Logging;
using System.ServiceModel;
using System.Net.Sockets;
using System.Runtime.Serialization;

namespace qualelia.Capture.MachineVision
{
    public sealed class MVisionWCFParams
    {
        /// <summary>
        /// Composite format string: {0} is the host and {1} the port of the info service.
        /// </summary>
        public static readonly string InfoURI = "net.tcp://{0}:{1}/MVisionWCFInfoService";

        //Named pipe with session id
        [Obsolete]
        public static readonly string DiagURI = "net.pipe://localhost/MVisionDiagService_{0}";

    }

    #region Client proxy classes

	[Obsolete]
	public class CMachineVisionInfoClient : ClientBase<IMVisionWCFInfoService>, IMVisionWCFInfoService
    {
        /// <summary>
        /// Built once in the static constructor before the first client exists and passed to every
        /// instance, so any change to it affects all clients.
        /// </summary>
        static NetTcpBinding binding;
        static CMachineVisionInfoClient()
        {
            // No transport or message security, and the second argument turns reliable sessions
            // off.
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(60);
            binding.SendTimeout = TimeSpan.FromSeconds(20);
            // Replies over 20 × 1024 = 20480 bytes are rejected by the channel with an exception,
            // so a full MVInfo with many programs and modules must fit in this. MaxBufferSize is
            // kept equal to it, as buffered transfer requires.
            binding.MaxReceivedMessageSize = 20 * 1024;
            binding.MaxBufferSize = 20 * 1024;
            binding.MaxBufferPoolSize = 4 * 1024;
            binding.ReliableSession.Enabled = false;
            // Lifting all XML reader quotas leaves the 20480-byte message size as the only cap on
            // reply content.
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 10;
            binding.ListenBacklog = 10;
        }

        /// <summary>
        /// uri must be a full address, for example InfoURI formatted with host and port;
        /// EndpointAddress rejects a malformed string with an exception.
        /// </summary>
        public CMachineVisionInfoClient(string uri)
            : base(binding, new EndpointAddress(uri)) { }

        public CMachineVisionInfoClient(EndpointAddress ep)
            : base(binding, ep) { }

        /// <summary>
        /// Never throws: a faulted channel cannot be closed, so it is aborted, and if Close fails
        /// with a communication error, a timeout or anything else, the channel is aborted so it is
        /// released either way. Only unexpected exceptions are logged.
        /// </summary>
        public void SafeClose()
        {
            try
            {
                if (InnerChannel.State != CommunicationState.Faulted)
                    InnerChannel.Close();
                else
                    InnerChannel.Abort();
            }
            catch (CommunicationException)
            {
                InnerChannel.Abort();
            }
            catch (TimeoutException)
            {
                InnerChannel.Abort();
            }
            catch (Exception ex)
            {
                InnerChannel.Abort();
                // Logged at debug level after the abort, so the channel is already released by the
                // time the message is written.
                qualeliaLogger.DebugFormat("Unexpected exception in CMachineVisionClient::SafeClose: {0}", ex);
            }
        }

        /// <summary>
        /// Unlike SafeClose, exceptions from the channel reach the caller, so a failed Ping can
        /// serve as a reachability check.
        /// </summary>
        public void Ping()
        {
            Channel.Ping();
        }

        public MVInfo GetAllHalconProgramsInfo()
        {
            return Channel.GetAllHalconProgramsInfo();
        }

        /// <summary>
        /// Returns what the service reports for this programId; how an unknown id is answered is
        /// decided by the service.
        /// </summary>
        public MVProgramInfo GetHalconProgramInfo(UInt32 programId)
        {
            return Channel.GetHalconProgramInfo(programId);
        }
    }

    #endregion


    #region Data contract classes

    /// <summary>
    /// Stats about the general status of the HALCON application.
    /// </summary>

	[Obsolete]
	[System.Runtime.Serialization.DataContract]
    public class GeneralStats
    {
        /// <summary>
        /// Name of the monitored process
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ProcessName;

        /// <summary>
        /// Dynamic general status of HALCON
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public MVProgramStatus Status;

        /// <summary>
        /// Frequency of the internal performance counter provider
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Int64 PerformanceCounterFrequency;

        /// <summary>
        /// Global statistics for each potential HALCON procedure(init_thread, execute_thread and cleanup_thread).
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public ProcedureStats InitStats, MainStats, CleanupStats;
    }

    /// <summary>
    /// Stats about the general status of the video input
    /// </summary>

	[Obsolete]
	[System.Runtime.Serialization.DataContract]
    public class VideoInputStats
    {
        /// <summary>
        /// Starts both counters at zero; deserialization skips the constructor and takes the sent
        /// values.
        /// </summary>
        public VideoInputStats() { Reset(); }

        /// <summary>
        /// Number of successfully processed frames
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 ProcessedFrames;
        /// <summary>
        /// Number of dropped frames due to a lot of processing at once
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 DroppedFrames;

        /// <summary>
        /// Resets all counters.
        /// </summary>
        public void Reset()
        {
            ProcessedFrames = 0;
            DroppedFrames = 0;
        }
    }

    /// <summary>
    /// Stats about the general status of the PDA input
    /// </summary>

	[Obsolete]
	[System.Runtime.Serialization.DataContract]
    public class PDAInputStats
    {
        public PDAInputStats() { Reset(); }

        /// <summary>
        /// Number of successfully processed messages
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 ValidMessages;
        /// <summary>
        /// Number of invalid dropped messages
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 InvalidMessages;

        /// <summary>
        /// Current copy of the input buffer
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public byte[] CurrentBuffer;

        /// <summary>
        /// Offset for boolean/digital values
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int DigitalsOffset;

        /// <summary>
        /// Resets all counters.
        /// </summary>
        public void Reset()
        {
            ValidMessages = 0;
            InvalidMessages = 0;

            // CurrentBuffer may be null; when present, Reset zeroes its contents but keeps the
            // same array and length.
            if (CurrentBuffer != null)
                Array.Clear(CurrentBuffer, 0, CurrentBuffer.Length);
        }
    }

    /// <summary>
    /// Stats for specific HALCON procedures like init_thread, exec_thread and cleanup_thread.
    /// Data is compiled using the Halcon script and inserted into the HALCON pipe.
    /// </summary>

	[Obsolete]
	[System.Runtime.Serialization.DataContract]
    public class ProcedureStats
    {

        /// <summary>
        /// Records this machine's Stopwatch tick rate before Reset; Reset never touches the
        /// frequency, so it survives resets.
        /// </summary>
        public ProcedureStats()
        {
            perfCounterFrequency = System.Diagnostics.Stopwatch.Frequency;
            Reset();
        }

        /// <summary>
        /// Internal frequency used for accurate time measurements 
        /// </summary>
        public Int64 PerformanceCounterFrequency { get { return perfCounterFrequency; } }

        /// <summary>
        /// The private fields carry DataMember and the properties do not, so minimum and maximum
        /// are sent as stored, not rebuilt on the receiving side.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for set_variables </summary>
        private Int64 setVarsAct;
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for set_variables </summary>
        private Int64 setVarsMin;
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for set_variables </summary>
        private Int64 setVarsMax;

        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for actual execution </summary>
        private Int64 execAct;
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for actual execution </summary>
        private Int64 execMin;
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for actual execution </summary>
        private Int64 execMax;

        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for get_variables </summary>
        private Int64 getVarsAct;
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for get_variables </summary>
        private Int64 getVarsMin;
        [System.Runtime.Serialization.DataMember]
        /// <summary> Performance count for get_variables </summary>
        private Int64 getVarsMax;

        /// <summary>
        /// Serialized along with the counts, so a received instance carries the sender's frequency.
        /// Dividing a count by it gives seconds, e.g. 50,000 / 10,000,000 = 0.005 s.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private Int64 perfCounterFrequency;

        /// <summary>
        /// Resets all values to its defaults, like calling the constructor.
        /// </summary>
        public void Reset()
        {
            // Each minimum starts at Int64.MaxValue and each maximum at 0, so the first sample
            // becomes the minimum and any non-negative sample can raise the maximum. Before any
            // sample, the Min properties read Int64.MaxValue.
            setVarsAct = 0;
            setVarsMax = 0;
            setVarsMin = Int64.MaxValue;

            execAct = 0;
            execMax = 0;
            execMin = Int64.MaxValue;

            getVarsAct = 0;
            getVarsMax = 0;
            getVarsMin = Int64.MaxValue;
        }

        /// <summary>
        /// Performance count for last execution of set_variables
        /// </summary>
        public Int64 SetVariablesAct
        {
            get { return setVarsAct; }
            // Setting the Act value is the only path that moves min and max. Samples 30, 10, 20
            // leave Act 20, Min 10, Max 30.
            set
            {
                setVarsAct = value;
                if (setVarsMin > setVarsAct)
                    setVarsMin = setVarsAct;
                if (setVarsMax < setVarsAct)
                    setVarsMax = setVarsAct;
            }
        }

        /// <summary>
        /// Minimal performance count for set_variables since starting or reset
        /// </summary>
        public Int64 SetVariablesMin { get { return setVarsMin; } }
        /// <summary>
        /// Maximal performance count for set_variables since starting or reset
        /// </summary>
        public Int64 SetVariablesMax { get { return setVarsMax; } }

        /// <summary>
        /// Performance count for last execution of scripting step
        /// </summary>
        public Int64 ExecutionAct
        {
            get { return execAct; }
            // Same running minimum and maximum update as SetVariablesAct, applied to the execution
            // counts.
            set
            {
                execAct = value;
                if (execMin > execAct)
                    execMin = execAct;
                if (execMax < execAct)
                    execMax = execAct;
            }
        }
        /// <summary>
        /// Minimal performance count for scripting step since starting or reset
        /// </summary>
        public Int64 ExecutionMin { get { return execMin; } }
        /// <summary>
        /// Maximal performance count for scripting step since starting or reset
        /// </summary>
        public Int64 ExecutionMax { get { return execMax; } }

        /// <summary>
        /// Performance count for last execution of get_variables
        /// </summary>
        public Int64 GetVariablesAct
        {
            get { return getVarsAct; }
            // Same running minimum and maximum update, applied to the get_variables counts.
            set
            {
                getVarsAct = value;
                if (getVarsMin > getVarsAct)
                    getVarsMin = getVarsAct;
                if (getVarsMax < getVarsAct)
                    getVarsMax = getVarsAct;
            }
        }
        /// <summary>
        /// Minimal performance count for get_variables since starting or reset
        /// </summary>
        public Int64 GetVariablesMin { get { return getVarsMin; } }
        /// <summary>
        /// Maximal performance count for get_variables since starting or reset
        /// </summary>
        public Int64 GetVariablesMax { get { return getVarsMax; } }
    }

    /// <summary>
    /// Stats about the general status of the video output
    /// </summary>

	[Obsolete]
	[System.Runtime.Serialization.DataContract]
    public class VideoOutputStats
    {
        /// <summary>
        /// IsHWEncoder and EncoderType are set only here; Reset clears the five frame and byte
        /// counters, and RawSize, IsHWEncoder and EncoderType keep their values across resets.
        /// </summary>
        public VideoOutputStats()
        {
            IsHWEncoder = false;
            EncoderType = EncoderType.Invalid;
            Reset();
        }

        /// <summary>
        /// Number of successfully processed frames
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 ProcessedFrames;

        /// <summary>
        /// Number of dropped frames due to a lot of processing at once
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 DroppedFrames;

        /// <summary>
        /// Number of rejected frames if no encoder is available
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 RejectedFrames;

        /// <summary>
        /// Number of bytes after image compression
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt64 EncodedBytes;

        /// <summary>
        /// Number of bytes before image compression
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt64 RawSize;

        /// <summary>
        /// Number of encoded frames
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UInt32 EncodedFrames;

        /// <summary>
        /// flag if we are using a hw encoder or sw encoder
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Boolean IsHWEncoder;

        /// <summary> Type of encoder, H264(sw), H264(hw), HEVC(sw), HEVC(hw)
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public EncoderType EncoderType;

        /// <summary>
        /// Resets all counters.
        /// </summary>
        public void Reset()
        {
            ProcessedFrames = 0;
            DroppedFrames = 0;
            RejectedFrames = 0;
            EncodedBytes = 0;
            EncodedFrames = 0;

        }
    }

    /// <summary>
    /// Stats about the general status of the PDA output
    /// </summary>

    [Obsolete]
    [System.Runtime.Serialization.DataContract]
    public class PDAOutputStats
    {
		/// <summary>
		/// Both buffers start null, so this first Reset does nothing; later resets zero any buffer
		/// assigned since, keeping its length.
		/// </summary>
		public PDAOutputStats() { Reset(); }

        /// <summary>
        /// Current copy of the numeric output buffer
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Byte[] CurrentNumericBuffer;

        /// <summary>
        /// Current copy of the technostring output buffer
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Byte[] CurrentTechnoBuffer;

        /// <summary>
        /// Offset for boolean/digital values
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Int32 DigitalsOffset;

        /// <summary>
        /// Resets all counters.
        /// </summary>
        public void Reset()
        {
            if(CurrentNumericBuffer != null)
                Array.Clear(CurrentNumericBuffer, 0, CurrentNumericBuffer.Length);
            if(CurrentTechnoBuffer != null)
                Array.Clear(CurrentTechnoBuffer, 0, CurrentTechnoBuffer.Length);
        }
    }

    /// <summary>
    /// Carries both Serializable and DataContract, so it can go through the runtime serializer (all
    /// fields) or the data contract serializer (DataMember fields).
    /// </summary>
    [Serializable]
    [Obsolete]
    [DataContract]
    public class MVInfo
    {
        [DataMember]
        public string Hostname;
        [DataMember]
        public Version Version;
        [DataMember]
        public MVGeneralStatus Status;
        [DataMember]
        public List<MVProgramInfo> HalconPrograms;
    }

    [Serializable]
    [Obsolete]
    [DataContract]
    public class MVProgramInfo
    {
        [DataMember]
        public bool Active;
        [DataMember]
        public bool OfflineProcessing;
        [DataMember]
        public string OfflineMasterName;
        [DataMember]
        public string OfflineMasterServer;
        [DataMember]
        public string OfflineMasterId;
        [DataMember]
        public uint ProgramId;
        [DataMember]
        public string Name;
        [DataMember]
        public MVProgramStatus Status;
        [DataMember]
        /// <summary> Modules for HALCON PDA inputs </summary>
        public List<MVPdaModuleInfo> PdaInputModules;
        [DataMember]
        /// <summary> Modules for HALCON PDA outputs </summary>
        public List<MVPdaModuleInfo> PdaOutputModules;
        [DataMember]
        /// <summary> Modules for HALCON video outputs </summary>
        public List<MVVideoOutModuleInfo> VideoOutputModules;

        /// <summary>
        /// Returns the PDA module defined by the id or name (if id is invalid or not found).
        /// </summary>
        /// <param name="bInput">true for input modules</param>
        /// <param name="modId">module id</param>
        /// <param name="modName">module name (used if id is invalid or not found)</param>
        /// <returns></returns>
        public MVPdaModuleInfo GetPDAModule(bool bInput, UInt16 modId, string modName)
        {
            // bInput picks the list to search; nothing else in the lookup depends on it.
            var modules = bInput ? this.PdaInputModules : this.PdaOutputModules;

            // A null or empty list returns null without looking at modId or modName.
            if (modules == null || modules.Count == 0)
                return null;

            //first, we look at the id
            foreach (MVPdaModuleInfo mod in modules)
            {
                // An id match wins over any name match; with duplicate ids, the first module in
                // list order is returned.
                if (mod.ModuleNr == modId)
                    return mod;
            }

            //now, we look at the name
            foreach (MVPdaModuleInfo mod in modules)
            {
                // Case-insensitive name match, only reached when no id matched. Id 5 absent and
                // modName "pda_in" finds a module named "PDA_IN". String.Compare treats two nulls
                // as equal, so a null modName matches a module whose Name is null.
                if (String.Compare(mod.Name, modName, true) == 0)
                    return mod;
            }

            return null;
        }

        /// <summary>
        /// Returns the output module defined by the id or name (if id is invalid or not found).
        /// </summary>
        /// <param name="camId">module id</param>
        /// <param name="camName">module name (used if id is invalid or not found)</param>
        /// <returns></returns>
        public MVVideoOutModuleInfo GetVideoOutModule(UInt16 camId, string camName)
        {
            // Same two-pass search as GetPDAModule, over the video output list only.
            var modules = this.VideoOutputModules;

            if (modules == null || modules.Count == 0)
                return null;

            //first, we look at the id
            foreach (MVVideoOutModuleInfo mod in modules)
            {
                // ModuleNr is compared with camId; the first id match is returned before any name
                // is checked.
                if (mod.ModuleNr == camId)
                    return mod;
            }

            //now, we look at the name
            foreach (MVVideoOutModuleInfo mod in modules)
            {
                // Fallback by case-insensitive name, with the same null handling as in
                // GetPDAModule.
                if (String.Compare(mod.Name, camName, true) == 0)
                    return mod;
            }

            return null;
        }
    }

    [Serializable]
    [Obsolete]
    [DataContract]
    public class MVPdaModuleInfo
    {
        [DataMember]
        /// <summary> Whether this module is active or not </summary>
        public bool Active;
        [DataMember]
        /// <summary> Program-wide module number (ID) </summary>
        public UInt16 ModuleNr;
        [DataMember]
        /// <summary> Module name </summary>
        public string Name;
        [DataMember]
        /// <summary> Local port number this module listens to </summary>
        public UInt16 PortNr;
        [DataMember]
        /// <summary> Nominal timebase of this message [ns] </summary>
        public Int32 Timebase;
        [DataMember]
        /// <summary> List of signal descriptions in this message which contain analog data </summary>
        public List<MVPdaSignal> AnalogSignals;
        [DataMember]
        /// <summary> List of signal descriptions in this message which contain boolean data </summary>
        public List<MVPdaSignal> DigitalSignals;
        [DataMember]
        /// <summary> List of signal descriptions in this message which contain string data. </summary>
        public List<MVPdaSignal> Technostrings;
        [DataMember]
        public UInt16 ConfigID;
    }

    [Serializable]
    [Obsolete]
    [DataContract]
    public class MVPdaSignal
    {
        private string name;
        [DataMember]
        /// <summary> Signal name </summary>
        public string Name { get { return name; } set { name = value; } }

        private string unit;
        [DataMember]
        /// <summary> Signal unit </summary>
        public string Unit { get { return unit; } set { unit = value; } }

        private int length;
        [DataMember]
        /// <summary> String length of this signal </summary>
        public int Length { get { return length; } set { length = value; } }

        private MVPdaDataType dataType;
        [DataMember]
        /// <summary> Type of signal </summary>
        public MVPdaDataType DataType { get { return dataType; } set { dataType = value; } }

        private bool bActive;
        [DataMember]
        /// <summary> Whether to enable this signal or not </summary>
        public bool Active { get { return bActive; } set { bActive = value; } }
    }

    [Serializable]
    [Obsolete]
    [DataContract]
    public class MVVideoOutModuleInfo
    {
        [DataMember]
        /// <summary> Whether this module is active or not </summary>
        public bool Active;
        [DataMember]
        /// <summary> Program-wide module number (ID) </summary>
        public ushort ModuleNr;
        [DataMember]
        /// <summary> Module name </summary>
        public string Name;
        [DataMember]
        /// <summary> Used to demultiplex video outputs </summary>
        public int VideoPort;
        [DataMember]
        /// <summary>Image width and height</summary>
        public int Width, Height;
        [DataMember]
        /// <summary>Framerate of the output</summary>
        public double Framerate;
        [DataMember]
        public int GOPSize;
        /// <summary>
        /// The codec travels as this private int; the Codec property casts it to and from MVCodec.
        /// </summary>
        [DataMember]
        /// <summary>Video codec</summary>
        private int codec;
        public MVVideoOutModuleInfo() { }
        /// <summary>
        /// Copies size, frame rate and GOP size only; the codec stays at its default until SetCodec
        /// or Codec is set, and Active, ModuleNr, Name and VideoPort keep their defaults.
        /// </summary>
        public MVVideoOutModuleInfo(EncoderConfig encConfig)
        {
            Width = encConfig.Width;
            Height = encConfig.Height;
            Framerate = encConfig.Framerate;
            GOPSize = encConfig.GOPSize;
        }

        public MVCodec Codec
        {
            get { return (MVCodec)codec; }
            set { this.codec = (int)value; }
        }
        
        /// <summary>
        /// Only Codec.HEVC maps to MVCodec.HEVC; every other encoder codec becomes H264.
        /// </summary>
        public void SetCodec(Codec value)
        {
            // The property Codec hides the enum's simple name here, so the enum is named in full.
            if (value == qualelia.Capture.Encoders.Codec.HEVC)
                Codec = MVCodec.HEVC;
            else
                Codec = MVCodec.H264;
        }
        /// <summary>
        /// The result depends only on Codec: HEVC returns one value, and every other codec returns
        /// the other.
        /// </summary>
        public uint GetColorFormat()
        {
            if (Codec == MVCodec.HEVC)
                return 1129727304u; // FourCC 'HEVC'
            else
                return 826496577u; // FourCC 'AVC1'
        }
    }

    #endregion
}
