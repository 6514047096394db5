/*
 * Contract for converting raw infrared bytes to Kelvin values, with a factory whose bool result
 * callers must check before using calculator.
 */
namespace qualelia.CaptureCAM
{
    public partial interface IInfraRedCalculator
    {
        short[] GetKelvinArray(byte[] rawArray, int width, int height);

        int GetKelvin(int pixelIndexer, byte[] rawArray);
    }

    public static class InfraRedCalculatorFactory
    {
        public static bool GetCalculator(string model, string vendor, int deviceId, out IInfraRedCalculator calculator)
        {
            calculator = null;

            return false;
        }
    }
}
