/*
 * One entry of a ribbon drop-down that is built at run time. It carries a tag, caption, selection
 * flags and an optional click handler that RaiseItemClick invokes. Update copies the display state
 * from another item. Items sort by caption, and equality compares tag reference, caption and both
 * flags.
 */
using System;
using qualelia.Utility;

namespace qualelia.CaptureCAM
{
    public class DynamicDropDownItem : IComparable<DynamicDropDownItem>, IEquatable<DynamicDropDownItem>
	{
		public CamviewRibbonButtonImageIndex ImageIndex
		{
			get;
			set;
		}

		public object Tag { get; set; }
		public string Caption { get; set; }
		public bool MarkAsSelected { get; set; }
		public bool CanBeSelected { get; set; }
		public int BarItemId { get; set; }
		/// <summary>
		/// Set only by the constructor; null means RaiseItemClick does nothing.
		/// </summary>
		EventHandler clickHandler;

		public void RaiseItemClick()
		{
			if (clickHandler != null)
				clickHandler(this, EventArgs.Empty);
		}

        /// <summary>
        /// Has no click handler and uses the default image.
        /// </summary>
        public DynamicDropDownItem(object tag, int barItemId, string caption, bool isSelected, bool canBeSelected) : this(tag, barItemId, caption, null)
        {
            MarkAsSelected = isSelected;
            CanBeSelected = canBeSelected;
        }

        /// <summary>
        /// MarkAsSelected starts false, and CanBeSelected keeps its default false unless the caller
        /// sets it.
        /// </summary>
        public DynamicDropDownItem(object tag, int barItemId, string caption, EventHandler onClickEventHandler, CamviewRibbonButtonImageIndex imageIndex = CamviewRibbonButtonImageIndex.None)
        {
            Tag = tag;
            Caption = caption;
            clickHandler = onClickEventHandler;
            MarkAsSelected = false;
            BarItemId = barItemId;
            ImageIndex = imageIndex;
        }

		/// <summary>
		/// Copies only caption and the two selection flags; Tag, BarItemId, ImageIndex and the
		/// click handler stay unchanged. A null reference item leaves everything as it is.
		/// </summary>
		public void Update(DynamicDropDownItem refItem)
        {
            if (refItem == null) return;
            Caption = refItem.Caption;
            MarkAsSelected = refItem.MarkAsSelected;
			CanBeSelected = refItem.CanBeSelected;
        }

		public int CompareTo(DynamicDropDownItem other)
		{
			if (other == null)
				return -1;
			// Uses string.CompareTo, which compares by the current culture.
			return this.Caption.CompareTo(other.Caption);
		}

		/// <summary>
		/// Tag is compared with == on object, so two tags match only when they are the same
		/// instance. BarItemId, ImageIndex and the handler are not compared.
		/// </summary>
		public bool Equals(DynamicDropDownItem other)
		{
			if (other == null)
				return false;
			return other.Tag == this.Tag &&
				other.Caption == this.Caption &&
				other.MarkAsSelected == this.MarkAsSelected &&
				other.CanBeSelected == this.CanBeSelected;
		}
	}
}
