/*
 * Data contracts for pan, tilt and zoom control: capabilities made of x, y and z ranges for four
 * movement spaces, presets, and a status with position, move state and command counts.
 * Constructors fill nested objects so a fresh instance can be walked without null checks on them.
 */
using System;
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM {
    [DataContract]
    public class PTZCapabilities {
        [DataMember]
        public PTZPositionZoomCapabilities AbsolutePTZPositionSpace;

        [DataMember]
        public PTZPositionZoomCapabilities RelativePTZTranslationSpace;

        [DataMember]
        public PTZPositionZoomCapabilities ContinuousPTZVelocitySpace;

        [DataMember]
        public PTZPositionZoomCapabilities PTZSpeedSpace;

        [DataMember]
        public bool HomeSupported;

        [DataMember]
        public bool AutoFocusSupported;


        [DataMember]
        public bool AutoFocusOn;

        /// <summary>
        /// Each space gets its own instance, so changing one space's ranges never alters another.
        /// </summary>
        public PTZCapabilities() {
            AbsolutePTZPositionSpace = new PTZPositionZoomCapabilities();
            RelativePTZTranslationSpace = new PTZPositionZoomCapabilities();
            ContinuousPTZVelocitySpace = new PTZPositionZoomCapabilities();
            PTZSpeedSpace = new PTZPositionZoomCapabilities();
        }
    }

    [DataContract]
    public class PTZPositionZoomCapabilities {
        [DataMember]
        public PTZRange xRange;

        [DataMember]
        public PTZRange yRange;

        [DataMember]
        public PTZRange zRange;

        public PTZPositionZoomCapabilities() {
            xRange = new PTZRange();
            yRange = new PTZRange();
            zRange = new PTZRange();
        }
    }

    [DataContract]
    public class PTZRange {
        [DataMember]
        public float min;

        [DataMember]
        public float max;

        /// <summary>
        /// Both bounds start at 0, so an unfilled range spans nothing.
        /// </summary>
        public PTZRange() {
            min = 0;
            max = 0;
        }
    }

    [DataContract]
    public class PTZPreset {
        [DataMember]
        public string Name;

        [DataMember]
        public string token;

        [DataMember]
        public int Number;

        [DataMember]
        public PanTiltZoomVector position;

        public PTZPreset() {
            Name = string.Empty;
            token = string.Empty;
            position = new PanTiltZoomVector();
        }

        
    }

    [DataContract]
    public class PTZStatus {
        [DataMember]
        public PanTiltZoomVector position;

        [DataMember]
        public PTZMoveStatus move_status;

        [DataMember]
        public string error;

        [DataMember]
        public DateTime utc_time; //corresponds to the iso datatime

        [DataMember]
        public int NrOfCommands;

        [DataMember]
        public int NrDroppedCommands;

        /// <summary>
        /// error is left null, unlike the strings set in the other constructors.
        /// </summary>
        public PTZStatus() {
            position = new PanTiltZoomVector();
            move_status = new PTZMoveStatus();
        }
    }

    [DataContract]
    public class PTZMoveStatus {
        [DataMember]
        public string PanTilt;

        [DataMember]
        public string Zoom;

        public PTZMoveStatus() {
            PanTilt = string.Empty;
            Zoom = string.Empty;
        }
    }
}
