// Stand-in for DevExpress.XtraBars and DevExpress.XtraBars.Ribbon (RibbonForm, RibbonControl, pages, groups,
// bar items, status bar): a ribbon shown as a TabControl of pages whose groups are ToolStrips, and a status
// strip at the bottom. Items raise ItemClick / EditValueChanged; Caption, Enabled, Visibility,
// glyphs and fonts take effect on the strips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Each BarItemLink owns one strip item: CreateView makes it, and ApplyView refreshes it
    /// whenever the item's caption, state or glyph changes. Adding pages, groups or links asks the
    /// ribbon for a rebuild, which waits on BeginInvoke and is held back between BeginInit and
    /// EndInit. A click on a strip item reaches BarItem.OnClick, which raises ItemClick on the item
    /// and then on the ribbon.
    /// </summary>
    public enum BarItemVisibility { Always = 0, Never = 1, OnlyInCustomizing = 2, OnlyInRuntime = 3, OnlyInRibbon = 4 }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    /// <summary>Base of all bar items. Each link of the item on a page group or status bar gets its own strip item.</summary>
    public abstract class BarItem : Component
    {
        private string _caption = string.Empty;
        private bool _enabled = true;
        private BarItemVisibility _visibility = BarItemVisibility.Always;
        private Image _largeGlyph;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        protected BarItem()
        {
            Appearance.Changed += (s, e) => UpdateViews();
        }

        public RibbonControl Ribbon { get; internal set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; UpdateViews(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get { return _visibility; } set { _visibility = value; UpdateViews(); } }
        public Image LargeGlyph { get { return _largeGlyph; } set { _largeGlyph = value; UpdateViews(); } }

        public event ItemClickEventHandler ItemClick;

        internal virtual void OnClick()
        {
            if (!Enabled) return;
            var e = new ItemClickEventArgs(this);
            ItemClick?.Invoke((object)Ribbon ?? this, e);
            Ribbon?.RaiseItemClick(e);
        }

        internal bool IsShown => _visibility != BarItemVisibility.Never && _visibility != BarItemVisibility.OnlyInCustomizing;

        internal Image DisplayImage(bool large)
        {
            // Only LargeGlyph is ever drawn, and on small links a glyph taller than 20 pixels is
            // shrunk to 16×16. DevExpress shows the item's separate small Glyph on small links
            // instead.
            var img = _largeGlyph;
            if (img != null && !large && img.Height > 20) img = new Bitmap(img, new Size(16, 16));
            return img;
        }

        /// <summary>Creates the strip item shown for one link.</summary>
        internal virtual ToolStripItem CreateView(BarItemLink link, bool large)
        {
            var b = new ToolStripButton();
            b.Click += (s, e) => OnClick();
            return b;
        }

        internal virtual void ApplyView(BarItemLink link, ToolStripItem view)
        {
            view.Text = Caption;
            view.ToolTipText = view.Text;
            view.Enabled = link.EffectiveEnabled;
            view.Visible = link.Visible && IsShown;
            if (Appearance.HasFont) view.Font = Appearance.Font;
            if (!(view is ToolStripControlHost) && !(view is ToolStripLabel))
            {
                view.Image = DisplayImage(link.Large);
                view.DisplayStyle = view.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
                view.TextImageRelation = link.Large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                view.ImageScaling = ToolStripItemImageScaling.None;
            }
        }

        internal virtual void UpdateViews()
        {
            foreach (var link in Links.ToArray())
                if (link.View != null) ApplyView(link, link.View);
        }
    }

    public class BarButtonItem : BarItem { }

    /// <summary>A toggle item: a click flips Checked.</summary>
    public class BarCheckItem : BarItem
    {
        private bool _checked;
        public BarCheckItem() { }

        /// <summary>
        /// Changing Checked raises no CheckedChanged event in this stub, unlike DevExpress's
        /// BarCheckItem, which raises one. Here only ItemClick reports a toggle.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                UpdateViews();
            }
        }

        internal override void OnClick()
        {
            if (!Enabled) return;
            Checked = !_checked;
            base.OnClick();
        }

        internal override void ApplyView(BarItemLink link, ToolStripItem view)
        {
            base.ApplyView(link, view);
            if (view is ToolStripButton b) b.Checked = _checked;
            else if (view is ToolStripMenuItem m) m.Checked = _checked;
        }
    }


    /// <summary>A drop-down holding its own item links.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            SubLinks = new BarItemLinkCollection(() => UpdateViews()) { ParentItem = this };
        }
        private BarItemLinkCollection SubLinks { get; }
        public BarItemLinkCollection ItemLinks => SubLinks;
        public void AddItems(BarItem[] items) { foreach (var i in items) SubLinks.Add(i); }

        internal override ToolStripItem CreateView(BarItemLink link, bool large) => new ToolStripDropDownButton();

        internal override void ApplyView(BarItemLink link, ToolStripItem view)
        {
            base.ApplyView(link, view);
            var dd = (ToolStripDropDownItem)view;
            dd.DropDownItems.Clear();
            foreach (var sub in SubLinks.Cast<BarItemLink>())
            {
                sub.Large = false;
                var v = new ToolStripMenuItem();
                if (!(sub.Item is BarSubItem)) v.Click += (s, e) => sub.Item.OnClick();
                sub.View = v;
                sub.Item.ApplyView(sub, v);
                if (sub.BeginGroup && dd.DropDownItems.Count > 0) dd.DropDownItems.Add(new ToolStripSeparator());
                dd.DropDownItems.Add(v);
            }
        }
    }


    /// <summary>Text shown in a strip (status bar captions).</summary>
    public class BarStaticItem : BarItem
    {
        internal override ToolStripItem CreateView(BarItemLink link, bool large)
        {
            var l = new ToolStripLabel();
            l.Click += (s, e) => OnClick();
            return l;
        }

        internal override void ApplyView(BarItemLink link, ToolStripItem view)
        {
            base.ApplyView(link, view);
            var img = DisplayImage(false);
            view.Image = img;
            view.DisplayStyle = img == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
        }
    }



    /// <summary>An item hosting an editor made from its repository item (check box, combo box, track bar...).</summary>
    public class BarEditItem : BarItem
    {
        private object _editValue;
        private RepositoryItem _edit;
        public RepositoryItem Edit
        {
            get { return _edit; }
            set { _edit = value; UpdateViews(); }
        }
        private static readonly Font StripFont = new ToolStripButton().Font;
        public int Width { get; set; } = 100;
        public int EditWidth { get { return Width; } set { Width = value; } }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                foreach (var link in Links)
                    if (link.View is ToolStripControlHost h && h.Control is BaseEdit be && !Equals(be.EditValue, value)) be.EditValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateView(BarItemLink link, bool large)
        {
            Control editor;
            var be = _edit?.CreateInplaceEditor();
            if (be != null)
            {
                be.EditValue = _editValue;
                if (be is CheckEdit ce && string.IsNullOrEmpty(ce.Properties.Caption)) ce.Text = Caption;
                be.EditValueChanged += (s, e) => EditValue = be.EditValue;
                editor = be;
            }
            else editor = new Label { Text = Caption, AutoSize = true };
            if (editor is CheckEdit) editor.Font = StripFont; // sized in the strip's font from the start (Mono keeps the first size)
            var host = new ToolStripControlHost(editor) { AutoSize = false };
            return host;
        }

        internal override void ApplyView(BarItemLink link, ToolStripItem view)
        {
            view.Enabled = link.EffectiveEnabled;
            view.Visible = link.Visible && IsShown;
            view.ToolTipText = Caption;
            var host = (ToolStripControlHost)view;
            int w = _edit is RepositoryItemCheckEdit ? Math.Max(Width, TextRenderer.MeasureText(Caption, StripFont).Width + 28) : Width;
            host.Size = host.Control.Size = new Size(w, Math.Max(22, host.Control.PreferredSize.Height));
            if (host.Control is CheckEdit ce && string.IsNullOrEmpty(ce.Properties.Caption)) ce.Text = Caption;
        }
    }

    /// <summary>A row of items shown together.</summary>
    public class BarButtonGroup : BarItem
    {
        public BarButtonGroup()
        {
            GroupLinks = new BarItemLinkCollection(() => Ribbon?.RequestRebuild()) { ParentItem = this };
        }
        private BarItemLinkCollection GroupLinks { get; }
        public BarItemLinkCollection ItemLinks => GroupLinks;
    }


    /// <summary>One appearance of an item on a group, sub item or status bar.</summary>
    public class BarItemLink
    {
        private bool _visible = true;
        internal BarItemLink(BarItem item, BarItem parentItem) { Item = item; ParentItem = parentItem; }
        public BarItem Item { get; }
        internal BarItem ParentItem { get; }
        internal ToolStripItem View { get; set; }
        internal bool Large { get; set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get { return _visible; } set { _visible = value; if (View != null) Item.ApplyView(this, View); } }
        internal bool EffectiveEnabled => Item.Enabled && (ParentItem == null || ParentItem.Enabled);
    }

    public class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> _links = new List<BarItemLink>();
        private readonly Action _changed;
        internal BarItem ParentItem { get; set; }
        internal BarItemLinkCollection(Action changed) { _changed = changed; }
        public int Count => _links.Count;
        public BarItemLink this[int index] => _links[index];
        public BarItemLink Add(BarItem item) => Add(item, false);
        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item, ParentItem) { BeginGroup = beginGroup };
            item.Links.Add(link);
            _links.Add(link);
            _changed?.Invoke();
            return link;
        }
        public IEnumerator GetEnumerator() => _links.GetEnumerator();
    }

    /// <summary>Items registered with a ribbon (designer Items.AddRange).</summary>
    public class BarItems : IEnumerable<BarItem>
    {
        private readonly List<BarItem> _items = new List<BarItem>();
        private readonly RibbonControl _ribbon;
        internal BarItems(RibbonControl ribbon) { _ribbon = ribbon; }
        public int Add(BarItem item)
        {
            if (!_items.Contains(item)) _items.Add(item);
            item.Ribbon = _ribbon;
            return _items.IndexOf(item);
        }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public IEnumerator<BarItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }


    public class DefaultBarAndDockingController : Component
    {
        /// <summary>
        /// Only joins the container. The bar and ribbon appearance settings that DevExpress's
        /// controller applies have no counterpart here.
        /// </summary>
        public DefaultBarAndDockingController(IContainer container) { container?.Add(this); }
    }


}

