/*
 * Serializable outcome of a management call: a success flag plus an error text.
 */
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM {
    [DataContract]
    public class CCManagementResult {
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string Error { get; set; }

        public CCManagementResult() {}

        
    }
}
