/*
 * Signature for a ribbon item reporting its new edit value as an object.
 */
namespace qualelia.CaptureCAM
{
    public delegate void CamViewRibbonEditValueChanged(ICamViewRibbonItem sender, object value);
}
