/*
 * Target pixel formats for the converter; NV12, with value 0, is the only one.
 */
namespace qualelia.CaptureCAM
{
    public enum ConverterFourCC
    {
        NV12 = 0
    }
}
