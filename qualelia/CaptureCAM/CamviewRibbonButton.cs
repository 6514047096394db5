/*
 * Describes one ribbon item by a caption resource key, image index, size and separator flag. The
 * shown caption is looked up through a static ResourceManager every time it is read. The shorter
 * constructors chain to the full one with defaults. The separate static-item constructor sets
 * ImageIndex to -1 and leaves IsLarge false.
 */
using qualelia.Utility;
using System;
using System.Resources;

namespace qualelia.CaptureCAM
{
    public class CamviewRibbonButton : ICamViewRibbonButtonProps
	{
		/// <summary>
		/// Shared by all items. While it is null, every Caption is empty.
		/// </summary>
		public static ResourceManager ResourceManager;

		public string CaptionResource { get; private set; }

		/// <summary>
		/// CaptionResource is a resource key, not the text itself. A missing manager or an empty
		/// key gives "", and a key missing from the resources gives whatever GetString returns.
		/// </summary>
		public string Caption 
		{ 
			get
			{
				if (ResourceManager != null && !String.IsNullOrEmpty(CaptionResource))
					return ResourceManager.GetString(CaptionResource);
				else
					return "";
			}
		}

		public int ImageIndex { get; private set; }

		public bool IsLarge { get; private set; }

		public bool AddSeparatorBefore { get; private set; }

		public bool IsStatic { get; private set; }

		public int? EditWidth { get; set; }

        public bool IsRepeat { get; set; }

        public int BarItemId { get; private set; }


		public CamviewRibbonButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge, bool addSeparator)
		{
			CaptionResource = caption;
			ImageIndex = (int)imageIndex;
			IsLarge = isLarge;
			AddSeparatorBefore = addSeparator;
			IsStatic = false;
            BarItemId = barItemId;
        }

		public CamviewRibbonButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex, bool isLarge) : this(barItemId, caption, imageIndex, isLarge, false)
		{
		}

		public CamviewRibbonButton(int barItemId, string caption, CamviewRibbonButtonImageIndex imageIndex) : this(barItemId, caption, imageIndex, true, false)
		{
		}

		/// <summary>
		/// Used for items without an image, such as groups and static labels; ImageIndex -1 matches
		/// CamviewRibbonButtonImages.NoImageIndex.
		/// </summary>
		public CamviewRibbonButton(int barItemId, string caption, bool addSeparator, bool isStatic) 
		{
			CaptionResource = caption;
			AddSeparatorBefore = addSeparator;
			IsStatic = isStatic;
			ImageIndex = -1;
            BarItemId = barItemId;
		}
	}
}
