/*
 * Enums for linear mode (Off/On) and linear resolution (Low/High), each numbered 0 and 1.
 */
namespace qualelia.Capture.GigE
{
    public enum FlirAx5LinearMode
    {
        Off = 0,
        On = 1
    }

    public enum FlirAx5LinearResolution
    {
        Low = 0,
        High = 1
    }
}
