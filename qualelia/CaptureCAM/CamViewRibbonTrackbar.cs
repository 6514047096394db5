/*
 * Holds the range and step sizes of a ribbon trackbar on top of the common button properties.
 * Optional separator and edit width are passed through to the base button. The last constructor
 * leaves the range and steps at zero for a derived class to fill in.
 */
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
	public class CamViewRibbonTrackbar : CamviewRibbonButton, ICamViewRibbonTrackbarProps
	{
		public int Minimum { get; protected set; }
		public int Maximum { get; protected set; }
		public int LargeChange { get; protected set; }
		public int SmallChange { get; protected set; }

		public CamViewRibbonTrackbar(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge, int min, int max, int largeChange, int smallChange, bool addSeparator, int width)
			: base(barItemId, caption, imageIndex, isLarge, addSeparator)
		{
			Minimum = min;
			Maximum = max;
			LargeChange = largeChange;
			SmallChange = smallChange;
			EditWidth = width;
		}

		public CamViewRibbonTrackbar(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge, int min, int max, int largeChange, int smallChange, int width) 
			: this(barItemId, caption, imageIndex, isLarge, min, max, largeChange, smallChange, false, width)
		{
		}

		/// <summary>
		/// Uses no image. Minimum, Maximum, LargeChange and SmallChange stay 0 until the derived
		/// class sets them.
		/// </summary>
		public CamViewRibbonTrackbar(int barItemId, string caption, bool isLarge, bool addSeparator)
			: base(barItemId, caption, CamviewRibbonButtonImageIndex.None, isLarge, addSeparator)
		{
		}
	}
}
