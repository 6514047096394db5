/*
 * Ribbon item that holds an array of child button descriptions, with no caption, no image and
 * small size; the array is kept as given, not copied.
 */
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonButtonGroup : CamviewRibbonButton, ICamViewRibbonButtonGroupProps
	{
		public ICamViewRibbonButtonProps[] ButtonProps { get; private set; }

		public CamviewRibbonButtonGroup(int barItemId, ICamViewRibbonButtonProps[] props) 
			: base(barItemId, null, CamviewRibbonButtonImageIndex.None, false)
		{
			ButtonProps = props;
		}
	}
}
