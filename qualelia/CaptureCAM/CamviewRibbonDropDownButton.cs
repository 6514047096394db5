/*
 * Describes a ribbon drop-down button with separate image indexes for selected and unselected
 * entries. ActAsDropDown is the only property that can be changed after construction.
 */
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonDropDownButton : CamviewRibbonButton, ICamviewRibbonDropDownButtonProps
	{
		public int SelectedItemImageIndex { get; private set; }
		public int UnselectedItemImageIndex { get; private set; }
		public bool ActAsDropDown { get; set; }

		public CamviewRibbonDropDownButton(int barItemId, string caption, CamviewRibbonButtonImageIndex index, int selectedItemImageIndex, int unselectedItemImageIndex) : base(barItemId, caption, index, false)
		{
			SelectedItemImageIndex = selectedItemImageIndex;
			UnselectedItemImageIndex = unselectedItemImageIndex;
		}
	}
}
