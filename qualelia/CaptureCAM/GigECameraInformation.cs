/*
 * Data contract for one GigE camera: identity strings, the MAC address stored as a number, and the
 * current, largest and smallest width, height and frame rate.
 */
using System;
using System.Runtime.Serialization;


namespace qualelia.CaptureCAM {
    [DataContract]
    public class GigECameraInformation {
        [DataMember]
        public string CameraVendor;

        [DataMember]
        public string CameraModel;

        [DataMember]
        public string UserDefinedName;

        [DataMember]
        public long MACAddress;

        [DataMember]
        public Int32 Width;

        [DataMember]
        public Int32 Height;

        [DataMember]
        public double Framerate;

        [DataMember]
        public Int32 MaxWidth;

        [DataMember]
        public Int32 MaxHeight;

        [DataMember]
        public double MaxFramerate;

        [DataMember]
        public Int32 MinWidth;

        [DataMember]
        public Int32 MinHeight;

        [DataMember]
        public double MinFramerate;

        /// <summary>
        /// Strings start empty instead of null. Width, Height and Framerate are left at their
        /// default of zero, like the numbers set here.
        /// </summary>
        public GigECameraInformation() {
            CameraVendor = string.Empty;
            CameraModel = string.Empty;
            UserDefinedName = string.Empty;
            MACAddress = 0;
            MaxWidth = 0;
            MaxHeight = 0;
            MaxFramerate = 0;
            MinWidth = 0;
            MinHeight = 0;
            MinFramerate = 0;
        }
    }
}
