/*
 * One stop on a ribbon trackbar: an int value, display text and an optional tag. Items sort by
 * Value; the value-only constructor uses the number's string form as the text.
 */
using System;

namespace qualelia.CaptureCAM
{
	public class CamviewRibbonTrackbarItem : IComparable<CamviewRibbonTrackbarItem>
	{
		public int Value { get; set; }
		public string Text { get; set; }
		public object Tag { get; set; }

		public CamviewRibbonTrackbarItem(int value, string text, object tag)
		{
			Value = value;
			Text = text;
			Tag = tag;
		}

		public CamviewRibbonTrackbarItem(int value, string text) : this(value, text, null)
		{
		}

		public CamviewRibbonTrackbarItem(int value) : this(value, value.ToString(), null)
		{
		}

		/// <summary>
		/// A null other gives -1, so an item sorts before null; otherwise ascending by Value, e.g.
		/// 10 before 20.
		/// </summary>
		public int CompareTo(CamviewRibbonTrackbarItem other)
		{
			if (other == null)
				return -1;

			return this.Value.CompareTo(other.Value);
		}
	}
}
