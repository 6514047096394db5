using System.Collections.Generic;
using System.Drawing;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// <c>ICamViewRibbonToggleButtonProps</c> is an interface to implement to create toggle buttons 
    /// </summary>
    public interface ICamViewRibbonToggleButtonProps : ICamViewRibbonButtonProps
    {
        /// <summary>
        /// The checked state the toggle button has when it is created.
        /// </summary>
        bool IsChecked { get; }
    }
    /// <summary>
    /// <c>ICamViewRibbonTrackbarProps</c> is an interface to implement to create trackbar controls
    /// </summary>    
    public interface ICamViewRibbonTrackbarProps : ICamViewRibbonButtonProps
    {
        /// <summary>
        /// Lowest value of the trackbar.
        /// </summary>
        int Minimum { get; }
        /// <summary>
        /// Highest value of the trackbar.
        /// </summary>
        int Maximum { get; }
        /// <summary>
        /// Step size for large changes of the trackbar value.
        /// </summary>
        int LargeChange { get; }
        /// <summary>
        /// Step size for small changes of the trackbar value.
        /// </summary>
        int SmallChange { get; }
    }

    /// <summary>
    /// <c>ICamViewRibbonSpeedSliderProps</c> is an interface to implement to create own speed controls that are changeable in steps defined in the
    /// SpeedItems member
    /// </summary>    
    public interface ICamViewRibbonSpeedSliderProps : ICamViewRibbonTrackbarProps, ICamViewRibbonButtonProps
    {
        /// <summary>
        /// The speed steps the slider can take.
        /// </summary>
        List<CamviewRibbonTrackbarItem> SpeedItems { get; }
        /// <summary>
        /// Spacing of the tick marks on the slider.
        /// </summary>
        int TickFrequence { get; }
    }

    /// <summary>
    /// <c>ICamviewRibbonDropDownButtonProps</c> is an interface to implement to create dropdown buttons
    /// </summary>    
    public interface ICamviewRibbonDropDownButtonProps : ICamViewRibbonButtonProps
    {
        /// <summary>
        /// Index of the image shown for the selected item.
        /// </summary>
        int SelectedItemImageIndex { get; }
        /// <summary>
        /// Index of the image shown for items that are not selected.
        /// </summary>
        int UnselectedItemImageIndex { get; }
        /// <summary>
        /// Whether the button behaves as a drop-down.
        /// </summary>
        bool ActAsDropDown { get; }
    }
}
