/*
 * Describes a ribbon date/time picker with its start value, display format string and whether time
 * can be chosen as well as the date. Constructors without a caption pass "", which makes Caption
 * empty; it always uses no image and small size.
 */
using System;
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonDatetimePicker : CamviewRibbonButton, ICamViewRibbonDatetimePickerProps
    {
		public bool WithTimeSelection { get; private set; }
        public string Format { get; private set; }
        public DateTime CurrentTime { get; private set; }

        public CamviewRibbonDatetimePicker(int barItemId, string caption, DateTime currTime, String format, bool withTimeSelection, bool addSeparator) : base(barItemId, caption, CamviewRibbonButtonImageIndex.None, false, addSeparator)
        {
			WithTimeSelection = withTimeSelection;
			Format = format;
            CurrentTime = currTime;
        }
        /// <summary>
        /// An empty caption key makes the base Caption return "".
        /// </summary>
        public CamviewRibbonDatetimePicker(int barItemId, DateTime currTime, String format, bool withTimeSelection, bool addSeparator) : this(barItemId, "", currTime, format, withTimeSelection, addSeparator)
        {
        }
        public CamviewRibbonDatetimePicker(int barItemId, DateTime currTime, String format, bool withTimeSelection) : this(barItemId, currTime, format, withTimeSelection, false)
        {
        }
    }
}
