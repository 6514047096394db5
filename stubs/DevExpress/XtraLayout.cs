// Stand-in for the DevExpress WinForms controls (DevExpress.XtraLayout), built on plain WinForms:
// only what the status window uses.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility visibility;
        private Size size;

        internal LayoutControl Owner { get; set; }

        /// <summary>
        /// The last height the item had before it was collapsed to 0.
        /// </summary>
        internal int DesignHeight { get; private set; }

        internal bool IsHidden
        {
            get { return visibility == LayoutVisibility.Never || size.Height == 0; }
        }

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; }

        public Size Size
        {
            get { return size; }
            set
            {
                size = value;
                if (value.Height > 0)
                    DesignHeight = value.Height;
                OnChanged();
            }
        }

        public int Height
        {
            get { return Size.Height; }
            set { Size = new Size(size.Width, value); }
        }

        public LayoutVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; OnChanged(); }
        }

        protected virtual void OnChanged()
        {
            Owner?.PerformLayout();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        protected override void OnChanged()
        {
            if (Control != null)
                Control.Visible = !IsHidden;
            base.OnChanged();
        }

        /// <summary>
        /// When set, the control keeps its own size and is aligned inside the item.
        /// </summary>
        public ContentAlignment ControlAlignment { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public bool AllowHotTrack { get; set; }
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        /// <summary>
        /// MaxSize, MinSize and SizeConstraintsType are only stored here and OnLayout never reads
        /// them, unlike DevExpress, where Custom constraints fix the size of an empty space item.
        /// </summary>
        public SizeConstraintsType SizeConstraintsType { get; set; }
    }

    /// <summary>
    /// Places the control of each item of Root at the item's Location and Size. A hidden item
    /// (Visibility Never or Height 0) hides its control, and the rows below it move up; items
    /// that reach the bottom keep their bottom edge, buttons keep their height.
    /// </summary>
    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private const int Indent = 10;
        private const int ItemPadding = 2;

        /// <summary>
        /// Only stored in this stub, where no customization form ever opens; in DevExpress it lets
        /// the user rearrange the layout at run time.
        /// </summary>
        public bool AllowCustomization { get; set; }
        public LayoutControlGroup Root { get; set; }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        /// <summary>
        /// Empty in this stub, so nothing is held back between BeginInit and EndInit and EndInit
        /// only forces one layout pass; in DevExpress, BeginInit suspends layout updates until
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Root == null)
                return;
            var items = Root.Items;
            var hidden = items.Where(i => i.IsHidden).ToList();
            int rootBottom = Root.Size.Height - 2 * Indent;
            foreach (var item in items)
            {
                item.Owner = this;
                var controlItem = item as LayoutControlItem;
                if (controlItem?.Control == null)
                    continue;
                controlItem.Control.Visible = !item.IsHidden;
                if (item.IsHidden)
                    continue;
                int top = item.Location.Y - Collapsed(hidden, item.Location.Y);
                int bottom = item.Location.Y + item.Size.Height;
                if (bottom < rootBottom)
                    bottom -= Collapsed(hidden, bottom);
                else if (controlItem.Control is ButtonBase)
                    top = bottom - item.Size.Height;
                var cell = new Rectangle(Indent + item.Location.X, Indent + top, item.Size.Width, bottom - top);
                cell.Inflate(-ItemPadding, -ItemPadding);
                if ((controlItem.Control as SimpleButton)?.AutoWidthInLayoutControl == true)
                    cell.Width = System.Math.Max(cell.Width, controlItem.Control.PreferredSize.Width);
                controlItem.Control.Bounds = controlItem.ControlAlignment == 0 ? cell : Align(controlItem.Control.Size, cell, controlItem.ControlAlignment);
            }
        }

        private static int Collapsed(List<BaseLayoutItem> hidden, int y)
        {
            return hidden.Where(h => h.Location.Y + h.DesignHeight <= y).Sum(h => h.DesignHeight);
        }

        private static Rectangle Align(Size size, Rectangle cell, ContentAlignment alignment)
        {
            int x = cell.X;
            if ((alignment & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
                x = cell.Right - size.Width;
            else if ((alignment & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
                x = cell.X + (cell.Width - size.Width) / 2;
            return new Rectangle(x, cell.Y, size.Width, size.Height);
        }
    }
}
