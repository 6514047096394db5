/*
 * Trackbar whose stops come from a list of items. Each item value is scaled by 10, so the trackbar
 * moves in tenth steps between items: item values 1 and 5 give Minimum 10 and Maximum 50, with one
 * large change per item step.
 */
using System.Collections.Generic;
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
	public class CamViewRibbonSpeedSlider : CamViewRibbonTrackbar, ICamViewRibbonSpeedSliderProps
	{
		public List<CamviewRibbonTrackbarItem> SpeedItems { get; internal set; }

		public int TickFrequence { get { return 10; } }

		public CamViewRibbonSpeedSlider(int barItemId, string caption, bool isLarge, List<CamviewRibbonTrackbarItem> items) : base(barItemId, caption, isLarge, true)
		{
			SpeedItems = items;
			Minimum = items[0].Value * TickFrequence;
			Maximum = items[items.Count - 1].Value * TickFrequence;

			// convert items' values to trackbar tick values
			for (int i = 0; i < items.Count; i++)
			{
				// The caller's item objects are changed in place. Building a second slider from
				// the same list would scale the values again, so 1 would become 100.
				items[i].Value *= TickFrequence;
			}

            LargeChange = TickFrequence;
			SmallChange = 1;
		}
	}
}
