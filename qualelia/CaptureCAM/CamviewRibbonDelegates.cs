/*
 * Delegates for ribbon check-group changes and edit value changes, plus an add or remove action
 * for dynamic drop-down items.
 */
namespace qualelia.CaptureCAM
{
    public delegate void CamviewRibbonCheckGroupItemCheckChanged(object sender, CamviewRibbonCheckGroupItemCheckChangedEventArgs e);

    public delegate void CamviewRibbonEditValueChanged(ICamViewRibbonItem button, object value);

    public enum DynamicDropDownItemAction
    {
        Add,
        Remove
    }
}
