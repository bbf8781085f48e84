// Stand-in for DevExpress.XtraTreeList.TreeList (the control, its options, events and hit info): unbound nodes shown
// in a virtual-mode DataGridView — an optional tri-state check column, a state-image column, the first visible column
// indented by level with [+]/[-] glyphs — plus an auto-filter text row, sorting and printing/export of the nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>Tree-list summary kinds (no numbers are stored for these).</summary>
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }

    /// <summary>Names the filter popup modes (the enum is DevExpress.XtraEditors.XtraForm.FilterPopupMode, shared with the grid).</summary>
    public static class FilterPopupMode
    {
        public const DevExpress.XtraEditors.XtraForm.FilterPopupMode CheckedList = DevExpress.XtraEditors.XtraForm.FilterPopupMode.CheckedList;
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    /// <summary>
    /// Unlike the DevExpress class, these arguments carry only the new node and have no OldNode
    /// property, so a FocusedNodeChanged handler here cannot see the node that lost focus.
    /// </summary>
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node) : base(node) { }
    }




    /// <summary>
    /// Only Node and Column are filled in this stub. The DevExpress hit info also reports a
    /// HitInfoType, such as an expand button, a check box or an empty area, which is missing here;
    /// a header hit gives a column with a null node.
    /// </summary>
    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    /// <summary>
    /// Nothing in this stub reads any of these options: the grid is always read-only and no cell
    /// editor opens. In DevExpress, Editable being true (the default) allows in-place editing.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool ExpandNodeOnDrag { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool MoveOnEdit { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
        public bool SmartMouseHover { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        internal Action Changed;
        private bool _checkBoxes, _columns = true, _root = true, _indicator = true, _autoFilterRow, _autoWidth = true;
        public bool ShowCheckBoxes { get { return _checkBoxes; } set { _checkBoxes = value; Changed?.Invoke(); } }
        public bool ShowColumns { get { return _columns; } set { _columns = value; Changed?.Invoke(); } }
        public bool ShowRoot { get { return _root; } set { _root = value; Changed?.Invoke(); } }
        public bool ShowIndicator { get { return _indicator; } set { _indicator = value; Changed?.Invoke(); } }
        public bool ShowAutoFilterRow { get { return _autoFilterRow; } set { _autoFilterRow = value; Changed?.Invoke(); } }
        public bool AutoWidth { get { return _autoWidth; } set { _autoWidth = value; Changed?.Invoke(); } }
        /// <summary>
        /// ShowFocusedFrame and ShowRowFooterSummary only store their values, and setting them does
        /// not trigger a relayout. DevExpress draws the focus frame and the row footer summaries.
        /// </summary>
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowRowFooterSummary { get; set; }
    }


    public class TreeListAppearanceCollection
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    }

    /// <summary>The tree list control (unbound mode).</summary>
    public class TreeList : Control, ISupportInitialize
    {
        private readonly DataGridView _table;
        private readonly TextBox _filterBox = new TextBox { Dock = DockStyle.Top, Visible = false };
        private List<TreeListNode> _display = new List<TreeListNode>();
        private List<TreeListColumn> _shownColumns = new List<TreeListColumn>();
        private TreeListNode _focused;
        private int _updateCount, _sortCount, _nextId;
        private bool _pending, _rendering, _dirty = true;
        private string _filterText = string.Empty;
        private int _checkCol = -1, _imageCol = -1, _treeCol = -1;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            OptionsView.Changed = LayoutChanged;
            Appearance.Row.Changed += (s, e) => LayoutChanged();
            _table = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
                BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None, RowHeadersWidth = 20, AutoGenerateColumns = false,
                CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal
            };
            Controls.Add(_table);
            Controls.Add(_filterBox);
            Size = new Size(200, 200);
            _table.CellValueNeeded += OnCellValueNeeded;
            _table.CellFormatting += OnCellFormatting;
            _table.CellMouseClick += OnCellMouseClick;
            _table.CellMouseDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.RowIndex < _display.Count && e.ColumnIndex != _checkCol)
                {
                    var n = _display[e.RowIndex];
                    if (n.HasChildren) ToggleExpanded(n);
                }
            };
            _table.CurrentCellChanged += (s, e) =>
            {
                if (_rendering || _table.CurrentCell == null) return;
                int i = _table.CurrentCell.RowIndex;
                if (i >= 0 && i < _display.Count) FocusedNode = _display[i];
            };
            _table.KeyDown += OnTableKeyDown;
            _table.Click += (s, e) => OnClick(e);
            // Raised after the grid's own double-click handling: a handler may close the form.
            _table.DoubleClick += (s, e) => BeginInvoke(new Action(() => OnDoubleClick(e)));
            _table.MouseDown += (s, e) => OnMouseDown(Translate(e));
            _table.MouseUp += (s, e) => OnMouseUp(Translate(e));
            _table.MouseMove += (s, e) => OnMouseMove(Translate(e));
            _table.ColumnHeaderMouseClick += (s, e) =>
            {
                if (e.Button != MouseButtons.Left || !(_table.Columns[e.ColumnIndex].Tag is TreeListColumn c) || !c.OptionsColumn.AllowSort) return;
                foreach (var other in Columns) if (other != c) other.SortOrderCore(SortOrder.None);
                c.SortOrder = c.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            };
            _table.ColumnWidthChanged += (s, e) => { if (!_rendering && e.Column.Tag is TreeListColumn c) c.WidthCore(e.Column.Width); };
            _filterBox.TextChanged += (s, e) => { _filterText = _filterBox.Text; StructureChanged(); };
        }

        public TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public object StateImageList { get; set; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event NodeEventHandler AfterCheckNode;

        #region nodes

        internal int NextId() => _nextId++;

        internal static object[] ToValues(object data)
        {
            switch (data)
            {
                case null: return new object[0];
                case object[] a: return (object[])a.Clone();
                case System.Data.DataRow r: return r.ItemArray;
                case IList l: return l.Cast<object>().ToArray();
                default: return new[] { data };
            }
        }

        /// <summary>Adds a node with values by column position under parentNode (null = root).</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var nodes = parentNode == null ? Nodes : parentNode.Nodes;
            return nodes.Add(nodeData);
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, CheckState nodeCheckState)
        {
            var node = AppendNode(nodeData, parentNode);
            node.CheckState = nodeCheckState;
            return node;
        }

        internal IEnumerable<TreeListNode> AllNodes()
        {
            var stack = new Stack<TreeListNode>(Nodes.Reverse());
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                yield return n;
                foreach (var c in n.Nodes.Reverse()) stack.Push(c);
            }
        }

        /// <summary>All nodes whose check state is Checked.</summary>
        public List<TreeListNode> GetAllCheckedNodes() => AllNodes().Where(n => n.Checked).ToList();
        public List<TreeListNode> GetNodeList() => AllNodes().ToList();

        public TreeListNode FocusedNode
        {
            get { return _focused; }
            set
            {
                if (value == _focused) return;
                _focused = value;
                if (value != null) for (var p = value.ParentNode; p != null; p = p.ParentNode) if (!p.Expanded) p.Expanded = true;
                SyncFocus();
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(value));
            }
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }
        public void ExpandAll() { BeginUpdate(); foreach (var n in AllNodes()) n.Expanded = true; EndUpdate(); }

        internal void NodeRemoved(TreeListNode node)
        {
            if (_focused != null && (_focused == node || _focused.HasAsParent(node))) FocusedNode = node.ParentNode;
            StructureChanged();
        }

        private void ToggleExpanded(TreeListNode node)
        {
            node.Expanded = !node.Expanded;
        }

        private void ToggleCheck(TreeListNode node)
        {
            // The check is toggled with no chance to cancel it, because this stub has no
            // BeforeCheckNode event, unlike DevExpress. A click from the indeterminate state
            // always gives Checked, and checking a node never changes its parent or child nodes.
            node.CheckState = node.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        #endregion

        #region sorting and filtering

        public void BeginSort() { _sortCount++; }
        public void EndSort() { if (_sortCount > 0) _sortCount--; if (_sortCount == 0) { ApplySort(); StructureChanged(); } }

        internal void SortChanged(TreeListColumn column)
        {
            if (_sortCount > 0) return;
            ApplySort();
            StructureChanged();
        }

        private void ApplySort()
        {
            // Only the first sorted column in the collection is used. DevExpress can sort by
            // several columns in their SortIndex order. Clicking a header here also resets every
            // other column to unsorted.
            var col = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);
            if (col == null) return;
            int sign = col.SortOrder == SortOrder.Descending ? -1 : 1;
            Nodes.Sort((a, b) => sign * ValueComparer.Instance.Compare(a.GetValue(col), b.GetValue(col)));
        }

        /// <summary>Clears the auto-filter row text.</summary>
        public void ClearColumnsFilter()
        {
            _filterText = string.Empty;
            if (_filterBox.Text.Length > 0) _filterBox.Text = string.Empty;
            StructureChanged();
        }

        /// <summary>
        /// The DevExpress auto-filter row has one filter cell per column. This stub uses one text
        /// box instead, and a node passes when any visible column contains the text, ignoring case,
        /// or when any descendant passes. While text is entered, every level of the tree is walked
        /// as if expanded.
        /// </summary>
        private bool MatchesFilter(TreeListNode node)
        {
            if (string.IsNullOrEmpty(_filterText)) return true;
            var cols = VisibleColumns;
            if (cols.Any(c => node.GetDisplayText(c).IndexOf(_filterText, StringComparison.CurrentCultureIgnoreCase) >= 0)) return true;
            return node.Nodes.Any(MatchesFilter);
        }

        #endregion

        #region update and layout

        public void BeginUpdate() { _updateCount++; }
        public void EndUpdate() { if (_updateCount > 0) _updateCount--; if (_updateCount == 0) StructureChanged(); }
        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }
        public void LayoutChanged() { _dirty = true; Schedule(); }
        internal void StructureChanged() { _dirty = true; Schedule(); }
        internal void Invalidated(TreeListNode node)
        {
            if (_updateCount == 0 && !_dirty && IsHandleCreated) _table.Invalidate();
        }

        internal List<TreeListColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c._order).ToList();

        public void BestFitColumns()
        {
            foreach (var c in VisibleColumns) BestFitColumn(c);
        }

        /// <summary>
        /// In this stub the width is the caption plus 20 pixels, or the widest node text plus 12.
        /// The first visible column adds 16 pixels per level below the root, plus 16 more. Only the
        /// first 2000 nodes are measured, and the width is capped at 800 pixels.
        /// </summary>
        internal void BestFitColumn(TreeListColumn column)
        {
            var font = Appearance.Row.Font;
            int w = TextRenderer.MeasureText(column.Caption ?? string.Empty, font).Width + 20;
            bool first = VisibleColumns.FirstOrDefault() == column;
            foreach (var n in AllNodes().Take(2000))
                w = Math.Max(w, TextRenderer.MeasureText(n.GetDisplayText(column), font).Width + 12 + (first ? (n.Level + 1) * 16 : 0));
            column.WidthCore(Math.Min(w, 800));
            LayoutChanged();
        }

        private void Schedule()
        {
            if (_updateCount > 0 || !IsHandleCreated || _pending) return;
            _pending = true;
            BeginInvoke(new Action(() => { _pending = false; Render(); }));
        }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Render(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); LayoutChanged(); }
        public override void Refresh() { _dirty = true; if (IsHandleCreated && _updateCount == 0) Render(); base.Refresh(); }

        private void EnsureDisplay()
        {
            if (!_dirty) return;
            var list = new List<TreeListNode>();
            void Walk(IEnumerable<TreeListNode> nodes)
            {
                foreach (var n in nodes)
                {
                    if (!n.Visible || !MatchesFilter(n)) continue;
                    list.Add(n);
                    if (n.Expanded || !string.IsNullOrEmpty(_filterText)) Walk(n.Nodes);
                }
            }
            Walk(Nodes);
            _display = list;
        }

        private void Render()
        {
            if (_updateCount > 0) return;
            EnsureDisplay();
            _dirty = false;
            _rendering = true;
            try
            {
                var cols = VisibleColumns;
                bool images = StateImageList != null;
                var key = (OptionsView.ShowCheckBoxes ? "c" : "") + (images ? "i" : "") + string.Join(",", cols.Select(c => c.GetHashCode()));
                _table.RowCount = 0;
                if (!Equals(_table.Tag, key))
                {
                    // Scrolled back to the first column first: Mono's DataGridView paints from its first shown column
                    // (first_col_index, which only its scroll bar moves) and fails when fewer columns follow.
                    _table.HorizontalScrollingOffset = 0;
                    foreach (var bar in _table.Controls.OfType<HScrollBar>()) bar.Value = 0;
                    typeof(DataGridView).GetField("first_col_index", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.SetValue(_table, 0);
                    _table.Columns.Clear();
                    _checkCol = _imageCol = -1;
                    if (OptionsView.ShowCheckBoxes)
                        _checkCol = _table.Columns.Add(new DataGridViewCheckBoxColumn { ThreeState = true, Width = 24, Resizable = DataGridViewTriState.False, HeaderText = string.Empty, SortMode = DataGridViewColumnSortMode.NotSortable });
                    if (images)
                        _imageCol = _table.Columns.Add(new DataGridViewImageColumn { Width = 22, Resizable = DataGridViewTriState.False, HeaderText = string.Empty, ImageLayout = DataGridViewImageCellLayout.Normal, DefaultCellStyle = { NullValue = null } });
                    foreach (var c in cols)
                        _table.Columns.Add(new DataGridViewTextBoxColumn { Tag = c, SortMode = DataGridViewColumnSortMode.Programmatic, Name = c.Name ?? string.Empty });
                    _table.Tag = key;
                }
                _shownColumns = cols;
                _treeCol = cols.Count > 0 ? _table.Columns.Count - cols.Count : -1;
                bool lastFill = false;
                for (int i = 0; i < cols.Count; i++)
                {
                    var dc = _table.Columns[_treeCol + i];
                    var c = cols[i];
                    dc.HeaderText = c.Caption;
                    dc.Frozen = c.Fixed == FixedStyle.Left && i == 0;
                    dc.HeaderCell.SortGlyphDirection = c.SortOrder;
                    dc.MinimumWidth = Math.Max(2, c.MinWidth);
                    if (OptionsView.AutoWidth && cols.Count == 1) { dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; lastFill = true; }
                    else { dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; dc.Width = Math.Max(dc.MinimumWidth, c.Width); }
                    if (c.Format.FormatType == FormatType.Numeric || c.UnboundType == UnboundColumnType.Decimal) dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                if (!lastFill && OptionsView.AutoWidth && cols.Count > 1)
                {
                    int sum = cols.Sum(c => c.Width);
                    if (sum < _table.ClientSize.Width - 40) _table.Columns[_table.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                _table.ColumnHeadersVisible = OptionsView.ShowColumns;
                _table.RowHeadersVisible = OptionsView.ShowIndicator;
                _table.CellBorderStyle = OptionsView.ShowHorzLines ? (OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.SingleHorizontal)
                    : (OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None);
                _table.DefaultCellStyle.Font = Appearance.Row.HasFontOrNull() ?? Font;
                // Mono's DataGridView draws no text in a cell shorter than font height + 5 (+ 6 for the top row when the
                // column headers are hidden, which gets an extra border line): keep rows at least that tall.
                _table.RowTemplate.Height = Math.Max(18, _table.DefaultCellStyle.Font.Height + 6);
                _table.ReadOnly = true;
                _filterBox.Visible = OptionsView.ShowAutoFilterRow;
                _table.RowCount = _display.Count;
                _table.Invalidate();
            }
            finally { _rendering = false; }
            SyncFocus();
        }

        private void SyncFocus()
        {
            if (_rendering || !IsHandleCreated || _dirty) { Schedule(); return; }
            int i = _focused == null ? -1 : _display.IndexOf(_focused);
            _rendering = true;
            try
            {
                if (i < 0 || _table.Columns.Count == 0) { _table.ClearSelection(); if (_focused == null) _table.CurrentCell = null; }
                else
                {
                    int col = _treeCol >= 0 ? _treeCol : 0;
                    _table.CurrentCell = _table.Rows[i].Cells[col];
                    _table.Rows[i].Selected = true;
                }
            }
            catch (InvalidOperationException) { }
            finally { _rendering = false; }
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _display.Count) return;
            var node = _display[e.RowIndex];
            if (e.ColumnIndex == _checkCol) { e.Value = node.CheckState; return; }
            if (e.ColumnIndex == _imageCol)
            {
                e.Value = ImageSource.Get(StateImageList, node.StateImageIndex);
                return;
            }
            if (!(_table.Columns[e.ColumnIndex].Tag is TreeListColumn col)) return;
            var text = node.GetDisplayText(col);
            if (e.ColumnIndex == _treeCol)
            {
                int indent = OptionsView.ShowRoot ? node.Level + 1 : node.Level;
                var glyph = node.HasChildren ? (node.Expanded ? "[-] " : "[+] ") : (indent > 0 ? "    " : string.Empty);
                text = new string(' ', Math.Max(0, indent - 1) * 4) + glyph + text;
            }
            e.Value = text;
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _display.Count) return;
            var node = _display[e.RowIndex];
            if (node == _focused && Appearance.FocusedRow.Options.UseFont) e.CellStyle.Font = Appearance.FocusedRow.Font;
            if (e.ColumnIndex == _treeCol && node.HasChildren && e.CellStyle.Font != null && node.Level == 0 && Columns.Count > 1)
                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
        }

        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _display.Count || e.Button != MouseButtons.Left) return;
            var node = _display[e.RowIndex];
            if (e.ColumnIndex == _checkCol) { ToggleCheck(node); return; }
            if (e.ColumnIndex == _treeCol && node.HasChildren)
            {
                int indent = OptionsView.ShowRoot ? node.Level + 1 : node.Level;
                int glyphEnd = TextRenderer.MeasureText(new string(' ', Math.Max(0, indent - 1) * 4) + "[-] ", _table.DefaultCellStyle.Font).Width + 4;
                if (e.X <= glyphEnd) ToggleExpanded(node);
            }
        }

        private void OnTableKeyDown(object sender, KeyEventArgs e)
        {
            var n = _focused;
            if (n != null)
            {
                if ((e.KeyCode == Keys.Right || e.KeyCode == Keys.Add) && n.HasChildren && !n.Expanded) { ToggleExpanded(n); e.Handled = true; }
                else if ((e.KeyCode == Keys.Left || e.KeyCode == Keys.Subtract) && n.Expanded) { ToggleExpanded(n); e.Handled = true; }
                else if (e.KeyCode == Keys.Space && OptionsView.ShowCheckBoxes) { ToggleCheck(n); e.Handled = true; }
            }
            if (!e.Handled) OnKeyDown(e);
        }

        private MouseEventArgs Translate(MouseEventArgs e)
        {
            var p = PointToClient(_table.PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        /// <summary>Hit test at a point in the tree's client coordinates.</summary>
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var info = new TreeListHitInfo();
            var p = _table.PointToClient(PointToScreen(pt));
            var h = _table.HitTest(p.X, p.Y);
            if (h.Type == DataGridViewHitTestType.ColumnHeader) { info.Column = _table.Columns[h.ColumnIndex].Tag as TreeListColumn; return info; }
            if (h.RowIndex < 0 || h.RowIndex >= _display.Count) return info;
            info.Node = _display[h.RowIndex];
            if (h.ColumnIndex >= 0) info.Column = _table.Columns[h.ColumnIndex].Tag as TreeListColumn;
            return info;
        }

        #endregion

        #region printing and export

        /// <summary>The nodes as text lines (all nodes, indented in the first visible column).</summary>
        internal List<string[]> ExportLines()
        {
            var cols = VisibleColumns;
            var lines = new List<string[]> { cols.Select(c => c.Caption).ToArray() };
            foreach (var n in AllNodes())
            {
                bool visible = true;
                for (var p = n; p != null; p = p.ParentNode) if (!p.Visible) visible = false;
                if (!visible) continue;
                lines.Add(cols.Select((c, i) => (i == 0 ? new string(' ', n.Level * 4) : string.Empty) + n.GetDisplayText(c)).ToArray());
            }
            return lines;
        }

        #endregion
    }

    internal static class AppearanceExtensions
    {
        public static Font HasFontOrNull(this AppearanceObject a) => a.HasFont ? a.Font : null;
    }
}
