/*
 * Adds one call to the session-based GigE control contract that fetches measurement data for a
 * digitizer id inside an existing session.
 */
using System.ServiceModel;

namespace qualelia.Capture.GigE
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IWCFValidationCallback))]
    public interface IGigEWCFControlService2 : IGigEWCFControlService
    {
        [OperationContract(IsInitiating = false, IsTerminating = false)]
        FlirAx5MeasurementData GetFlirAx5MeasurementData(int digitizerId);
    }
}
