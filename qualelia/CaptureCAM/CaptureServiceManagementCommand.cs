/*
 * Commands to start or stop the capture service.
 */
namespace qualelia.CaptureCAM
{
    public enum CaptureServiceManagementCommand
    {
        Start,
        Stop
    }
}
