/*
 * Event data with the Index of a check item and its new Checked state.
 */
using System;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonCheckGroupItemCheckChangedEventArgs : EventArgs
	{
		public CamviewRibbonCheckGroupItemCheckChangedEventArgs(int index, bool isChecked)
		{
			Index = index;
			Checked = isChecked;
		}

		public int Index { get; private set; }
		public bool Checked { get; private set; }
	}
}
