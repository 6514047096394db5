/*
 * Describes a ribbon group of check items, with flags for multiple selection and for allowing
 * nothing to be checked. The items are copied into a private list; a null array leaves the list
 * empty.
 */
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonCheckGroup : CamviewRibbonButton, ICamViewRibbonCheckGroupProps
	{
		private List<ICamViewCheckGroupItem> checkItems = new List<ICamViewCheckGroupItem>();
		/// <summary>
		/// Returns a new array sorted by each item's Index on every read, so changes to that array
		/// do not reach the group.
		/// </summary>
		public ICamViewCheckGroupItem[] CheckItems { get { return checkItems.OrderBy(it => it.Index).ToArray(); } }
		public bool AllowMultipleSelect { get; private set; }
		public bool AllowNoSelection { get; private set; }

		public CamviewRibbonCheckGroup(int barItemId, string caption, bool addSeparator, ICamViewCheckGroupItem[] items, bool allowMultipleSelection, bool allowNoSelection) : base(barItemId, caption, addSeparator, false)
		{
            if (items != null)
            {
                checkItems = items.ToList();
            }
			AllowMultipleSelect = allowMultipleSelection;
			AllowNoSelection = allowNoSelection;
		}
	}
}
