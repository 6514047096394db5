// Stand-in for the DevExpress WinForms controls (DevExpress.XtraBars.Navigation), built on plain
// WinForms: only what the status window uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public enum ItemShowMode { Default, Image, Text, ImageAndText }

    public class NavigationPageProperties
    {
        public ItemShowMode ShowMode { get; set; }
    }

    public class NavigationPageBase : Panel
    {
        private string pageText = "";
        private Image image;

        internal ToolStripButton Button { get; } = new ToolStripButton { TextImageRelation = TextImageRelation.ImageBeforeText, AutoToolTip = false };

        public string Caption { get; set; }

        public string PageText
        {
            get { return pageText; }
            set { pageText = value; Button.Text = value; }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Button.Image = value; }
        }

        /// <summary>
        /// Neither this nor Properties.ShowMode is read in this stub, so page buttons always show
        /// both image and text; DevExpress uses these modes to choose among image, text or both.
        /// </summary>
        public ItemShowMode ItemShowMode { get; set; }
        public NavigationPageProperties Properties { get; } = new NavigationPageProperties();
    }

    public class TabNavigationPage : NavigationPageBase
    {
    }

    public class SelectedPageChangedEventArgs : EventArgs
    {
        public SelectedPageChangedEventArgs(NavigationPageBase oldPage, NavigationPageBase page)
        {
            OldPage = oldPage;
            Page = page;
        }

        public NavigationPageBase OldPage { get; }
        public NavigationPageBase Page { get; }
    }

    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);

    /// <summary>
    /// Pages under a strip of page buttons; only the selected page is shown.
    /// </summary>
    public class TabPane : Control, ISupportInitialize
    {
        private readonly ToolStrip header = new ToolStrip { Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden, AutoSize = true };
        private NavigationPageBase selectedPage;

        public TabPane()
        {
            Controls.Add(header);
        }

        public List<NavigationPageBase> Pages { get; } = new List<NavigationPageBase>();
        public Size RegularSize { get; set; }

        public event SelectedPageChangedEventHandler SelectedPageChanged;

        public NavigationPageBase SelectedPage
        {
            get { return selectedPage; }
            set
            {
                selectedPage = value;
                foreach (var page in Pages)
                {
                    page.Visible = page == value;
                    page.Button.Checked = page == value;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            header.Items.Clear();
            foreach (var page in Pages)
            {
                page.Button.Click -= OnPageButtonClick;
                page.Button.Click += OnPageButtonClick;
                page.Button.Tag = page;
                header.Items.Add(page.Button);
            }
            SelectedPage = selectedPage ?? (Pages.Count > 0 ? Pages[0] : null);
            PerformLayout();
        }

        private void OnPageButtonClick(object sender, EventArgs e)
        {
            var page = (NavigationPageBase)((ToolStripButton)sender).Tag;
            if (page == selectedPage)
                return;
            var oldPage = selectedPage;
            SelectedPage = page;
            SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs(oldPage, page));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            header.SetBounds(0, 0, Width, header.PreferredSize.Height);
            foreach (var page in Pages)
                page.SetBounds(0, header.Height, Width, Math.Max(0, Height - header.Height));
        }
    }
}
