using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace qualelia.CaptureCAM.Utility.Controls
{
    /// <summary>
    /// A check box that shows its Image after the caption.
    /// </summary>
    public class CheckEditEx : CheckEdit
    {
        public CheckEditEx()
        {
            TextImageRelation = TextImageRelation.TextBeforeImage;
            ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
