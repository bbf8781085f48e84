// Stand-in for DevExpress.XtraEditors (+ .Repository, .Controls, .Filtering): editors built on the
// matching System.Windows.Forms controls (CheckBox, ComboBox, TrackBar, DateTimePicker),
// repository items that create in-place editors for bar items, captioned group/split containers, XtraForm,
// and the filter editor dialog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>Items of a combo box (any objects, shown with ToString()).</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly List<object> _items = new List<object>();
        internal event EventHandler Changed;
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        public int Add(object item) { _items.Add(item); OnChanged(); return _items.Count - 1; }
        public void Clear() { _items.Clear(); OnChanged(); }
        public object this[int index] => _items[index];
        public int Count => _items.Count;
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings; creates the in-place editor used by bar edit items.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public event EventHandler EditValueChanged;
        internal event EventHandler PropertiesChanged;
        protected void OnPropertiesChanged() => PropertiesChanged?.Invoke(this, EventArgs.Empty);
        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
        /// <summary>The editor a bar edit item shows; none for items without one of their own.</summary>
        internal virtual BaseEdit CreateInplaceEditor() => null;
        public void BeginInit() { }
        public void EndInit() { }
        public virtual string GetDisplayText(object value) => DisplayFormat.GetDisplayText(value);
    }

    /// <summary>
    /// A bar edit item with this setting shows no editor in this stub, because the base item
    /// returns null from CreateInplaceEditor; in DevExpress, a text edit item creates a TextEdit.
    /// </summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
    }


    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = string.Empty;
        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; OnPropertiesChanged(); } }
        internal override BaseEdit CreateInplaceEditor() => new CheckEdit(this);
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        private TextEditStyles _style;
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public TextEditStyles TextEditStyle { get { return _style; } set { _style = value; OnPropertiesChanged(); } }
        internal override BaseEdit CreateInplaceEditor() => new ComboBoxEdit(this);
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int _min, _max = 10;
        public int Minimum { get { return _min; } set { _min = value; OnPropertiesChanged(); } }
        public int Maximum { get { return _max; } set { _max = value; OnPropertiesChanged(); } }
        internal override BaseEdit CreateInplaceEditor() => new TrackBarControl(this);
    }

    public class RepositoryItemZoomTrackBar : RepositoryItemTrackBar
    {
        internal override BaseEdit CreateInplaceEditor() => new ZoomTrackBarControl(this);
    }

    /// <summary>
    /// This item and the lookup, checked combo, hyperlink and popup container items below also
    /// create no in-place editor here, while their DevExpress counterparts each create a matching
    /// editor.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItem
    {
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItem
    {
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItem
    {
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItem
    {
    }

    /// <summary>
    /// Only the display format is set here. The item inherits the null in-place editor, while
    /// DevExpress creates a TimeEdit for it.
    /// </summary>
    public class RepositoryItemTimeEdit : RepositoryItemTextEdit
    {
        public RepositoryItemTimeEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "T"; }
    }

    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
        internal override BaseEdit CreateInplaceEditor() => new DateEdit(this);
    }


    public class RepositoryItemCollection : System.Collections.IEnumerable
    {
        private readonly List<RepositoryItem> _items = new List<RepositoryItem>();
        public int Add(RepositoryItem item) { if (!_items.Contains(item)) _items.Add(item); return _items.IndexOf(item); }
        public System.Collections.IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

}

namespace DevExpress.XtraEditors
{
    public enum FilterEditorViewMode { Visual, Text, VisualAndText, TextAndVisual }

    public class XtraForm : Form
    {
        /// <summary>Filter popup modes of grid and tree columns (see DevExpress.XtraGrid.Columns.FilterPopupMode).</summary>
        public enum FilterPopupMode { Default = 0, List = 1, CheckedList = 2, Date = 3, DateSmart = 4, DateAlt = 5, Custom = 6, Excel = 7 }
    }



    /// <summary>Base of the editors: EditValue with EditValueChanged, settings in Properties.</summary>
    public abstract class BaseEdit : Control, ISupportInitialize
    {
        private readonly RepositoryItem _properties;
        private object _editValue;
        private bool _syncing, _fromUser;

        protected BaseEdit(RepositoryItem properties)
        {
            _properties = properties;
            _properties.PropertiesChanged += (s, e) => OnPropertiesChanged();
            Size = new Size(100, 20);
        }

        internal RepositoryItem PropertiesCore => _properties;
        protected abstract Control Inner { get; }
        public event EventHandler EditValueChanged;

        public virtual object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                if (!_syncing)
                {
                    _syncing = true;
                    try { ApplyValue(value); } finally { _syncing = false; }
                }
                OnEditValueChanged();
            }
        }

        /// <summary>Called by subclasses when the user changes the inner control.</summary>
        protected void SetValueFromInner(object value)
        {
            if (_syncing) return;
            _syncing = true;
            _fromUser = true;
            try { EditValue = value; } finally { _syncing = false; _fromUser = false; }
        }

        protected abstract void ApplyValue(object value);
        protected virtual void OnPropertiesChanged() { }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            // The repository item's event reports changes made by the user in the editor.
            if (_fromUser) _properties.RaiseEditValueChanged(this);
        }

        protected void AddInner(Control inner)
        {
            inner.Dock = DockStyle.Fill;
            Controls.Add(inner);
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.KeyDown += (s, e) => OnKeyDown(e);
        }

        public override Size GetPreferredSize(Size proposedSize) => Inner?.GetPreferredSize(proposedSize) ?? base.GetPreferredSize(proposedSize);
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox _box = new CheckBox { AutoSize = false };
        public CheckEdit() : this(new RepositoryItemCheckEdit()) { }
        internal CheckEdit(RepositoryItemCheckEdit properties) : base(properties)
        {
            AddInner(_box);
            _box.Text = properties.Caption;
            _box.CheckStateChanged += (s, e) => SetValueFromInner(_box.CheckState == CheckState.Indeterminate ? null : (object)_box.Checked);
            base.EditValue = false;
        }
        protected override Control Inner => _box;
        public RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)PropertiesCore;
        public bool Checked { get { return EditValue is bool b && b; } set { EditValue = value; } }
        public override string Text
        {
            get { return PropertiesCore == null ? string.Empty : Properties.Caption; }
            set { if (PropertiesCore != null) Properties.Caption = value; }
        }
        protected override void ApplyValue(object value)
        {
            _box.CheckState = value == null ? CheckState.Indeterminate : (value is bool b && b) ? CheckState.Checked : CheckState.Unchecked;
        }
        protected override void OnPropertiesChanged() { base.OnPropertiesChanged(); _box.Text = Properties.Caption; }
        public override Size GetPreferredSize(Size proposedSize)
        {
            var s = TextRenderer.MeasureText(_box.Text ?? string.Empty, Font);
            return new Size(s.Width + 24, Math.Max(20, s.Height + 4));
        }
    }

    public class ComboBoxEdit : BaseEdit
    {
        private readonly ComboBox _box = new ComboBox();
        private bool _filling;
        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }
        internal ComboBoxEdit(RepositoryItemComboBox properties) : base(properties)
        {
            AddInner(_box);
            properties.Items.Changed += (s, e) => Fill();
            _box.SelectedIndexChanged += (s, e) =>
            {
                if (_filling) return;
                SetValueFromInner(_box.SelectedItem);
            };
            _box.TextChanged += (s, e) => { if (!_filling && _box.DropDownStyle == ComboBoxStyle.DropDown && _box.SelectedIndex < 0) SetValueFromInner(_box.Text); };
            OnPropertiesChanged();
            Fill();
        }
        protected override Control Inner => _box;
        public RepositoryItemComboBox Properties => (RepositoryItemComboBox)PropertiesCore;
        public object SelectedItem
        {
            get { return _box.SelectedItem; }
            set { EditValue = value; }
        }
        public int SelectedIndex
        {
            get { return _box.SelectedIndex; }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }
        public override string Text { get { return _box?.Text ?? string.Empty; } set { if (_box != null) { EditValue = value; _box.Text = value; } } }

        private void Fill()
        {
            _filling = true;
            try
            {
                _box.Items.Clear();
                foreach (var i in Properties.Items) _box.Items.Add(i);
                ApplyValue(EditValue);
            }
            finally { _filling = false; }
        }

        protected override void ApplyValue(object value)
        {
            var was = _filling;
            _filling = true;
            try
            {
                int idx = value == null ? -1 : _box.Items.IndexOf(value);
                if (idx < 0 && value != null) for (int i = 0; i < _box.Items.Count; i++) if (Equals(_box.Items[i]?.ToString(), value.ToString())) { idx = i; break; }
                _box.SelectedIndex = idx;
                if (idx < 0 && _box.DropDownStyle == ComboBoxStyle.DropDown) _box.Text = value?.ToString() ?? string.Empty;
            }
            finally { _filling = was; }
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            // HideTextEditor gives the same DropDownList style as DisableTextEditor in this stub.
            // In DevExpress, HideTextEditor hides the text box entirely.
            _box.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }
    }

    public class TrackBarControl : BaseEdit
    {
        private readonly TrackBar _bar = new TrackBar { AutoSize = false, TickStyle = TickStyle.None };
        public TrackBarControl() : this(new RepositoryItemTrackBar()) { }
        internal TrackBarControl(RepositoryItemTrackBar properties) : base(properties)
        {
            AddInner(_bar);
            base.EditValue = 0;
            OnPropertiesChanged();
            _bar.ValueChanged += (s, e) => { if (!_applying) SetValueFromInner(_bar.Value); };
        }
        protected override Control Inner => _bar;
        public RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)PropertiesCore;
        public int Value
        {
            get { return EditValue == null ? 0 : Convert.ToInt32(EditValue); }
            set { EditValue = value; }
        }
        protected override void ApplyValue(object value)
        {
            if (_bar == null) return;
            int v = value == null ? 0 : Convert.ToInt32(value);
            _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, v));
        }
        private bool _applying;

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            var p = Properties;
            _applying = true;
            try { ApplyRange(p); } finally { _applying = false; }
        }

        private void ApplyRange(RepositoryItemTrackBar p)
        {
            _bar.Minimum = Math.Min(p.Minimum, p.Maximum);
            _bar.Maximum = Math.Max(p.Minimum, p.Maximum);
        }
        public override Size GetPreferredSize(Size proposedSize) => new Size(Width, 24);
    }

    public class ZoomTrackBarControl : TrackBarControl
    {
        /// <summary>
        /// This stub is a plain track bar. The DevExpress zoom track bar also shows zoom-out and
        /// zoom-in buttons at its ends.
        /// </summary>
        internal ZoomTrackBarControl(RepositoryItemZoomTrackBar properties) : base(properties) { }
    }

    public class DateEdit : BaseEdit
    {
        private readonly DateTimePicker _picker = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = false };
        public DateEdit() : this(new RepositoryItemDateEdit()) { }
        internal DateEdit(RepositoryItemDateEdit properties) : base(properties)
        {
            AddInner(_picker);
            _picker.ValueChanged += (s, e) => SetValueFromInner(_picker.Value.Date);
        }
        protected override Control Inner => _picker;
        public RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)PropertiesCore;
        public DateTime DateTime
        {
            get { return EditValue is DateTime d ? d : DateTime.MinValue; }
            set { EditValue = value; }
        }
        protected override void ApplyValue(object value)
        {
            if (value is DateTime d && d >= _picker.MinDate && d <= _picker.MaxDate) _picker.Value = d;
        }
    }

    public class SimpleButton : Button { }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }


    /// <summary>A container with a caption (a GroupBox).</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels with a movable splitter (a SplitContainer); Horizontal = panels side by side.</summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        private readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill };
        private bool _horizontal = true;
        private int _position = 100;
        private SplitPanelVisibility _visibility;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
            _split.Panel1.Controls.Add(Panel1);
            _split.Panel2.Controls.Add(Panel2);
            _split.SplitterMoved += (s, e) => _position = _split.SplitterDistance;
            Controls.Add(_split);
            Size = new Size(400, 300);
            ApplyLayout();
        }

        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }
        public bool Horizontal { get { return _horizontal; } set { _horizontal = value; ApplyLayout(); } }
        public int SplitterPosition { get { return _position; } set { _position = value; ApplyLayout(); } }
        public SplitPanelVisibility PanelVisibility { get { return _visibility; } set { _visibility = value; ApplyLayout(); } }

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); ApplyLayout(); }
        public void BeginInit() { }
        public void EndInit() { ApplyLayout(); }

        private void ApplyLayout()
        {
            _split.Orientation = _horizontal ? Orientation.Vertical : Orientation.Horizontal;
            _split.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            bool hide1 = _visibility == SplitPanelVisibility.Panel2;
            bool hide2 = _visibility == SplitPanelVisibility.Panel1;
            _split.Panel1Collapsed = hide1 && !hide2;
            _split.Panel2Collapsed = hide2 && !hide1;
            int total = _horizontal ? _split.Width : _split.Height;
            int d = _position;
            try
            {
                if (total > _split.Panel1MinSize + _split.Panel2MinSize + _split.SplitterWidth)
                    _split.SplitterDistance = Math.Max(_split.Panel1MinSize, Math.Min(total - _split.Panel2MinSize - _split.SplitterWidth, d));
            }
            catch (InvalidOperationException) { }
            catch (ArgumentException) { }
        }
    }

    /// <summary>The filter text editor shown inside the filter builder dialog.</summary>
    public class FilterControl : Control
    {
        /// <summary>
        /// In this stub the criteria are edited as plain text in a text box beside a field list.
        /// DevExpress's FilterControl shows them as a tree of clickable conditions.
        /// </summary>
        private readonly TextBox _box = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly ListBox _fields = new ListBox { Width = 180, IntegralHeight = false, BackColor = SystemColors.Window };
        public FilterControl()
        {
            Controls.Add(_box);
            Controls.Add(_fields);
            _fields.DoubleClick += (s, e) => { if (_fields.SelectedItem != null) _box.SelectedText = "[" + _fields.SelectedItem + "]"; };
        }
        /// <summary>
        /// The value is stored but never drawn in this stub, unlike DevExpress, where it sets the
        /// control's border.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        /// <summary>The criteria text being edited.</summary>
        public string FilterString { get { return _box.Text; } set { _box.Text = value ?? string.Empty; } }
        public void SetFields(IEnumerable<string> names) { _fields.Items.Clear(); foreach (var n in names) _fields.Items.Add(n); }
        /// <summary>Visual modes list the fields (double-click inserts one); the text mode shows the criteria text only.</summary>
        private bool _showFields = true;
        internal void ShowFields(bool show) { _fields.Visible = _showFields = show; PerformLayout(); }

        /// <summary>Fields on the left, the text filling the rest (laid out here: Mono leaves docked children at their first size).</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int x = _showFields ? _fields.Width + 4 : 0;
            _fields.SetBounds(0, 0, _fields.Width, ClientSize.Height);
            _box.SetBounds(x, 0, Math.Max(0, ClientSize.Width - x), ClientSize.Height);
        }
    }
}