namespace DevExpress.XtraBars.Ribbon
{
    using DevExpress.XtraBars;

    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, OfficeUniversal, Office2019, TabletOffice }
    public enum ShowPageHeadersMode { Default, Show, ShowOnMultiplePages, Hide }
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

    public class RibbonQuickAccessToolbar
    {
        /// <summary>
        /// Nothing in this stub draws the quick access toolbar, which DevExpress shows beside the
        /// ribbon, so ShowCustomizeItem is only stored.
        /// </summary>
        public bool ShowCustomizeItem { get; set; } = true;
    }

    /// <summary>The ribbon: a TabControl with one tab per visible page; each visible group is a captioned ToolStrip.</summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private int _initCount;
        private bool _rebuildPending, _rebuilding;
        private RibbonPage _selectedPage;

        public RibbonControl()
        {
            Items = new BarItems(this);
            Pages = new RibbonPageCollection(this);
            // The expand/collapse item is never placed in any strip, so the ribbon cannot be
            // minimized here as it can in DevExpress.
            ExpandCollapseItem = new BarButtonItem { Caption = "Expand/Collapse" };
            Dock = DockStyle.Top;
            Height = 132;
            Controls.Add(_tabs);
            _tabs.SelectedIndexChanged += (s, e) =>
            {
                if (_rebuilding) return;
                var page = _tabs.SelectedTab?.Tag as RibbonPage;
                if (_tabs.SelectedTab?.Controls.Count > 0 && _tabs.SelectedTab.Controls[0] is FlowLayoutPanel flow) FitHeight(flow);
                if (page != null) _selectedPage = page;
            };
        }

        public BarItems Items { get; }
        public RibbonPageCollection Pages { get; }
        public BarItem ExpandCollapseItem { get; }
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public int MaxItemId { get; set; }
        /// <summary>
        /// RibbonStyle and the Show* and ToolbarLocation settings below are only stored and change
        /// nothing on screen, whereas DevExpress applies them to the ribbon's look and layout.
        /// </summary>
        public RibbonControlStyle RibbonStyle { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public DefaultBoolean ShowFullScreenButton { get; set; }
        public bool ShowCategoryInCaption { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public event ItemClickEventHandler ItemClick;

        public RibbonPage SelectedPage
        {
            get { return _selectedPage != null && Pages.Contains(_selectedPage) ? _selectedPage : Pages.Cast<RibbonPage>().FirstOrDefault(p => p.Visible); }
            set
            {
                if (value == _selectedPage) return;
                _selectedPage = value;
                foreach (TabPage t in _tabs.TabPages) if (t.Tag == value) _tabs.SelectedTab = t;
            }
        }

        public void BeginInit() { _initCount++; }
        public void EndInit() { if (_initCount > 0) _initCount--; if (_initCount == 0) RequestRebuild(); }

        internal void RaiseItemClick(ItemClickEventArgs e) { ItemClick?.Invoke(this, e); }

        internal void RequestRebuild()
        {
            if (_initCount > 0) return;
            if (IsHandleCreated)
            {
                if (_rebuildPending) return;
                _rebuildPending = true;
                BeginInvoke(new Action(() => { _rebuildPending = false; Rebuild(); }));
            }
            else _rebuildPending = false;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
        }

        /// <summary>Refills the tabs' strips from the pages, groups and links. Tabs are kept, added and removed one by one,
        /// never cleared: Mono's TabControl paints a removed selected tab and fails.</summary>
        public void Rebuild()
        {
            var selected = SelectedPage;
            var visible = Pages.Cast<RibbonPage>().Where(p => p.Visible).ToList();
            _rebuilding = true;
            SuspendLayout();
            try
            {
                for (var i = 0; i < visible.Count; i++)
                {
                    var page = visible[i];
                    var tab = _tabs.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Tag == page);
                    if (tab == null) _tabs.TabPages.Insert(i, tab = new TabPage { Tag = page });
                    tab.Text = page.Text;
                    tab.Name = page.Name ?? string.Empty;
                    foreach (var old in tab.Controls.Cast<Control>().ToList()) old.Dispose();
                    var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true, AutoScroll = true, Padding = new Padding(0) };
                    flow.Layout += (s, e) => FitHeight(flow);
                    foreach (RibbonPageGroup group in page.Groups)
                    {
                        if (!group.Visible) continue;
                        flow.Controls.Add(BuildGroup(group));
                    }
                    tab.Controls.Add(flow);
                    if (page == selected) _tabs.SelectedTab = tab;
                }
                foreach (var hidden in _tabs.TabPages.Cast<TabPage>().Where(t => !visible.Contains(t.Tag)).ToList())
                {
                    if (_tabs.SelectedTab == hidden && _tabs.TabPages.Count > 1) _tabs.SelectedIndex = _tabs.TabPages.IndexOf(hidden) == 0 ? 1 : 0;
                    _tabs.TabPages.Remove(hidden);
                    hidden.Dispose();
                }
            }
            finally
            {
                _rebuilding = false;
                ResumeLayout(true);
            }
            _selectedPage = _tabs.SelectedTab?.Tag as RibbonPage;
        }

        /// <summary>Groups wrap onto further rows; the ribbon grows or shrinks to show all rows of the page.</summary>
        private void FitHeight(FlowLayoutPanel flow)
        {
            if (!IsHandleCreated || flow.Parent != _tabs.SelectedTab || flow.Controls.Count == 0) return;
            int bottom = flow.Controls.Cast<Control>().Max(c => c.Bottom + c.Margin.Bottom) - flow.AutoScrollPosition.Y;
            int want = Height - flow.ClientSize.Height + bottom + 2;
            if (want != Height && Math.Abs(want - Height) > 2) BeginInvoke(new Action(() => Height = want));
        }

        private Control BuildGroup(RibbonPageGroup group)
        {
            var strip = new ToolStrip
            {
                GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false, Dock = DockStyle.None, AutoSize = true,
                LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow, RenderMode = ToolStripRenderMode.System,
                BackColor = SystemColors.Control, Location = new Point(0, 0), Name = group.Name ?? string.Empty
            };
            strip.Renderer = new ToolStripSystemRenderer();
            AddLinks(strip.Items, group.ItemLinks, true);
            var caption = new Label
            {
                Text = group.Text, AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText,
                Height = 16, Dock = DockStyle.Bottom
            };
            var panel = new Panel { Margin = new Padding(0, 0, 4, 0), BorderStyle = BorderStyle.None, Tag = group };
            panel.Controls.Add(strip);
            panel.Controls.Add(caption);
            var size = strip.GetPreferredSize(Size.Empty);
            panel.Size = new Size(Math.Max(size.Width, TextRenderer.MeasureText(group.Text ?? string.Empty, Font).Width + 8), size.Height + caption.Height + 2);
            return panel;
        }

        internal static void AddLinks(ToolStripItemCollection target, BarItemLinkCollection links, bool large)
        {
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                link.Large = large && !(link.Item is BarEditItem);
                var view = link.Item.CreateView(link, link.Large);
                link.View = view;
                link.Item.ApplyView(link, view);
                target.Add(view);
            }
        }
    }

    public class RibbonPageCollection : IEnumerable
    {
        private readonly List<RibbonPage> _pages = new List<RibbonPage>();
        private readonly RibbonControl _ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { _ribbon = ribbon; }
        public void Add(RibbonPage page) { page.Ribbon = _ribbon; _pages.Add(page); _ribbon.RequestRebuild(); }
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        public bool Contains(RibbonPage page) => _pages.Contains(page);
        public IEnumerator GetEnumerator() => _pages.GetEnumerator();
    }

    public class RibbonPage : Component
    {
        private bool _visible = true;
        private string _text = string.Empty;
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { _text = text; }
        public RibbonControl Ribbon { get; internal set; }
        public RibbonPageGroupCollection Groups { get; }
        public string Name { get; set; }
        public string Text { get { return _text; } set { _text = value; Ribbon?.RequestRebuild(); } }
        public bool Visible { get { return _visible; } set { _visible = value; Ribbon?.RequestRebuild(); } }
    }

    public class RibbonPageGroupCollection : IEnumerable
    {
        private readonly List<RibbonPageGroup> _groups = new List<RibbonPageGroup>();
        private readonly RibbonPage _page;
        internal RibbonPageGroupCollection(RibbonPage page) { _page = page; }
        /// <summary>Looks a group up by Name, then by Text.</summary>
        public RibbonPageGroup this[string name] => _groups.FirstOrDefault(g => g.Name == name) ?? _groups.FirstOrDefault(g => g.Text == name);
        public void Add(RibbonPageGroup group) { group.Page = _page; _groups.Add(group); _page.Ribbon?.RequestRebuild(); }
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public IEnumerator GetEnumerator() => _groups.GetEnumerator();
    }

    public class RibbonPageGroup : Component
    {
        private bool _visible = true;
        private string _text = string.Empty;
        public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(() => Page?.Ribbon?.RequestRebuild()); }
        public RibbonPageGroup(string text) : this() { _text = text; }
        public RibbonPage Page { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; }
        public string Name { get; set; }
        public string Text { get { return _text; } set { _text = value; Page?.Ribbon?.RequestRebuild(); } }
        public bool Visible { get { return _visible; } set { if (_visible == value) return; _visible = value; Page?.Ribbon?.RequestRebuild(); } }
    }

    /// <summary>Status bar: the item links shown in a strip docked at the bottom.</summary>
    public class RibbonStatusBar : Control
    {
        private readonly ToolStrip _strip = new ToolStrip
        {
            Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System, CanOverflow = true
        };
        private bool _pending;
        public RibbonStatusBar()
        {
            ItemLinks = new BarItemLinkCollection(Rebuild);
            Dock = DockStyle.Bottom;
            Height = 26;
            Controls.Add(_strip);
        }
        public BarItemLinkCollection ItemLinks { get; }
        public RibbonControl Ribbon { get; set; }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Build(); }

        private void Rebuild()
        {
            if (!IsHandleCreated || _pending) return;
            _pending = true;
            BeginInvoke(new Action(() => { _pending = false; Build(); }));
        }

        private void Build()
        {
            _strip.Items.Clear();
            RibbonControl.AddLinks(_strip.Items, ItemLinks, false);
        }
    }

    public class BackstageViewTabItem : BarItem { }


    public class RibbonForm : DevExpress.XtraEditors.XtraForm
    {
        private RibbonControl _ribbon;
        private RibbonStatusBar _statusBar;

        /// <summary>The form's ribbon; docked at the top.</summary>
        public RibbonControl Ribbon
        {
            get { return _ribbon; }
            set { _ribbon = value; if (value != null) { value.Dock = DockStyle.Top; Arrange(); } }
        }

        /// <summary>The form's status bar; docked at the bottom.</summary>
        public RibbonStatusBar StatusBar
        {
            get { return _statusBar; }
            set { _statusBar = value; if (value != null) { value.Dock = DockStyle.Bottom; if (_ribbon != null && value.Ribbon == null) value.Ribbon = _ribbon; Arrange(); } }
        }


        /// <summary>Keeps the designer's sizes, the form's and its controls' alike: font scaling (Mono's default font is wider
        /// than 6x13) would widen the window past the screen, and scaling only the controls would push them past its edges.</summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified) { base.ScaleControl(new SizeF(1f, 1f), specified); }
        protected override bool ScaleChildren => false;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == _ribbon || e.Control == _statusBar) Arrange();
        }

        private void Arrange()
        {
            // Docked first (last in the z-order): the ribbon takes the top edge, the status bar the bottom edge.
            if (_statusBar != null && Controls.Contains(_statusBar)) _statusBar.SendToBack();
            if (_ribbon != null && Controls.Contains(_ribbon)) _ribbon.SendToBack();
        }
    }
}
