/*
 * Session-based contract that returns a server file's contents as a Stream and has a callback
 * contract.
 */
using System.IO;
using System.ServiceModel;

namespace qualelia.CaptureCAM
{
    [ServiceContract(CallbackContract = typeof(ICCFileRetriveCallback), SessionMode = SessionMode.Required)]
    public interface ICCFileRetrieve
    {
        [OperationContract(IsOneWay = false)]
        Stream RetrieveFile(string path);
    }
}
