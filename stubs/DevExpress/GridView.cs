// Stand-in for DevExpress.XtraGrid.Views (BaseView, GridView and their options): the row model
// (filter by criteria, sort, group, summaries) and its presentation in the GridControl's DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FilterControlEventHandler(object sender, FilterControlEventArgs e);

    public class FilterControlEventArgs : EventArgs
    {
        public FilterControlEventArgs(FilterControl filterControl, FilterBuilder filterBuilder) { FilterControl = filterControl; FilterBuilder = filterBuilder; }
        public FilterControl FilterControl { get; }
        public FilterBuilder FilterBuilder { get; }
        public bool ShowFilterEditor { get; set; } = true;
    }


    /// <summary>The view's filter: per-column criteria plus criteria not tied to one column.</summary>
    public class ViewFilter : IEnumerable
    {
        private readonly GridView _view;
        private readonly List<KeyValuePair<string, CriteriaOperator>> _columns = new List<KeyValuePair<string, CriteriaOperator>>();
        internal ViewFilter(GridView view) { _view = view; }

        /// <summary>Number of column filters.</summary>
        public int Count => _columns.Count;
        public CriteriaOperator NonColumnFilterCriteria { get; private set; }
        public CriteriaOperator Criteria => CriteriaOperator.And(_columns.Select(p => p.Value).Concat(new[] { NonColumnFilterCriteria }));
        public IEnumerator GetEnumerator() => _columns.Select(p => p.Key).GetEnumerator();

        public void Clear()
        {
            _columns.Clear();
            NonColumnFilterCriteria = null;
            _view.OnFilterChanged();
        }

        internal void Set(CriteriaOperator criteria, bool notify)
        {
            _columns.Clear();
            NonColumnFilterCriteria = null;
            var other = new List<CriteriaOperator>();
            if (!ReferenceEquals(criteria, null))
                foreach (var part in criteria.AndOperands())
                {
                    var props = part.Properties().Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                    var column = props.Count == 1 ? _view.FindColumn(props[0]) : null;
                    if (column == null) { other.Add(part); continue; }
                    int i = _columns.FindIndex(p => p.Key == column.FieldName);
                    if (i < 0) _columns.Add(new KeyValuePair<string, CriteriaOperator>(column.FieldName, part));
                    else _columns[i] = new KeyValuePair<string, CriteriaOperator>(column.FieldName, CriteriaOperator.And(new[] { _columns[i].Value, part }));
                }
            NonColumnFilterCriteria = CriteriaOperator.And(other);
            if (notify) _view.OnFilterChanged();
        }

        internal CriteriaOperator CriteriaOf(GridColumn column)
        {
            foreach (var p in _columns) if (p.Key == column.FieldName) return p.Value;
            return null;
        }

        internal void SetColumnCriteria(GridColumn column, CriteriaOperator criteria)
        {
            int i = _columns.FindIndex(p => p.Key == column.FieldName);
            if (ReferenceEquals(criteria, null)) { if (i >= 0) _columns.RemoveAt(i); }
            else if (i < 0) _columns.Add(new KeyValuePair<string, CriteriaOperator>(column.FieldName, criteria));
            else _columns[i] = new KeyValuePair<string, CriteriaOperator>(column.FieldName, criteria);
            _view.OnFilterChanged();
        }
    }

    public class GridColumnSortInfoCollection
    {
        private readonly GridView _view;
        internal GridColumnSortInfoCollection(GridView view) { _view = view; }
        public int GroupCount => _view.GroupList.Count;
    }

    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _grid;
        public string Name { get; set; }
        public GridControl GridControl { get { return _grid; } set { _grid = value; OnGridControlSet(); } }
        public virtual void PopulateColumns() { }
        public virtual void RefreshData() { }
        internal virtual void OnDataSourceChanged() { }
        protected virtual void OnGridControlSet() { }
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, so changes made between them are not held
        /// back; in DevExpress, EndInit is where the view finishes deferred initialization.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public virtual void BeginUpdate() { }
        public virtual void EndUpdate() { }
    }

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool AutoPopulateColumns { get; set; } = true;
    }

    public class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }


    public class ColumnViewOptionsFind
    {
        internal Action<bool> Changed;
        private bool _alwaysVisible;
        public bool AlwaysVisible { get { return _alwaysVisible; } set { if (_alwaysVisible == value) return; _alwaysVisible = value; Changed?.Invoke(value); } }
    }

    public class ColumnViewOptionsFilter
    {
        public DevExpress.XtraEditors.FilterEditorViewMode DefaultFilterEditorView { get; set; }
    }

}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;

    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

    public class GridOptionsView
    {
        internal Action Changed;
        private bool _showGroupPanel = true, _showFooter, _showAutoFilterRow;
        private GroupFooterShowMode _groupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
        public bool ShowGroupPanel { get { return _showGroupPanel; } set { _showGroupPanel = value; Changed?.Invoke(); } }
        public bool ShowFooter { get { return _showFooter; } set { _showFooter = value; Changed?.Invoke(); } }
        public bool ShowAutoFilterRow { get { return _showAutoFilterRow; } set { _showAutoFilterRow = value; Changed?.Invoke(); } }
        public GroupFooterShowMode GroupFooterShowMode { get { return _groupFooterShowMode; } set { _groupFooterShowMode = value; Changed?.Invoke(); } }
    }

    public class GridOptionsBehavior : ColumnViewOptionsBehavior { }

    public class GridOptionsSelection : ColumnViewOptionsSelection { }


    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    }

    public class GridGroupSummaryItemCollection : IEnumerable
    {
        private readonly List<GridGroupSummaryItem> _items = new List<GridGroupSummaryItem>();
        private readonly GridView _view;
        internal GridGroupSummaryItemCollection(GridView view) { _view = view; }
        public int Count => _items.Count;
        public GridGroupSummaryItem Add(SummaryItemType type, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
        {
            var item = new GridGroupSummaryItem { SummaryType = type, FieldName = fieldName, ShowInGroupColumnFooter = showInGroupColumnFooter, DisplayFormat = displayFormat ?? string.Empty };
            _items.Add(item);
            _view.OnLayoutChanged();
            return item;
        }
        public void Clear() { _items.Clear(); _view.OnLayoutChanged(); }
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>The grid view: columns over the rows of the grid's data source.</summary>
    public partial class GridView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;

        internal readonly List<GridColumn> SortList = new List<GridColumn>();
        internal readonly List<GridColumn> GroupList = new List<GridColumn>();
        private List<DataRow> _rows = new List<DataRow>();
        private List<RowEntry> _display = new List<RowEntry>();
        private readonly HashSet<string> _collapsed = new HashSet<string>();
        private readonly Dictionary<DataRow, object[]> _unboundCache = new Dictionary<DataRow, object[]>();
        private bool _dataDirty = true, _refreshPending, _attached;
        private int _updateCount, _focusedRowHandle = InvalidRowHandle;
        private bool _collapseAll;
        private string _findText = string.Empty;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            ActiveFilter = new ViewFilter(this);
            SortInfo = new GridColumnSortInfoCollection(this);
            GroupSummary = new GridGroupSummaryItemCollection(this);
            OptionsView.Changed = OnLayoutChanged;
            OptionsFind.Changed = shown => { if (!shown && _findText.Length > 0) ApplyFindFilter(string.Empty); OnLayoutChanged(); };
            Appearance.Row.Changed += (s, e) => OnLayoutChanged();
            Appearance.HeaderPanel.Changed += (s, e) => OnLayoutChanged();
        }

        public GridColumnCollection Columns { get; }
        public ViewFilter ActiveFilter { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public GridGroupSummaryItemCollection GroupSummary { get; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public event FilterControlEventHandler FilterEditorCreated;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler EndGrouping;
        public event EventHandler SelectionChanged;

        #region columns, sorting, grouping

        internal List<GridColumn> ShownColumns =>
            Columns.List.Where(c => c._visible && !GroupList.Contains(c)).OrderBy(c => c._order).ToList();

        /// <summary>The shown columns in display order.</summary>
        public GridColumnReadOnlyCollection VisibleColumns => new GridColumnReadOnlyCollection(ShownColumns);
        public GridColumnReadOnlyCollection SortedColumns => new GridColumnReadOnlyCollection(GroupList.Concat(SortList.Where(c => !GroupList.Contains(c))));
        public GridColumnReadOnlyCollection GroupedColumns => new GridColumnReadOnlyCollection(GroupList);
        public int GroupCount => GroupList.Count;

        public GridColumn FocusedColumn { get; set; }

        internal GridColumn FindColumn(string name)
        {
            return Columns.ColumnByFieldName(name) ?? Columns.List.FirstOrDefault(c => string.Equals(c.Caption, name, StringComparison.OrdinalIgnoreCase));
        }

        internal DataColumn DataColumnOf(GridColumn column)
        {
            var table = GridControl?.DataView?.Table;
            return table != null && table.Columns.Contains(column.FieldName) ? table.Columns[column.FieldName] : null;
        }

        public override void PopulateColumns()
        {
            var table = GridControl?.DataView?.Table;
            BeginUpdate();
            try
            {
                Columns.Clear();
                if (table != null)
                    foreach (DataColumn dc in table.Columns)
                        Columns.Add(new GridColumn { FieldName = dc.ColumnName, Caption = dc.Caption, _visible = true });
            }
            finally { EndUpdate(); }
        }

        public void ClearGrouping()
        {
            GroupList.Clear();
            OnDataChanged();
            RaiseEndGrouping();
        }

        internal void RaiseEndGrouping() { EndGrouping?.Invoke(this, EventArgs.Empty); }

        public void ClearColumnsFilter() { ActiveFilter.Clear(); }
        public void ClearSelection() { GridControl?.Table.ClearSelection(); }
        public void SelectAll() { GridControl?.Table.SelectAll(); }

        public void CollapseAllGroups() { EnsureData(); _collapsed.Clear(); _collapseAll = true; OnDataChanged(); }
        public void ExpandAllGroups() { _collapsed.Clear(); _collapseAll = false; OnDataChanged(); }

        public void BestFitColumns()
        {
            foreach (var c in ShownColumns) BestFitColumn(c);
            OnLayoutChanged();
        }

        internal void BestFitColumn(GridColumn column)
        {
            EnsureData();
            var font = Appearance.Row.Font;
            int w = TextRenderer.MeasureText(column.Caption ?? string.Empty, Appearance.HeaderPanel.Font).Width + 24;
            int n = Math.Min(_rows.Count, 500);
            for (int i = 0; i < n; i++)
                w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(i, column) ?? string.Empty, font).Width + 10);
            column.Width = Math.Max(column.MinWidth, Math.Min(w, 600));
        }

        #endregion

        #region filter

        /// <summary>The filter in criteria text ("" when none).</summary>
        public string ActiveFilterString
        {
            get { return CriteriaOperator.ToString(ActiveFilter.Criteria); }
            set { ActiveFilter.Set(CriteriaOperator.Parse(value), true); }
        }

        public void ApplyFindFilter(string text)
        {
            _findText = text ?? string.Empty;
            if (GridControl != null && GridControl.FindBox.Text != _findText) GridControl.FindBox.Text = _findText;
            OnDataChanged();
        }

        internal void OnFilterChanged()
        {
            OnDataChanged();
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Opens the filter editor dialog.</summary>
        public void ShowFilterEditor(GridColumn defaultColumn)
        {
            using (var builder = new FilterBuilder())
            {
                builder.FilterControl.SetFields(Columns.List.Where(c => c.OptionsFilter.AllowFilter).Select(c => c.FieldName));
                builder.FilterControl.ShowFields(OptionsFilter.DefaultFilterEditorView != DevExpress.XtraEditors.FilterEditorViewMode.Text);
                builder.FilterString = ActiveFilterString;
                builder.Apply += (s, e) => ActiveFilterString = builder.FilterString;
                var args = new FilterControlEventArgs(builder.FilterControl, builder);
                FilterEditorCreated?.Invoke(this, args);
                if (!args.ShowFilterEditor) return;
                if (builder.ShowDialog(GridControl?.FindForm()) == DialogResult.OK) ActiveFilterString = builder.FilterString;
            }
        }

        #endregion

        #region data

        public override void BeginUpdate() { _updateCount++; }
        public override void EndUpdate() { if (_updateCount > 0) _updateCount--; if (_updateCount == 0) OnDataChanged(); }

        internal override void OnDataSourceChanged()
        {
            _unboundCache.Clear();
            _collapsed.Clear();
            _focusedRowHandle = InvalidRowHandle;
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && GridControl?.DataView != null) PopulateColumns();
            OnDataChanged();
        }

        public override void RefreshData() { _unboundCache.Clear(); OnDataChanged(); }

        internal void OnDataChanged()
        {
            _dataDirty = true;
            OnLayoutChanged();
        }

        internal void OnLayoutChanged()
        {
            if (_updateCount > 0 || GridControl == null) return;
            var grid = GridControl;
            if (!grid.IsHandleCreated) return;
            if (_refreshPending) return;
            _refreshPending = true;
            grid.BeginInvoke(new Action(() => { _refreshPending = false; Render(); }));
        }

        /// <summary>Rows after filtering (data rows only).</summary>
        public int DataRowCount { get { EnsureData(); return _rows.Count; } }

        public int FocusedRowHandle
        {
            get { EnsureData(); return _focusedRowHandle == InvalidRowHandle && _rows.Count > 0 ? 0 : _focusedRowHandle; }
            set
            {
                EnsureData();
                _focusedRowHandle = value;
                SyncFocusToTable();
            }
        }

        public DataRow GetDataRow(int rowHandle)
        {
            EnsureData();
            return rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : null;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) { var r = GetDataRow(rowHandle); return r == null || column == null ? null : GetValue(r, column); }
        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns[fieldName]);
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var r = GetDataRow(rowHandle);
            return r == null || column == null ? string.Empty : DisplayText(column, GetValue(r, column), rowHandle);
        }
        public string GetFocusedDisplayText() => FocusedColumn == null ? string.Empty : GetRowCellDisplayText(FocusedRowHandle, FocusedColumn);
        /// <summary>
        /// BeginSelection and EndSelection do nothing in this stub, so nothing is batched between
        /// them; in DevExpress they group selection changes so SelectionChanged fires once, at
        /// EndSelection.
        /// </summary>
        public void BeginSelection() { }
        public void EndSelection() { }

        public int SelectedRowsCount => GetSelectedRows().Length;

        public int[] GetSelectedRows()
        {
            EnsureData();
            var table = GridControl?.Table;
            if (table == null || !GridControl.IsHandleCreated || table.SelectedRows.Count == 0)
                return !OptionsSelection.MultiSelect && FocusedRowHandle >= 0 && FocusedRowHandle < _rows.Count ? new[] { FocusedRowHandle } : new int[0];
            return table.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Where(i => i < _display.Count)
                .Select(i => _display[i]).Where(e => e.Kind == RowKind.Data).Select(e => e.Handle).OrderBy(h => h).ToArray();
        }

        public void SelectRow(int rowHandle) { SetRowSelected(rowHandle, true); }
        public void UnselectRow(int rowHandle) { SetRowSelected(rowHandle, false); }
        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        private void SetRowSelected(int rowHandle, bool selected)
        {
            EnsureData();
            var t = GridControl?.Table;
            int i = _display.FindIndex(d => d.Handle == rowHandle);
            if (t == null || i < 0 || i >= t.RowCount) return;
            t.Rows[i].Selected = selected;
        }

        /// <summary>Copies the selected rows (tab-separated display text, with column captions) to the clipboard.</summary>
        public void CopyToClipboard()
        {
            var cols = ShownColumns;
            var sb = new StringBuilder(string.Join("\t", cols.Select(c => c.Caption))).AppendLine();
            foreach (var h in GetSelectedRows()) sb.AppendLine(string.Join("\t", cols.Select(c => GetRowCellDisplayText(h, c))));
            Clipboard.SetText(sb.ToString());
        }

        internal object GetValue(DataRow row, GridColumn column)
        {
            if (column.IsUnbound && !string.IsNullOrEmpty(column.UnboundExpression))
            {
                if (!_unboundCache.TryGetValue(row, out var values) || values.Length != Columns.Count)
                    _unboundCache[row] = values = new object[Columns.Count];
                int i = column.AbsoluteIndex;
                if (i < 0) return null;
                if (values[i] == null)
                {
                    object v;
                    try { v = CriteriaOperator.Parse(column.UnboundExpression)?.Evaluate(n => GetValueByName(row, n, column)); }
                    catch (Exception) { v = null; }
                    values[i] = ConvertUnbound(v, column.UnboundType) ?? DBNull.Value;
                }
                return values[i] is DBNull ? null : values[i];
            }
            if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted) return null;
            var table = row.Table;
            if (table.Columns.Contains(column.FieldName)) return row[column.FieldName];
            return null;
        }

        private object GetValueByName(DataRow row, string name, GridColumn caller)
        {
            var column = FindColumn(name);
            if (column != null && column != caller) return GetValue(row, column);
            if (row.Table.Columns.Contains(name)) return row[name];
            return null;
        }

        private static object ConvertUnbound(object v, UnboundColumnType type)
        {
            if (v == null || v is DBNull) return null;
            try
            {
                switch (type)
                {
                    case UnboundColumnType.Decimal: return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                    case UnboundColumnType.Integer: return Convert.ToInt32(v, CultureInfo.InvariantCulture);
                    case UnboundColumnType.DateTime: return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                    case UnboundColumnType.String: return Convert.ToString(v, CultureInfo.CurrentCulture);
                    case UnboundColumnType.Boolean: return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
                    default: return v;
                }
            }
            catch (Exception) { return null; }
        }

        internal string DisplayText(GridColumn column, object value, int rowHandle)
        {
            string text;
            if (value == null || value is DBNull) text = string.Empty;
            else if (column.DisplayFormat.FormatType != FormatType.None && !string.IsNullOrEmpty(column.DisplayFormat.FormatString))
                text = FormatInfo.Format(value, column.DisplayFormat.FormatString);
            else if (column.ColumnEdit != null && column.ColumnEdit.DisplayFormat.FormatType != FormatType.None)
                text = column.ColumnEdit.GetDisplayText(value);
            else if (value is DateTime d) text = d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString(CultureInfo.CurrentCulture);
            else text = Convert.ToString(value, CultureInfo.CurrentCulture);
            return text;
        }

        internal void EnsureData()
        {
            if (!_dataDirty) return;
            _dataDirty = false;
            var view = GridControl?.DataView;
            IEnumerable<DataRow> rows = view == null ? Enumerable.Empty<DataRow>() : view.Cast<DataRowView>().Select(r => r.Row).ToList();
            var criteria = ActiveFilter.Criteria;
            if (!ReferenceEquals(criteria, null))
                rows = rows.Where(r => FilterMatch(criteria, r)).ToList();
            if (!string.IsNullOrWhiteSpace(_findText))
            {
                var words = _findText.Trim();
                var cols = ShownColumns;
                rows = rows.Where(r => cols.Any(c => DisplayText(c, GetValue(r, c), -1).IndexOf(words, StringComparison.CurrentCultureIgnoreCase) >= 0)).ToList();
            }
            var order = SortedColumns.Cast<GridColumn>().Where(c => c._sortOrder != ColumnSortOrder.None || GroupList.Contains(c)).ToList();
            if (order.Count > 0)
            {
                var list = rows.ToList();
                var keys = list.ToDictionary(r => r, r => order.Select(c => SortKey(r, c)).ToArray());
                list.Sort((a, b) =>
                {
                    var ka = keys[a]; var kb = keys[b];
                    for (int i = 0; i < order.Count; i++)
                    {
                        int c = ValueComparer.Instance.Compare(ka[i], kb[i]);
                        if (c != 0) return order[i]._sortOrder == ColumnSortOrder.Descending ? -c : c;
                    }
                    return 0;
                });
                rows = list;
            }
            _rows = rows.ToList();
            BuildDisplay();
            if (_focusedRowHandle >= _rows.Count) _focusedRowHandle = _rows.Count > 0 ? _rows.Count - 1 : InvalidRowHandle;
        }

        /// <summary>
        /// Sort order here follows the column's FilterMode, so a column set to DisplayText filter
        /// mode is also sorted by its display text (DateTime values excepted); in DevExpress the
        /// column's SortMode, not FilterMode, decides whether sorting uses values or display text.
        /// </summary>
        private object SortKey(DataRow r, GridColumn c)
        {
            var v = GetValue(r, c);
            return c.FilterMode == ColumnFilterMode.DisplayText && !(v is DateTime) ? DisplayText(c, v, -1) : v;
        }

        private bool FilterMatch(CriteriaOperator criteria, DataRow row)
        {
            try
            {
                var v = criteria.Evaluate(n =>
                {
                    var c = FindColumn(n);
                    if (c != null)
                        return c.FilterMode == ColumnFilterMode.DisplayText ? DisplayText(c, GetValue(row, c), -1) : GetValue(row, c);
                    return row.Table.Columns.Contains(n) ? row[n] : null;
                });
                return v is bool b && b;
            }
            catch (Exception) { return false; }
        }

        #endregion
    }
}
