/*
 * Interfaces that describe ribbon contexts and the read-only property sets for ribbon buttons,
 * date-time pickers, button groups and check groups. All the specialised property sets extend the
 * basic button properties.
 */
using System;
using System.Drawing;

namespace qualelia.CaptureCAM
{
    /// <summary>
    /// A context is disposable and can be compared either with another context or with a string.
    /// </summary>
    public interface ICamViewRibbonContext : IDisposable, IEquatable<ICamViewRibbonContext>, IEquatable<string>
    {
        Guid Id { get; }
        string Caption { get; set; }
        string CaptionResource { get; }
        Color Background { get; set; }

        void Show();
        void Hide();
        ICamViewRibbonItem[] Tabs { get; }
        void UpdateLocalization();
    }

    public interface ICamViewRibbonButtonProps
    {
        string Caption { get; }
        string CaptionResource { get; }
        bool IsLarge { get; }
        int ImageIndex { get; }
        bool AddSeparatorBefore { get; }        
        bool IsStatic { get; }
        bool IsRepeat { get; }

        /// <summary>
        /// Width of the item in pixels.
        /// </summary>
        int? EditWidth { get; }
        int BarItemId { get; }
    }

    public interface ICamViewRibbonDatetimePickerProps : ICamViewRibbonButtonProps
    {
        bool WithTimeSelection { get; }
        string Format { get; }
        DateTime CurrentTime { get; }

    }

    public interface ICamViewRibbonButtonGroupProps : ICamViewRibbonButtonProps
    {
        /// <summary>
        /// Holds the property set of each button in the group.
        /// </summary>
        ICamViewRibbonButtonProps[] ButtonProps { get; }
    }

    public interface ICamViewRibbonCheckGroupProps : ICamViewRibbonButtonProps
    {
        ICamViewCheckGroupItem[] CheckItems { get; }
        /// <summary>
        /// Together these two flags decide whether several items may be checked at once and whether
        /// every item may be cleared.
        /// </summary>
        bool AllowMultipleSelect { get; }
        bool AllowNoSelection { get; }
    }

    public interface ICamViewCheckGroupItem : ICamViewRibbonButtonProps
    {
        int Index { get; }
    }
}
