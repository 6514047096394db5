/*
 * Names the severity a validation message is given.
 */
namespace qualelia.CaptureCAM
{
    public enum ValidationMessageType
    {
        Info,
        Warning,
        Error
    }
}
