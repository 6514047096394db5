/*
 * xUnit tests for the ribbon control models. A speed slider is expected to scale its speed items
 * by ten into trackbar ticks, and a check group to order its items by Index. Buttons read their
 * captions through a static ResourceManager. Dynamic drop-down items compare, update and raise
 * clicks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Tests
{
    public class RibbonTests
    {
        [Fact]
        public void SpeedSliderTurnsSpeedItemsIntoTrackbarTicks()
        {
            var items = new List<CamviewRibbonTrackbarItem> { new CamviewRibbonTrackbarItem(1), new CamviewRibbonTrackbarItem(2), new CamviewRibbonTrackbarItem(8) };

            var slider = new CamViewRibbonSpeedSlider(1, "Speed", true, items);

            // Speeds 1, 2 and 8 are expected as ticks 10, 20 and 80, so the range runs from 10 to
            // 80 with a large change of 10.
            Assert.Equal(10, slider.Minimum);
            Assert.Equal(80, slider.Maximum);
            Assert.Equal(10, slider.LargeChange);
            Assert.Equal(new[] { 10, 20, 80 }, slider.SpeedItems.Select(i => i.Value));
        }

        private class CheckItem : CamviewRibbonButton, ICamViewCheckGroupItem
        {
            public CheckItem(int index) : base(index, "Item" + index, false, false)
            {
                Index = index;
            }

            public int Index { get; }
        }

        [Fact]
        public void CheckGroupGivesItsItemsOrderedByIndex()
        {
            var group = new CamviewRibbonCheckGroup(1, "Group", false, new ICamViewCheckGroupItem[] { new CheckItem(3), new CheckItem(1), new CheckItem(2) }, false, true);

            Assert.Equal(new[] { 1, 2, 3 }, group.CheckItems.Select(i => i.Index));
            // A null item array is expected to give an empty sequence rather than throw.
            Assert.Empty(new CamviewRibbonCheckGroup(2, "Empty", false, null, false, true).CheckItems);
        }

        private class CaptionResources : ResourceManager
        {
            public override string GetString(string name, CultureInfo culture)
            {
                // Resolves only the Caption_Play key and returns null for every other name.
                return name == "Caption_Play" ? "Play" : null;
            }
        }

        [Fact]
        public void ButtonTakesItsCaptionFromTheResourceManager()
        {
            var button = new CamviewRibbonButton(1, "Caption_Play", CamviewRibbonButtonImageIndex.None);
            try
            {
                CamviewRibbonButton.ResourceManager = null;
                Assert.Equal("", button.Caption);
                CamviewRibbonButton.ResourceManager = new CaptionResources();
                Assert.Equal("Play", button.Caption);
                Assert.Equal("", new CamviewRibbonButton(2, null, CamviewRibbonButtonImageIndex.None).Caption);
            }
            finally
            {
                // ResourceManager is static, so the stub is cleared here to keep it from leaking
                // into other tests.
                CamviewRibbonButton.ResourceManager = null;
            }
        }

        [Fact]
        public void DynamicDropDownItemComparesUpdatesAndRaisesItsClick()
        {
            var tag = new object();
            int clicks = 0;
            var item = new DynamicDropDownItem(tag, 1, "B", (s, e) => clicks++);
            var same = new DynamicDropDownItem(tag, 2, "B", false, false);
            var other = new DynamicDropDownItem(new object(), 1, "A", true, true);

            // Items with the same tag and caption count as equal even though their second argument
            // and flags differ.
            Assert.True(item.Equals(same));
            Assert.False(item.Equals(other));
            Assert.False(item.Equals(null));
            Assert.True(item.CompareTo(other) > 0);
            // A null item is expected to make CompareTo return -1.
            Assert.Equal(-1, item.CompareTo(null));

            // Update takes the other item's caption and flags but keeps this item's own tag.
            item.Update(other);
            Assert.Equal("A", item.Caption);
            Assert.True(item.MarkAsSelected);
            Assert.True(item.CanBeSelected);
            Assert.Same(tag, item.Tag);

            // Only the first item was given a click handler, so raising the click on same leaves
            // the count at 1.
            item.RaiseItemClick();
            same.RaiseItemClick();
            Assert.Equal(1, clicks);
        }
    }
}
