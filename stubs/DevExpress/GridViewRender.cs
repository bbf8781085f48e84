// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (presentation part): group rows, group footers,
// column footer summaries, header-click sorting, column menus and checked-list column filters on a DataGridView;
// export to CSV/text/HTML/XLSX and printing.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Turns the view's rows into a flat list of display entries: data rows, group rows nested by
    /// the grouped columns, and optional group footers, with collapsed groups remembered by their
    /// path keys. A DataGridView in virtual mode reads cell text and styles from that list through
    /// handlers that are attached once. Render rebuilds the columns and rows from the list, along
    /// with the footer and the group, find, filter and auto-filter panels, and it keeps a multi-row
    /// selection across the rebuild. While it runs, the _rendering flag stops the table's own
    /// events from feeding changes back into the view. Header clicks, column menus and filter
    /// dialogs change sorting, grouping or column criteria, and the CSV and XLSX exports read the
    /// same rows.
    /// </summary>
    internal enum RowKind { Data, Group, GroupFooter, DetailHeader, Detail }

    internal sealed class RowEntry
    {
        public RowKind Kind;
        public int Handle;
        public int Level;
        public string Key;
        public GridColumn Column;
        public object Value;
        public List<DataRow> Rows;
    }

    public partial class GridView
    {
        private bool _rendering;

        private void BuildDisplay()
        {
            _display = new List<RowEntry>();
            var handles = new Dictionary<DataRow, int>();
            for (int i = 0; i < _rows.Count; i++) handles[_rows[i]] = i;
            int groupHandle = -1;
            void Build(List<DataRow> rows, int level, string parentKey)
            {
                if (level >= GroupList.Count)
                {
                    foreach (var r in rows) AddDataRowWithDetail(handles[r], r, level);
                    return;
                }
                var col = GroupList[level];
                var groups = new List<KeyValuePair<object, List<DataRow>>>();
                foreach (var r in rows)
                {
                    var v = GetValue(r, col);
                    if (groups.Count > 0 && ValueComparer.Instance.Compare(groups[groups.Count - 1].Key, v) == 0) groups[groups.Count - 1].Value.Add(r);
                    else groups.Add(new KeyValuePair<object, List<DataRow>>(v, new List<DataRow> { r }));
                }
                foreach (var g in groups)
                {
                    string key = parentKey + "\u0001" + Convert.ToString(g.Key, CultureInfo.InvariantCulture);
                    var entry = new RowEntry { Kind = RowKind.Group, Handle = groupHandle--, Level = level, Key = key, Column = col, Value = g.Key, Rows = g.Value };
                    _display.Add(entry);
                    bool expanded = !(_collapseAll || _collapsed.Contains(key));
                    if (expanded) Build(g.Value, level + 1, key);
                    var mode = OptionsView.GroupFooterShowMode;
                    if (GroupSummary.Count > 0 && (mode == GroupFooterShowMode.VisibleAlways || (mode == GroupFooterShowMode.VisibleIfExpanded && expanded)))
                        _display.Add(new RowEntry { Kind = RowKind.GroupFooter, Handle = InvalidRowHandle, Level = level, Key = key, Column = col, Rows = g.Value });
                }
            }
            Build(_rows, 0, string.Empty);
            if (_collapseAll)
            {
                _collapseAll = false;
                foreach (var e in _display.Where(d => d.Kind == RowKind.Group)) _collapsed.Add(e.Key);
            }
        }

        public void SetRowExpanded(int rowHandle, bool expanded)
        {
            EnsureData();
            var e = _display.FirstOrDefault(d => d.Handle == rowHandle && d.Kind == RowKind.Group);
            if (e == null) return;
            if (expanded) _collapsed.Remove(e.Key); else _collapsed.Add(e.Key);
            OnDataChanged();
        }

        /// <summary>Footer summary text of a column (its Summary items computed over the filtered rows).</summary>
        public string GetFooterText(GridColumn column)
        {
            EnsureData();
            var parts = new List<string>();
            foreach (GridColumnSummaryItem item in column.Summary)
            {
                if (item.SummaryType == SummaryItemType.None) continue;
                var field = FindColumn(string.IsNullOrEmpty(item.FieldName) ? column.FieldName : item.FieldName) ?? column;
                parts.Add(item.FormatValue(item.Compute(_rows.Select(r => GetValue(r, field)))));
            }
            return string.Join(" ", parts);
        }

        private string GroupSummaryText(RowEntry entry, GridColumn inColumn)
        {
            var parts = new List<string>();
            foreach (GridGroupSummaryItem item in GroupSummary)
            {
                if (item.ShowInGroupColumnFooter != inColumn) continue;
                var field = FindColumn(item.FieldName);
                if (field == null) continue;
                parts.Add(item.FormatValue(item.Compute(entry.Rows.Select(r => GetValue(r, field)))));
            }
            return string.Join(" ", parts);
        }

        private string GroupRowText(RowEntry e)
        {
            var text = e.Column.Caption + ": " + DisplayText(e.Column, e.Value, -1) + " (Count=" + e.Rows.Count + ")";
            var inRow = GroupSummaryText(e, null);
            return inRow.Length > 0 ? text + " " + inRow : text;
        }

        #region presentation

        protected override void OnGridControlSet() { Attach(); }

        internal void Attach()
        {
            var grid = GridControl;
            if (grid == null || _attached || grid.MainView != this) return;
            _attached = true;
            var t = grid.Table;
            t.CellValueNeeded += (s, e) => e.Value = CellText(e.RowIndex, e.ColumnIndex);
            t.CellFormatting += OnCellFormatting;
            t.CellMouseClick += OnMasterCellMouseClick;
            t.RowPostPaint += (s, e) =>
            {
                // A group row's text spans the whole row
                if (e.RowIndex >= _display.Count || _display[e.RowIndex].Kind != RowKind.Group) return;
                int x = t.RowHeadersVisible ? t.RowHeadersWidth : 0;
                var rect = new Rectangle(e.RowBounds.X + x, e.RowBounds.Y, e.RowBounds.Width - x, e.RowBounds.Height - 1);
                bool sel = (e.State & DataGridViewElementStates.Selected) != 0;
                using (var b = new SolidBrush(sel ? t.DefaultCellStyle.SelectionBackColor : SystemColors.ControlLight)) e.Graphics.FillRectangle(b, rect);
                using (var f = new Font(Appearance.Row.Font, FontStyle.Bold))
                    TextRenderer.DrawText(e.Graphics, " " + CellText(e.RowIndex, FirstDisplayedColumnIndex()), f, rect, sel ? t.DefaultCellStyle.SelectionForeColor : SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            };
            t.CellClick += (s, e) =>
            {
                if (e.RowIndex < 0 || e.RowIndex >= _display.Count) return;
                var entry = _display[e.RowIndex];
                if (entry.Kind == RowKind.Group) SetRowExpanded(entry.Handle, _collapsed.Contains(entry.Key));
                if (e.ColumnIndex >= 0) FocusedColumn = t.Columns[e.ColumnIndex].Tag as GridColumn;
            };
            t.CurrentCellChanged += (s, e) =>
            {
                if (_rendering || t.CurrentCell == null) return;
                int idx = t.CurrentCell.RowIndex;
                if (idx < 0 || idx >= _display.Count) return;
                _focusedRowHandle = _display[idx].Handle;
            };
            t.SelectionChanged += (s, e) => { if (!_rendering) SelectionChanged?.Invoke(this, EventArgs.Empty); };
            t.ColumnHeaderMouseClick += OnHeaderClick;
            t.ColumnWidthChanged += (s, e) =>
            {
                if (_rendering) return;
                if (e.Column.Tag is GridColumn c) c.Width = e.Column.Width;
                SyncFooter();
                if (grid.AutoFilterRow.Visible) LayoutAutoFilterRow();
            };
            t.ColumnDisplayIndexChanged += (s, e) =>
            {
                if (_rendering) return;
                foreach (DataGridViewColumn dc in t.Columns) if (dc.Tag is GridColumn c) c._order = dc.DisplayIndex;
                OnLayoutChanged();
            };
            t.Scroll += (s, e) =>
            {
                if (e.ScrollOrientation != ScrollOrientation.HorizontalScroll) return;
                grid.Footer.HorizontalScrollingOffset = t.HorizontalScrollingOffset;
                if (grid.AutoFilterRow.Visible) LayoutAutoFilterRow();
            };
            grid.FindBox.TextChanged += (s, e) => ApplyFindFilter(grid.FindBox.Text);
            grid.HandleCreated += (s, e) => OnLayoutChanged();
            if (grid.IsHandleCreated) OnLayoutChanged();
        }

        private string CellText(int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || rowIndex >= _display.Count) return string.Empty;
            var t = GridControl.Table;
            var col = t.Columns[columnIndex].Tag as GridColumn;
            var e = _display[rowIndex];
            switch (e.Kind)
            {
                case RowKind.Data: return col == null ? string.Empty : MasterGlyph(e.Handle, columnIndex) + GetRowCellDisplayText(e.Handle, col);
                case RowKind.DetailHeader:
                case RowKind.Detail: return DetailCellText(e, columnIndex);
                case RowKind.Group:
                    if (columnIndex != FirstDisplayedColumnIndex()) return string.Empty;
                    return new string(' ', e.Level * 4) + (_collapsed.Contains(e.Key) ? "[+] " : "[-] ") + GroupRowText(e);
                default: return col == null ? string.Empty : GroupSummaryText(e, col);
            }
        }

        private int FirstDisplayedColumnIndex()
        {
            var t = GridControl.Table;
            var first = t.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return first?.Index ?? 0;
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _display.Count) return;
            var entry = _display[e.RowIndex];
            if (entry.Kind == RowKind.Group)
            {
                e.CellStyle.Font = new Font(Appearance.Row.Font, FontStyle.Bold);
                e.CellStyle.BackColor = SystemColors.ControlLight;
                e.CellStyle.WrapMode = DataGridViewTriState.False;
            }
            else if (entry.Kind == RowKind.GroupFooter)
            {
                e.CellStyle.BackColor = SystemColors.Control;
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                e.CellStyle.Font = new Font(Appearance.Row.Font, FontStyle.Italic);
            }
            else if (entry.Kind == RowKind.DetailHeader || entry.Kind == RowKind.Detail) FormatDetailCell(entry, e);
            else if (GridControl.Table.Columns[e.ColumnIndex].Tag is GridColumn c && IsNumeric(c)) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        private bool IsNumeric(GridColumn c)
        {
            var t = c.ColumnType;
            return t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(int) || t == typeof(long) || t == typeof(short);
        }

        private void SyncFocusToTable()
        {
            var t = GridControl?.Table;
            if (t == null || _rendering) return;
            int idx = _display.FindIndex(d => d.Handle == _focusedRowHandle);
            if (idx < 0 || t.Columns.Count == 0 || idx >= t.RowCount) return;
            _rendering = true;
            try
            {
                var col = t.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                if (col != null) t.CurrentCell = t.Rows[idx].Cells[col.Index];
            }
            catch (InvalidOperationException) { }
            finally { _rendering = false; }
        }

        /// <summary>Rebuilds the table columns and rows from the view.</summary>
        internal void Render()
        {
            var grid = GridControl;
            if (grid == null || grid.MainView != this) return;
            var t = grid.Table;
            // A relayout keeps the selected data rows selected (the table loses its selection when its rows are reset).
            var keep = t.SelectedRows.Count > 1 ? new HashSet<DataRow>(t.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)
                .Where(i => i < _display.Count && _display[i].Kind == RowKind.Data && _display[i].Handle < _rows.Count).Select(i => _rows[_display[i].Handle])) : null;
            EnsureData();
            _rendering = true;
            try
            {
                var cols = ShownColumns;
                bool same = t.Columns.Count == cols.Count && cols.Select((c, i) => t.Columns[i].Tag == c).All(x => x);
                t.RowCount = 0;
                if (!same)
                {
                    t.Columns.Clear();
                    foreach (var c in cols)
                        t.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.Programmatic, Tag = c, Name = c.Name ?? string.Empty });
                }
                for (int i = 0; i < cols.Count; i++)
                {
                    var dc = t.Columns[i];
                    var c = cols[i];
                    dc.HeaderText = c.Caption;
                    dc.ToolTipText = c.Caption;
                    dc.MinimumWidth = Math.Max(2, c.MinWidth);
                    dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    // DataGridView limits the sum of fill weights to 65535.
                    dc.FillWeight = Math.Max(1f, c.Width * Math.Min(1f, 60000f / Math.Max(1, cols.Sum(x => Math.Max(1, x.Width)))));
                    dc.HeaderCell.SortGlyphDirection = c._sortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending
                        : c._sortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                    var filtered = !ReferenceEquals(ActiveFilter.CriteriaOf(c), null);
                    if (filtered) dc.HeaderText = c.Caption + " \u25BC";
                }
                t.DefaultCellStyle.Font = Appearance.Row.Font;
                t.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
                t.RowTemplate.Height = Math.Max(18, Appearance.Row.Font.Height + 6);
                t.MultiSelect = OptionsSelection.MultiSelect;
                t.RowCount = _display.Count;
                t.Invalidate();
                grid.GroupPanel.Visible = OptionsView.ShowGroupPanel;
                grid.GroupPanelLabel.Text = GroupList.Count == 0 ? "Right-click a column header to group by that column"
                    : "Grouped by: " + string.Join(" > ", GroupList.Select(c => c.Caption));
                grid.FindBox.Visible = OptionsFind.AlwaysVisible;
                grid.AutoFilterRow.Visible = OptionsView.ShowAutoFilterRow;
                if (OptionsView.ShowAutoFilterRow) LayoutAutoFilterRow();
                grid.FilterPanel.Text = ActiveFilterString;
                grid.FilterPanel.Visible = grid.FilterPanel.Text.Length > 0;
                RenderFooter(cols);
            }
            finally { _rendering = false; }
            SyncFocusToTable();
            if (keep != null && keep.Count > 0)
            {
                _rendering = true;
                try { for (int i = 0; i < _display.Count && i < t.RowCount; i++) if (_display[i].Kind == RowKind.Data && keep.Contains(_rows[_display[i].Handle])) t.Rows[i].Selected = true; }
                finally { _rendering = false; }
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>One text box per visible column; Enter (or each change when ImmediateUpdateAutoFilter) sets the column's criteria.</summary>
        private void LayoutAutoFilterRow()
        {
            var grid = GridControl;
            var t = grid.Table;
            var row = grid.AutoFilterRow;
            row.Controls.Clear();
            int x = t.RowHeadersVisible ? t.RowHeadersWidth : 0;
            foreach (DataGridViewColumn dc in t.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex))
            {
                var col = dc.Tag as GridColumn;
                var box = new TextBox { Left = x - t.HorizontalScrollingOffset, Top = 0, Width = dc.Width, Enabled = col != null && col.OptionsFilter.AllowAutoFilter && col.OptionsFilter.AllowFilter };
                x += dc.Width;
                if (col == null) continue;
                box.Text = AutoFilterText(col);
                void Apply() { if (box.Text != AutoFilterText(col)) ActiveFilter.SetColumnCriteria(col, AutoFilterCriteria(col, box.Text)); }
                box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { Apply(); e.SuppressKeyPress = true; } };
                box.Leave += (s, e) => Apply();
                box.TextChanged += (s, e) => { if (col.OptionsFilter.ImmediateUpdateAutoFilter) Apply(); };
                row.Controls.Add(box);
            }
        }

        private string AutoFilterText(GridColumn col)
        {
            var c = ActiveFilter.CriteriaOf(col);
            if (c is FunctionOperator f && f.Operands.Count == 2 && f.Operands[1] is OperandValue v) return Convert.ToString(v.Value, CultureInfo.CurrentCulture);
            if (c is BinaryOperator b && b.RightOperand is OperandValue bv) return Convert.ToString(bv.Value, CultureInfo.CurrentCulture);
            return string.Empty;
        }

        private CriteriaOperator AutoFilterCriteria(GridColumn col, string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            var type = col.ColumnType;
            var prop = new OperandProperty(col.FieldName);
            if (type == typeof(string) || col.FilterMode == ColumnFilterMode.DisplayText)
                return new FunctionOperator("StartsWith", new CriteriaOperator[] { prop, new OperandValue(text) });
            try
            {
                var value = type == typeof(DateTime) ? (object)DateTime.Parse(text, CultureInfo.CurrentCulture) : Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
                return new BinaryOperator(prop, new OperandValue(value), BinaryOperatorType.Equal);
            }
            catch (Exception) { return new FunctionOperator("StartsWith", new CriteriaOperator[] { prop, new OperandValue(text) }); }
        }

        private void RenderFooter(List<GridColumn> cols)
        {
            var f = GridControl.Footer;
            bool any = cols.Any(c => c.Summary.Cast<GridColumnSummaryItem>().Any(s => s.SummaryType != SummaryItemType.None));
            f.Visible = OptionsView.ShowFooter || any;
            f.Columns.Clear();
            f.Rows.Clear();
            if (!f.Visible) return;
            foreach (var c in cols) f.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable });
            f.Rows.Add(cols.Select(c => (object)GetFooterText(c)).ToArray());
            f.DefaultCellStyle.Font = Appearance.Row.Font;
            f.DefaultCellStyle.SelectionBackColor = f.DefaultCellStyle.BackColor = SystemColors.Control;
            f.DefaultCellStyle.SelectionForeColor = f.DefaultCellStyle.ForeColor = SystemColors.ControlText;
            f.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            f.ClearSelection();
            f.Height = f.Rows[0].Height + 4;
            SyncFooter();
        }

        private void SyncFooter()
        {
            var t = GridControl.Table;
            var f = GridControl.Footer;
            if (!f.Visible || f.Columns.Count != t.Columns.Count) return;
            f.RowHeadersWidth = t.RowHeadersWidth;
            for (int i = 0; i < t.Columns.Count; i++) { f.Columns[i].Width = t.Columns[i].Width; f.Columns[i].DisplayIndex = t.Columns[i].DisplayIndex; }
            f.HorizontalScrollingOffset = t.HorizontalScrollingOffset;
        }

        private void OnHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var col = GridControl.Table.Columns[e.ColumnIndex].Tag as GridColumn;
            if (col == null) return;
            if (e.Button == MouseButtons.Left)
            {
                if (!col.OptionsColumn.AllowSort) return;
                var next = col._sortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                // Only Shift is checked here, so a Ctrl+click sorts like a plain click in this
                // stub. In the DevExpress grid, a Ctrl+click on a column header clears that
                // column's sorting instead.
                if ((Control.ModifierKeys & Keys.Shift) == 0)
                    foreach (var other in SortList.ToList()) if (other != col) { other._sortOrder = ColumnSortOrder.None; SortList.Remove(other); }
                col.SortOrder = next;
            }
            else if (e.Button == MouseButtons.Right) ShowColumnMenu(col);
        }

        private void ShowColumnMenu(GridColumn col)
        {
            var menu = new ContextMenuStrip();
            void Add(string text, bool enabled, Action action) { var i = menu.Items.Add(text); i.Enabled = enabled; i.Click += (s, e) => action(); }
            Add("Sort Ascending", col.OptionsColumn.AllowSort, () => col.SortOrder = ColumnSortOrder.Ascending);
            Add("Sort Descending", col.OptionsColumn.AllowSort, () => col.SortOrder = ColumnSortOrder.Descending);
            Add("Clear Sorting", col._sortOrder != ColumnSortOrder.None, () => col.SortOrder = ColumnSortOrder.None);
            menu.Items.Add(new ToolStripSeparator());
            Add("Group By This Column", col.OptionsColumn.AllowGroup && col.GroupIndex < 0,
                () => col.GroupIndex = GroupCount);
            Add("Ungroup", col.GroupIndex >= 0, () => col.GroupIndex = -1);
            menu.Items.Add(new ToolStripSeparator());
            Add("Filter...", col.OptionsFilter.AllowFilter, () => ShowColumnFilter(col));
            Add("Clear Filter", !ReferenceEquals(ActiveFilter.CriteriaOf(col), null), () => ActiveFilter.SetColumnCriteria(col, null));
            Add("Filter Editor...", true, () => ShowFilterEditor(col));
            menu.Items.Add(new ToolStripSeparator());
            Add("Best Fit", true, () => { BestFitColumn(col); OnLayoutChanged(); });
            Add("Best Fit (all columns)", true, BestFitColumns);
            menu.Show(Cursor.Position);
        }

        /// <summary>Checked list of the column's values (rows filtered by the other columns); sets the column's criteria.</summary>
        public void ShowColumnFilter(GridColumn col)
        {
            var others = CriteriaOperator.And(Columns.List.Where(c => c != col).Select(c => ActiveFilter.CriteriaOf(c)).Concat(new[] { ActiveFilter.NonColumnFilterCriteria }));
            var source = GridControl?.DataView?.Cast<DataRowView>().Select(r => r.Row) ?? Enumerable.Empty<DataRow>();
            if (!ReferenceEquals(others, null)) source = source.Where(r => FilterMatch(others, r));
            bool byText = col.FilterMode == ColumnFilterMode.DisplayText;
            var values = source.Select(r => GetValue(r, col)).Select(v => byText ? (object)DisplayText(col, v, -1) : v)
                .Distinct().OrderBy(v => v, ValueComparer.Instance).ToList();
            var mode = col.OptionsFilter.FilterPopupMode;
            if (!byText && mode == FilterPopupMode.DateSmart
                && values.Count > 0 && values.All(v => v == null || v is DBNull || v is DateTime))
            {
                ShowDateFilter(col, values.OfType<DateTime>().ToList());
                return;
            }
            var current = ActiveFilter.CriteriaOf(col);
            using (var form = new Form { Text = "Filter: " + col.Caption, Size = new Size(300, 400), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false })
            {
                var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (var v in values)
                {
                    var text = v == null || v is DBNull ? "(Blanks)" : byText ? (string)v : DisplayText(col, v, -1);
                    bool check = !ReferenceEquals(current, null) && FilterMatchValue(current, col, v);
                    list.Items.Add(new FilterValue { Value = v, Text = text }, check);
                }
                var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                panel.Controls.Add(cancel); panel.Controls.Add(ok);
                form.Controls.Add(list); form.Controls.Add(panel);
                form.AcceptButton = ok; form.CancelButton = cancel;
                if (form.ShowDialog(GridControl?.FindForm()) != DialogResult.OK) return;
                var chosen = list.CheckedItems.Cast<FilterValue>().Select(f => f.Value).ToList();
                if (chosen.Count == 0 || chosen.Count == values.Count) { ActiveFilter.SetColumnCriteria(col, null); return; }
                var prop = "[" + col.FieldName + "]";
                var parts = chosen.Where(v => v != null && !(v is DBNull)).Select(CriteriaText.Literal).ToList();
                string text2 = parts.Count == 1 ? prop + " = " + parts[0] : parts.Count > 1 ? prop + " In (" + string.Join(", ", parts) + ")" : null;
                if (chosen.Any(v => v == null || v is DBNull)) text2 = text2 == null ? "IsNull(" + prop + ")" : "(" + text2 + " Or IsNull(" + prop + "))";
                ActiveFilter.SetColumnCriteria(col, CriteriaOperator.Parse(text2));
            }
        }

        /// <summary>Date popup mode: a From / To day range that becomes the column's criteria.</summary>
        private void ShowDateFilter(GridColumn col, List<DateTime> dates)
        {
            using (var form = new Form { Text = "Filter: " + col.Caption, ClientSize = new Size(260, 100), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                var from = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(60, 8), Width = 190 };
                var to = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(60, 36), Width = 190 };
                if (dates.Count > 0) { from.Value = dates.Min().Date; to.Value = dates.Max().Date; }
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, 68) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 68) };
                form.Controls.AddRange(new Control[] { new Label { Text = "From", Location = new Point(8, 11), AutoSize = true }, from,
                    new Label { Text = "To", Location = new Point(8, 39), AutoSize = true }, to, ok, cancel });
                form.AcceptButton = ok; form.CancelButton = cancel;
                if (form.ShowDialog(GridControl?.FindForm()) != DialogResult.OK) return;
                var prop = "[" + col.FieldName + "]";
                ActiveFilter.SetColumnCriteria(col, CriteriaOperator.Parse(prop + " >= " + CriteriaText.Literal(from.Value.Date)
                    + " And " + prop + " < " + CriteriaText.Literal(to.Value.Date.AddDays(1))));
            }
        }

        private bool FilterMatchValue(CriteriaOperator criteria, GridColumn col, object value)
        {
            try { return criteria.Evaluate(n => FindColumn(n) == col ? value : null) is bool b && b; }
            catch (Exception) { return false; }
        }

        private sealed class FilterValue
        {
            public object Value;
            public string Text;
            public override string ToString() => Text;
        }

        #endregion

        #region export and printing

        /// <summary>The shown rows as text: header line, data and group rows, footer line.</summary>
        internal List<string[]> ExportLines(bool includeGroups, out List<GridColumn> cols)
        {
            EnsureData();
            // Data exports carry the grouped columns as leading columns; printed layouts show group rows and footers instead.
            cols = includeGroups ? ShownColumns : GroupList.Concat(ShownColumns).Distinct().ToList();
            var c2 = cols;
            var lines = new List<string[]> { cols.Select(c => c.Caption).ToArray() };
            foreach (var e in _display)
            {
                if (e.Kind == RowKind.Data) lines.Add(c2.Select(c => GetRowCellDisplayText(e.Handle, c)).ToArray());
                else if (includeGroups && e.Kind == RowKind.Group) { var l = new string[c2.Count]; if (l.Length > 0) l[0] = GroupRowText(e); lines.Add(l); }
                else if (includeGroups && e.Kind == RowKind.GroupFooter) lines.Add(c2.Select(c => GroupSummaryText(e, c)).ToArray());
            }
            if (!includeGroups && _display.Any(d => d.Kind != RowKind.Data))
            {
                lines.RemoveRange(1, lines.Count - 1);
                lines.AddRange(_rows.Select((r, i) => c2.Select(c => GetRowCellDisplayText(i, c)).ToArray()));
            }
            if (includeGroups && cols.Any(c => c.Summary.Cast<GridColumnSummaryItem>().Any(x => x.SummaryType != SummaryItemType.None)))
                lines.Add(cols.Select(GetFooterText).ToArray());
            return lines;
        }

        internal List<object[]> ExportValues(out List<GridColumn> cols)
        {
            EnsureData();
            cols = GroupList.Concat(ShownColumns).Distinct().ToList();
            var c2 = cols;
            return _rows.Select(r => c2.Select(c => GetValue(r, c)).ToArray()).ToList();
        }

        /// <summary>CSV of the rows as shown, quoting values that hold a comma, a quote or a line break.</summary>
        public void ExportToCsv(string path)
        {
            using (var w = new StreamWriter(path, false, new UTF8Encoding(true)))
                foreach (var l in ExportLines(false, out _)) w.WriteLine(string.Join(",", l.Select(v => Quote(v ?? string.Empty, ","))));
        }

        private static string Quote(string v, string sep) =>
            v.Contains(sep) || v.Contains("\"") || v.Contains("\n") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v;

        /// <summary>The data rows (grouped columns first) as typed cells, through ClosedXML.</summary>
        public void ExportToXlsx(string path)
        {
            var values = ExportValues(out var cols);
            DevExpress.XtraPrinting.SimpleExport.WriteXlsx(path, cols.Select(c => c.Caption).ToArray(), values, null);
        }

        #endregion
    }
}
