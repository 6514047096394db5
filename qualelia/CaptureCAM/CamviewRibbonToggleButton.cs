/*
 * Describes a ribbon toggle button with its initial checked state. The shorter constructors chain
 * down with defaults: no separator, unchecked, and large size when size is not given.
 */
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonToggleButton : CamviewRibbonButton, ICamViewRibbonToggleButtonProps
    {
        public bool IsChecked { get; private set; }

        public CamviewRibbonToggleButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge, bool isChecked, bool addSeparator) : base(barItemId, caption, imageIndex, isLarge, addSeparator)
        {
            IsChecked = isChecked;
        }

        public CamviewRibbonToggleButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge, bool isChecked) : this(barItemId, caption, imageIndex, isLarge, isChecked, false)
        {
        }

        /// <summary>
        /// Chains to the next constructor with IsChecked false, which adds no separator.
        /// </summary>
        public CamviewRibbonToggleButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge) : this(barItemId, caption, imageIndex, isLarge, false)
        {
        }

        public CamviewRibbonToggleButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex) : this(barItemId, caption, imageIndex, true)
        {
        }
    }
}
