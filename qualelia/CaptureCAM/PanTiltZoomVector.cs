using System.Runtime.Serialization;

namespace qualelia.CaptureCAM {
    [DataContract]
    public class PanTiltZoomVector {
        #region members
        // Ptz.PanTiltNormSpace
        // "http://www.onvif.org/ver10/tptz/PanTiltSpaces/PositionGenericSpace"
        // x,y
        
        [DataMember] //coordinates of requested pantilt
        public float x;
        [DataMember] //coordinates of requested pantilt
        public float y;

        [DataMember] //coordinatespace of pantilt
        public string pantilt_space;


        // Ptz.ZoomNormSpace
        //"http://www.onvif.org/ver10/tptz/ZoomSpaces/PositionGenericSpace"
        //x
        [DataMember]
        public float z; //coordinates of zoom

        [DataMember]
        public string zoom_space;// coordinatespace of zoom
        #endregion

               
        /// <summary>
        /// The space strings are left null. Only the coordinates default to 0.
        /// </summary>
        public PanTiltZoomVector() {
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
        }
    }
}