namespace DevExpress.XtraEditors.Filtering
{
    using DevExpress.XtraLayout;

    /// <summary>Filter editor dialog: the criteria text in a FilterControl with OK / Cancel / Apply (sbApply) buttons.</summary>
    public class FilterBuilder : XtraForm
    {
        public FilterBuilder()
        {
            Text = "Filter Editor";
            Size = new Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            FilterControl = new FilterControl { Dock = DockStyle.Fill, Name = "fcMain" };
            var buttons = new LayoutControl { Dock = DockStyle.Bottom, Height = 36, Name = "lcMain" };
            var ok = new SimpleButton { Text = "OK", Name = "sbOK", DialogResult = DialogResult.OK, Location = new Point(8, 6) };
            var cancel = new SimpleButton { Text = "Cancel", Name = "sbCancel", DialogResult = DialogResult.Cancel, Location = new Point(90, 6) };
            var apply = new SimpleButton { Text = "Apply", Name = "sbApply", Location = new Point(172, 6) };
            apply.Click += (s, e) => Apply?.Invoke(this, EventArgs.Empty);
            buttons.Controls.AddRange(new Control[] { ok, cancel, apply });
            Controls.Add(FilterControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
        public FilterControl FilterControl { get; }
        internal event EventHandler Apply;
        public string FilterString { get { return FilterControl.FilterString; } set { FilterControl.FilterString = value; } }
    }
}
