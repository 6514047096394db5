using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.CaptureCAM;
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// <c>ICamViewRibbonItem</c> is an interface for ribbon ui item (e.g. tab, group, button, etc.)
    /// </summary>
    public interface ICamViewRibbonItem : IDisposable, IEquatable<ICamViewRibbonItem>, IEquatable<String>
    {
        /// <summary>
        /// <c>Id</c> is the id of the particular ribbon item.
        /// </summary>
        Guid Id { get; }
        /// <summary>
        /// <c>Caption</c> is the caption of the particular ribbon item.
        /// </summary>
        string Caption { get; set; }
        /// <summary>
        /// <c>CaptionResource</c> is a string with resource name which should be used in ribon localization.
        /// </summary>
        string CaptionResource { get; }
        /// <summary>
        /// <c>Children</c> are the child items of the ribbon item.
        /// </summary>
        ICamViewRibbonItem[] Children { get; }
        /// <summary>
        /// <c>Parent</c> is a reference to the parent of a particular ribbon item.
        /// </summary>
        ICamViewRibbonItem Parent { get; }
        /// <summary>
        /// <c>BarItemId</c> is the id of the bar item behind the particular ribbon item.
        /// </summary>
        int BarItemId { get; }
        /// <summary>
        /// <c>Enabled</c> is the current status (enabled or grayed) of the ribbon item.
        /// </summary>
        bool Enabled { get; set; }
        /// <summary>
        /// <c>IsVisible</c> is the visibility status of the ribbon item.
        /// </summary>
        bool IsVisible { get; }
        /// <summary>
        /// <c>AddChild</c> function for adding a child to the ribbon item.
        /// </summary>
        void AddChild(ICamViewRibbonItem child);
        /// <summary>
        /// <c>GetChild</c> function returning the child with the given caption.
        /// </summary>
        ICamViewRibbonItem GetChild(string caption);
        /// <summary>
        /// <c>SetValue</c> function for setting the particular value. 
        /// An object (which can be intialized differently) is recieved as input.
        /// </summary>
        void SetValue(object value);
        /// <summary>
        /// <c>GetValue</c> function for recieving the particular value.
        /// </summary>
        object GetValue();
        /// <summary>
        /// <c>SetCheckItemCheckedState</c> function for setting the particular checked value based on the index and isChecked input and based on whether 
        /// selecting multiple items must be allowed or nothing does not have to be selected. 
        /// </summary>
        bool SetCheckItemCheckedState(int index, bool isChecked, bool allowMultipleSelect, bool allowNoSelect);
        /// <summary>
        /// <c>GetCheckItemCkeckedState</c> function for recieving the particular check box value based on the index input.
        /// </summary>
        bool? GetCheckItemCkeckedState(int index);
        /// <summary>
        /// <c>SetImage</c> function for setting the image of the ribbon item.
        /// </summary>
        void SetImage(Image img);
        /// <summary>
        /// <c>Show</c> function allowing for the selected ribbon item to show .
        /// </summary>
        void Show();
        /// <summary>
        /// <c>Hide</c> function allowing for the selected ribbon item to hide .
        /// </summary>
        void Hide();
        /// <summary>
        /// <c>AddButtonHandler</c> function adds a handler for the button of the ribbon item.
        /// Takes as an input the event handler which other classes uses when calling a class that implements
        /// this interface </summary>
        void AddButtonHandler(EventHandler handler);
        /// <summary>
        /// <c>RemoveButtonHandler</c> function which removes the event handler which other classes uses when calling a class that implements
        /// this interface </summary>
        void RemoveButtonHandler(EventHandler handler);
        /// <summary>
        /// <c>AddEditValueChangedHandler</c> function added to monitor the values entered in the editable fields of the ribbon
        /// Takes as an input the event handler which other classes uses when calling a class that implements
        /// this interface </summary>
        void AddEditValueChangedHandler(CamviewRibbonEditValueChanged handler);
        /// <summary>
        /// <c>RemoveEditValueChangedHandler</c> function to remove the event handler which other classes uses when calling a class that implements
        /// this interface </summary>
        void RemoveEditValueChangedHandler(CamviewRibbonEditValueChanged handler);
        /// <summary>
        /// Adds a handler that is raised when an item of a check group on this ribbon item changes
        /// its checked state.
        /// </summary>
        void AddCheckgroupItemChangedHandler(CamviewRibbonCheckGroupItemCheckChanged handler);
        /// <summary>
        /// Removes a handler added with AddCheckgroupItemChangedHandler; pass the same delegate
        /// instance that was added.
        /// </summary>
        void RemoveCheckgroupItemChangedHandler(CamviewRibbonCheckGroupItemCheckChanged handler);
        /// <summary>
        /// Re-reads the caption of this item from CaptionResource so it follows the current UI
        /// language.
        /// </summary>
        void UpdateLocalization();
    }
    /// <summary>
    /// <c>ICamViewRibbonProvider</c> is an interface which acts as a connecter between Ribbon and the front end of the user interface.
    /// </summary>
    public interface ICamViewRibbonProvider : IDisposable
    {
        /// <summary>
        /// <c>ProvidesRibbon</c> indicates whether a ribbon is provided.
        /// </summary>
        bool ProvidesRibbon { get; }
        /// <summary>
        /// <c>ActivateTab</c> function which brings the given tab to view
        /// </summary>
        void ActivateTab(ICamViewRibbonItem tab);
        /// <summary>
        /// <c>ActivateHomeTab</c> function which brings the the home tab back to view</summary>
        void ActivateHomeTab();
        /// <summary>
        /// <c>LoadImages</c> function loads the small and large images of the ribbon</summary>
        void LoadImages(ImageList ilSmallImages, ImageList ilLargeImages);
        /// <summary>
        /// <c>GetActiveTab</c> function which returns the currently active ribbon tab </summary>
        ICamViewRibbonItem GetActiveTab();

        /// <summary>
        /// The ribbon contexts created so far through CreateContext.
        /// </summary>
        ICamViewRibbonContext[] RibbonContexts { get;}
        /// <summary>
        /// Creates a ribbon context with the given caption and background color; showContext sets
        /// whether it is shown straight away.
        /// </summary>
        ICamViewRibbonContext CreateContext(string caption, Color background, bool showContext);
        
        /// <summary>
        /// Creates one tab for each caption, in the order given, inside the given context; the
        /// returned array matches the captions by index.
        /// </summary>
        ICamViewRibbonItem[] CreateTabs(string[] captions, ICamViewRibbonContext context);
        /// <summary>
        /// Creates one group for each caption inside the given tab; the returned array matches the
        /// captions by index.
        /// </summary>
        ICamViewRibbonItem[] CreateGroups(string[] captions, ICamViewRibbonItem tab);
        /// <summary>
        /// Creates one ribbon item for each entry of buttonProps inside the given group; the kind
        /// of item follows the Type of each entry.
        /// </summary>
        ICamViewRibbonItem[] CreateButtons(ICamViewRibbonButtonProps[] buttonProps, ICamViewRibbonItem group);
// ReSharper disable once InconsistentNaming
        ISpeedCommander CreateSpeedCommander(ICamViewRibbonItem speedItem, List<CamviewRibbonTrackbarItem> speeds);
// ReSharper disable once InconsistentNaming
        ICamViewRibbonItem CreateDropDownMenu(ICamviewRibbonDropDownButtonProps mainButtonProps, ICamViewRibbonButtonProps[] itemsProps, ICamViewRibbonItem group);

    }
    /// <summary> <para>
    /// <c>ISpeedCommander</c> is the interface class which handles the speed changes on the ribbon user interface.</para>
    /// </summary>
    public interface ISpeedCommander
    {
        /// <summary>
        /// <c>Speed</c> current speed value
        /// </summary> 
        double Speed { get; }
        /// <summary>
        /// <c>MaxSpeed</c> max speed that could be assigned
        /// </summary> 
        double MaxSpeed { get; }

        /// <summary>
        /// Sets the speed from a fraction of the full range; bForward selects the playback
        /// direction.
        /// </summary>
        void ChangeSpeed(double fraction, bool bForward);
        /// <summary>
        /// <c>Increase</c> increases speed
        /// </summary> 
        /// <returns> bool</returns> 
        bool Increase();

        /// <summary>
        /// <c>Decrease</c> drecreases speed
        /// </summary>
        /// <returns>bool</returns>
        bool Decrease();

        /// <summary>
        /// Whether the speed control currently accepts changes.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Sets the speed directly to the given value, as opposed to moving step by step with
        /// Increase and Decrease.
        /// </summary>
        void SetSpeed(double speed);
        /// <summary>
        /// Detaches the event handlers the commander attached, so that it no longer reacts to the
        /// ribbon item it was created for.
        /// </summary>
        void DetachEvents();
    }
    /// <summary>
    /// <c>ISpeedCommanderWithZero</c> interface class handles a special case on the ribbon interface when the value
    /// could be equal to zero
    /// </summary>
    public interface ISpeedCommanderWithZero : ISpeedCommander
    {       
        /// <summary>
        /// Whether a speed of zero is accepted as a valid setting.
        /// </summary>
        bool AllowZero { get; set; }
    }

    /// <summary>
    /// <c>IInfraRedCalculator</c> converts between infrared signal values and degrees celsius
    /// </summary>
    public partial interface IInfraRedCalculator
	{
		/// <summary>
		/// Converts a temperature in degrees celsius to the matching infrared signal value; the
		/// inverse of ConvertToDegreeCelsius.
		/// </summary>
		double ConvertToSignal(double degCelsius);
		/// <summary>
		/// Converts an infrared signal value to degrees celsius; the inverse of ConvertToSignal.
		/// </summary>
		double ConvertToDegreeCelsius(double signal);
	}

    /// <summary>
    /// Drives a date-time picker from code, moving through its parts and typing digits into them.
    /// </summary>
    public interface IDatetimePickerCommander
    {
        /// <summary>
        /// Moves the input focus to the next part of the picker.
        /// </summary>
        void FocusNextPickerPart();

        /// <summary>
        /// Takes the value entered so far into the picker as its new value.
        /// </summary>
        void ProcessNewValue();

        /// <summary>
        /// Sends the given number to the picker as keyboard input for the focused part.
        /// </summary>
        void SendKeyboardInputToPicker(int number);
    }

    /// <summary>
    /// Manages the items of a drop-down list whose content changes at run time; each item is found
    /// by its tag.
    /// </summary>
    public interface IDynamicDropDownCommander : IDisposable
    {
        /// <summary>
        /// Sets the list content to the given items.
        /// </summary>
        void ApplyItems(DynamicDropDownItem[] items);
        
        /// <summary>
        /// Removes the item with the given tag.
        /// </summary>
        void RemoveItem(object tag);
        
        /// <summary>
        /// Whether an item with the given tag is in the list.
        /// </summary>
        bool Exists(object tag);
        
        /// <summary>
        /// Same as Exists(tag), and also returns the item found through item.
        /// </summary>
        bool Exists(object tag, out DynamicDropDownItem item);
        
        /// <summary>
        /// Updates the item with the given tag from refItem; the result tells whether an item was
        /// updated.
        /// </summary>
        bool UpdateItem(object tag, DynamicDropDownItem refItem);
// ReSharper disable once UnusedMemberInSuper.Global
        void RefreshVisuals();

        /// <summary>
        /// All items currently held by the list.
        /// </summary>
        List<DynamicDropDownItem> AllItems { get; }
    }
}
