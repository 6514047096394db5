using DevExpress.XtraEditors;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>
    /// The base of the HMI's forms.
    /// </summary>
    public class BaseQualeliaDxForm : XtraForm
    {
    }
}
