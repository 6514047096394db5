// Stand-in for the DevExpress WinForms controls (DevExpress.XtraEditors), built on plain WinForms:
// only what the status window uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public interface IStyleController
    {
    }

    public enum ImageLocation { Default, TopCenter, MiddleLeft, MiddleCenter, MiddleRight, BottomCenter }

    public class XtraForm : Form
    {
    }

    /// <summary>
    /// A group box whose Text is its caption.
    /// </summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = false;
            // Appearance.ForeColor is never copied to the label in this stub, unlike DevExpress,
            // where it sets the text colour; only BackColor, Font and horizontal alignment are
            // applied.
            Appearance.Changed += (s, e) =>
            {
                if (!Appearance.BackColor.IsEmpty)
                    BackColor = Appearance.BackColor;
                if (Appearance.Font != null)
                    Font = Appearance.Font;
                TextAlign = AppearanceObject.ToContentAlignment(Appearance.TextOptions.HAlignment);
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
    }

    public class SimpleButton : Button
    {
        private ImageLocation imageLocation;

        public SimpleButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public ImageLocation ImageLocation
        {
            get { return imageLocation; }
            set
            {
                imageLocation = value;
                // Every location except MiddleCenter places the image before the text in this
                // stub, so TopCenter or BottomCenter do not put the image above or below the text
                // as DevExpress does.
                TextImageRelation = value == ImageLocation.MiddleCenter ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
            }
        }

        public bool AutoWidthInLayoutControl { get; set; }
        public IStyleController StyleController { get; set; }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
            CheckedChanged += (s, e) => EditValueChanged?.Invoke(this, e);
        }

        public RepositoryItemCheckEdit Properties { get; }
        public IStyleController StyleController { get; set; }

        public event EventHandler EditValueChanged;
    }

    /// <summary>
    /// A numeric up-down box whose Value stays within Properties.MinValue and MaxValue.
    /// </summary>
    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Properties = new RepositoryItemSpinEdit(this);
            ValueChanged += (s, e) => EditValueChanged?.Invoke(this, e);
        }

        public RepositoryItemSpinEdit Properties { get; }
        public IStyleController StyleController { get; set; }

        public new decimal Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public event EventHandler EditValueChanged;
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo, SpinUp, SpinDown, Ellipsis, Close, OK }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Combo)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
    }

    /// <summary>
    /// The settings of an editor, shared by a stand-alone editor and the grid's cell editors.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        /// <summary>
        /// EditMask is stored only in this stub; typed text is not masked, unlike DevExpress.
        /// </summary>
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckEdit owner;

        internal RepositoryItemCheckEdit(CheckEdit owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
        private readonly SpinEdit owner;
        private decimal minValue;
        /// <summary>
        /// The limit defaults to 100 here, so an editor left untouched stays between 0 and 100; in
        /// DevExpress both limits default to zero, which leaves the value unbounded.
        /// </summary>
        private decimal maxValue = 100;

        public RepositoryItemSpinEdit()
        {
        }

        internal RepositoryItemSpinEdit(SpinEdit owner)
        {
            this.owner = owner;
        }

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        /// <summary>
        /// This is ignored in this stub: the box keeps the zero decimal places of NumericUpDown,
        /// while DevExpress accepts fractions when this is on.
        /// </summary>
        public bool IsFloatValue { get; set; }

        public decimal MinValue
        {
            get { return minValue; }
            set { minValue = value; if (owner != null) owner.Minimum = value; }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; if (owner != null) owner.Maximum = value; }
        }
    }
}
