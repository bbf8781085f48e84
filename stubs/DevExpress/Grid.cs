// Stand-in for DevExpress.XtraGrid (GridControl, GridView, GridColumn, summaries, sorting, grouping, filtering):
// a GridControl shows its main GridView in a virtual-mode DataGridView bound to a DataTable/DataView,
// with group rows and group footers, a footer line of column summaries, header-click sorting and
// filtering through the criteria language (DevExpress.Data.Filtering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Columns report each change to their GridView through OnLayoutChanged or OnDataChanged. The
    /// view keeps a GroupList and a SortList, and the column setters keep the two lists disjoint,
    /// so SortIndex counts grouped columns first. GridSummaryItem computes summaries over a
    /// column's non-null values.
    /// </summary>
    public enum ColumnFilterMode { Value, DisplayText }

    public class GridColumnSummaryItem : DevExpress.XtraGrid.GridSummaryItem
    {
        public GridColumnSummaryItem(SummaryItemType type, string fieldName, string displayFormat)
        {
            SummaryType = type; FieldName = fieldName; DisplayFormat = displayFormat;
        }
    }

    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    /// <summary>A summary: kind, field and display format; Compute() evaluates it over rows.</summary>
    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;
        public string FieldName { get; set; } = string.Empty;
        public string DisplayFormat { get; set; } = string.Empty;

        internal object Compute(IEnumerable<object> values)
        {
            var list = values.Where(v => v != null && !(v is DBNull)).ToList();
            switch (SummaryType)
            {
                case SummaryItemType.Count: return list.Count;
                case SummaryItemType.Sum: return list.Count == 0 ? 0m : list.Sum(v => ToDecimal(v));
                case SummaryItemType.Average: return list.Count == 0 ? (object)null : list.Average(v => ToDecimal(v));
                case SummaryItemType.Min: return list.Count == 0 ? null : list.OrderBy(v => v, ValueComparer.Instance).First();
                case SummaryItemType.Max: return list.Count == 0 ? null : list.OrderBy(v => v, ValueComparer.Instance).Last();
                default: return null;
            }
        }

        internal string FormatValue(object value)
        {
            if (SummaryType == SummaryItemType.None) return string.Empty;
            var fmt = string.IsNullOrEmpty(DisplayFormat) ? DefaultFormat : DisplayFormat;
            return FormatInfo.Format(value, fmt.Contains("{0") ? fmt : "{0:" + fmt + "}");
        }

        private string DefaultFormat
        {
            get
            {
                switch (SummaryType)
                {
                    case SummaryItemType.Sum: return "SUM={0}";
                    case SummaryItemType.Count: return "{0}";
                    case SummaryItemType.Average: return "AVG={0:0.##}";
                    case SummaryItemType.Min: return "MIN={0}";
                    case SummaryItemType.Max: return "MAX={0}";
                    default: return "{0}";
                }
            }
        }

        private static decimal ToDecimal(object v)
        {
            try { return Convert.ToDecimal(v, CultureInfo.InvariantCulture); } catch { return 0m; }
        }
    }

    /// <summary>Orders mixed values: nulls first, numbers numerically, others by their natural comparison.</summary>
    internal class ValueComparer : IComparer<object>
    {
        public static readonly ValueComparer Instance = new ValueComparer();
        public int Compare(object x, object y)
        {
            bool xn = x == null || x is DBNull, yn = y == null || y is DBNull;
            if (xn || yn) return xn && yn ? 0 : xn ? -1 : 1;
            if (IsNumber(x) && IsNumber(y)) return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
            if (x.GetType() == y.GetType() && x is IComparable c) return c.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
        internal static bool IsNumber(object o) => o is int || o is long || o is short || o is decimal || o is double || o is float || o is byte || o is uint || o is ulong || o is ushort || o is sbyte;
    }

    public class ViewRepositoryCollection : IEnumerable
    {
        private readonly List<BaseView> _views = new List<BaseView>();
        private readonly GridControl _grid;
        internal ViewRepositoryCollection(GridControl grid) { _grid = grid; }
        public int Count => _views.Count;
        public BaseView this[int index] => _views[index];
        public void Add(BaseView view) { if (_views.Contains(view)) return; _views.Add(view); view.GridControl = _grid; if (_grid.MainView == null) _grid.MainView = view; }
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
        public IEnumerator GetEnumerator() => _views.GetEnumerator();
    }


    /// <summary>The grid control: shows its MainView (a GridView) over the DataSource.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object _dataSource;
        private BaseView _mainView;
        internal readonly DataGridView Table;
        internal readonly DataGridView Footer;
        internal readonly Panel GroupPanel;
        internal readonly Label GroupPanelLabel;
        internal readonly TextBox FindBox;
        /// <summary>The filter panel under the rows: the filter text and a link that clears it.</summary>
        internal readonly Label FilterPanel = new Label { Dock = DockStyle.Bottom, Height = 20, Visible = false, TextAlign = ContentAlignment.MiddleLeft };
        internal readonly Panel AutoFilterRow = new Panel { Dock = DockStyle.Top, Height = 22, Visible = false };

        public GridControl()
        {
            ViewCollection = new ViewRepositoryCollection(this);
            Table = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false, RowHeadersWidth = 24, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoGenerateColumns = false, BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None,
                AllowUserToOrderColumns = true
            };
            Footer = new DataGridView
            {
                Dock = DockStyle.Bottom, Height = 24, ReadOnly = true, AllowUserToAddRows = false, ColumnHeadersVisible = false,
                RowHeadersWidth = 24, ScrollBars = ScrollBars.None, Visible = false, BackgroundColor = SystemColors.Control,
                BorderStyle = BorderStyle.None, Enabled = false, AutoGenerateColumns = false, CellBorderStyle = DataGridViewCellBorderStyle.None
            };
            GroupPanelLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.GrayText };
            GroupPanel = new Panel { Dock = DockStyle.Top, Height = 24, Visible = false };
            GroupPanel.Controls.Add(GroupPanelLabel);
            FindBox = new TextBox { Dock = DockStyle.Top, Visible = false };
            Controls.Add(Table);
            Controls.Add(Footer);
            var clear = new LinkLabel { Text = "Clear filter", Dock = DockStyle.Right, Width = 90, TextAlign = ContentAlignment.MiddleRight };
            clear.LinkClicked += (s, e) => (_mainView as GridView)?.ClearColumnsFilter();
            FilterPanel.Controls.Add(clear);
            Controls.Add(FilterPanel);
            Controls.Add(AutoFilterRow);
            Controls.Add(FindBox);
            Controls.Add(GroupPanel);
            Size = new Size(400, 200);
            Table.MouseDown += (s, e) => _headerMenu = e.Button == MouseButtons.Right && Table.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.ColumnHeader;
        }

        private bool _headerMenu;
        /// <summary>A column header opens the column menu only: the control's own menu opens over rows.</summary>
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            if (ContextMenuStrip != null) ContextMenuStrip.Opening += (s, a) => { if (_headerMenu) a.Cancel = true; };
        }

        public ViewRepositoryCollection ViewCollection { get; }
        public ViewRepositoryCollection Views => ViewCollection;
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        /// <summary>
        /// Always true in this stub, whereas in DevExpress it is true only when the printing
        /// library is available.
        /// </summary>
        public bool IsPrintingAvailable => true;
        public GridLevelTree LevelTree { get; } = new GridLevelTree();

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                if (value != null) { ViewCollection.Add(value); value.GridControl = this; (value as GridView)?.Attach(); }
            }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _mainView?.OnDataSourceChanged();
            }
        }

        internal DataView DataView
        {
            get
            {
                switch (_dataSource)
                {
                    case DataTable t: return t.DefaultView;
                    case DataView v: return v;
                    default: return null;
                }
            }
        }

        public void BeginInit() { }
        public void EndInit() { (_mainView as GridView)?.Attach(); }
        public override void Refresh() { (_mainView as GridView)?.RefreshData(); base.Refresh(); }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Filter popup modes. The enum itself is DevExpress.XtraEditors.XtraForm.FilterPopupMode (so that program forms,
    /// which import both the grid and the tree-list namespaces, see one type); this class names its values.
    /// </summary>
    public static class FilterPopupMode
    {
        public const DevExpress.XtraEditors.XtraForm.FilterPopupMode CheckedList = DevExpress.XtraEditors.XtraForm.FilterPopupMode.CheckedList;
        public const DevExpress.XtraEditors.XtraForm.FilterPopupMode DateSmart = DevExpress.XtraEditors.XtraForm.FilterPopupMode.DateSmart;
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
        public DevExpress.XtraEditors.XtraForm.FilterPopupMode FilterPopupMode { get; set; }
    }

    /// <summary>The part of the view's filter that concerns one column ("" when none).</summary>
    public class ColumnFilterInfo
    {
        internal ColumnFilterInfo(CriteriaOperator criteria) { FilterCriteria = criteria; }
        public CriteriaOperator FilterCriteria { get; }
        public string FilterString => ReferenceEquals(FilterCriteria, null) ? string.Empty : FilterCriteria.ToString();
        public static ColumnFilterInfo Empty => new ColumnFilterInfo(null);
    }

    public class GridColumnSummaryItemCollection : IEnumerable
    {
        private readonly List<GridColumnSummaryItem> _items = new List<GridColumnSummaryItem>();
        private readonly GridColumn _column;
        internal GridColumnSummaryItemCollection(GridColumn column) { _column = column; }
        public int Count => _items.Count;
        public GridColumnSummaryItem this[int index] => _items[index];
        public GridColumnSummaryItem Add(SummaryItemType type) => Add(type, _column.FieldName, string.Empty);
        public GridColumnSummaryItem Add(SummaryItemType type, string fieldName, string displayFormat)
        {
            var item = new GridColumnSummaryItem(type, fieldName, displayFormat);
            Add(item);
            return item;
        }
        public void Add(GridColumnSummaryItem item) { _items.Add(item); _column.View?.OnLayoutChanged(); }
        public void Clear() { _items.Clear(); _column.View?.OnLayoutChanged(); }
        internal GridColumnSummaryItem First => _items.Count > 0 ? _items[0] : null;
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>A grid column: a field of the data source or an unbound (expression) column.</summary>
    public class GridColumn : Component
    {
        private string _fieldName = string.Empty;
        private string _caption;
        internal bool _visible;
        internal double _order;
        internal ColumnSortOrder _sortOrder;
        private int _width = 75;

        public GridColumn()
        {
            Summary = new GridColumnSummaryItemCollection(this);
        }

        public GridView View { get; internal set; }
        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        public string FieldName { get { return _fieldName; } set { _fieldName = value ?? string.Empty; View?.OnLayoutChanged(); } }
        public string Caption { get { return string.IsNullOrEmpty(_caption) ? _fieldName : _caption; } set { _caption = value; View?.OnLayoutChanged(); } }
        public int Width { get { return _width; } set { _width = value; View?.OnLayoutChanged(); } }
        public int MinWidth { get; set; } = 20;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public ColumnFilterMode FilterMode { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public string UnboundExpression { get; set; } = string.Empty;
        public UnboundColumnType UnboundType { get; set; } = UnboundColumnType.Bound;
        public GridColumnSummaryItemCollection Summary { get; }
        internal bool IsUnbound => UnboundType != UnboundColumnType.Bound || !string.IsNullOrEmpty(UnboundExpression);

        /// <summary>The first summary of the column (created on demand, type None).</summary>
        public GridColumnSummaryItem SummaryItem
        {
            get
            {
                if (Summary.Count == 0) Summary.Add(new GridColumnSummaryItem(SummaryItemType.None, FieldName, string.Empty));
                return Summary[0];
            }
        }

        public int AbsoluteIndex => View == null ? -1 : View.Columns.IndexOf(this);

        public Type ColumnType
        {
            get
            {
                var dc = View?.DataColumnOf(this);
                if (dc != null) return dc.DataType;
                switch (UnboundType)
                {
                    case UnboundColumnType.Decimal: return typeof(decimal);
                    case UnboundColumnType.Integer: return typeof(int);
                    case UnboundColumnType.DateTime: return typeof(DateTime);
                    case UnboundColumnType.Boolean: return typeof(bool);
                    case UnboundColumnType.String: return typeof(string);
                    default: return typeof(object);
                }
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;
                _visible = value;
                if (value && View != null) _order = View.Columns.Cast<GridColumn>().Where(c => c != this).Select(c => c._order).DefaultIfEmpty(0).Max() + 1;
                View?.OnLayoutChanged();
            }
        }

        /// <summary>Position among the visible, ungrouped columns (-1 when hidden or grouped).</summary>
        public int VisibleIndex
        {
            get { return View == null ? (_visible ? 0 : -1) : View.ShownColumns.IndexOf(this); }
            set
            {
                if (value < 0) { Visible = false; return; }
                _visible = true;
                if (View == null) return;
                var list = View.ShownColumns.Where(c => c != this).ToList();
                list.Insert(Math.Min(value, list.Count), this);
                for (int i = 0; i < list.Count; i++) list[i]._order = i;
                View.OnLayoutChanged();
            }
        }

        public ColumnSortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                _sortOrder = value;
                if (View == null) return;
                if (value == ColumnSortOrder.None) { View.SortList.Remove(this); View.GroupList.Remove(this); }
                else if (!View.SortList.Contains(this) && !View.GroupList.Contains(this)) View.SortList.Add(this);
                View.OnDataChanged();
            }
        }

        /// <summary>Position among the sorted columns (grouped columns first); -1 when not sorted.</summary>
        public int SortIndex
        {
            get { return View == null ? -1 : View.SortedColumns.IndexOf(this); }
            set
            {
                if (View == null) return;
                View.SortList.Remove(this);
                if (value < 0) { if (!View.GroupList.Contains(this)) _sortOrder = ColumnSortOrder.None; }
                else
                {
                    if (_sortOrder == ColumnSortOrder.None) _sortOrder = ColumnSortOrder.Ascending;
                    if (!View.GroupList.Contains(this)) View.SortList.Insert(Math.Max(0, Math.Min(value - View.GroupList.Count, View.SortList.Count)), this);
                }
                View.OnDataChanged();
            }
        }

        /// <summary>Grouping level (-1 when not grouped); assigning GroupCount appends a level. Raises EndGrouping, from code too.</summary>
        public int GroupIndex
        {
            get { return View == null ? -1 : View.GroupList.IndexOf(this); }
            set
            {
                if (View == null) return;
                View.GroupList.Remove(this);
                if (value >= 0)
                {
                    View.SortList.Remove(this);
                    View.GroupList.Insert(Math.Min(value, View.GroupList.Count), this);
                    if (_sortOrder == ColumnSortOrder.None) _sortOrder = ColumnSortOrder.Ascending;
                }
                else if (_sortOrder != ColumnSortOrder.None && !View.SortList.Contains(this)) View.SortList.Add(this);
                View.OnDataChanged();
                View.RaiseEndGrouping();
            }
        }

        public ColumnFilterInfo FilterInfo => View == null ? ColumnFilterInfo.Empty : new ColumnFilterInfo(View.ActiveFilter.CriteriaOf(this));

        public override string ToString() => Caption;
    }

    public class GridColumnCollection : IEnumerable
    {
        private readonly List<GridColumn> _columns = new List<GridColumn>();
        private readonly GridView _view;
        internal GridColumnCollection(GridView view) { _view = view; }
        public int Count => _columns.Count;
        public GridColumn this[int index] => index >= 0 && index < _columns.Count ? _columns[index] : null;
        /// <summary>Looks a column up by FieldName, then Name (null when missing).</summary>
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName) ?? _columns.FirstOrDefault(c => c.Name == fieldName);
        public GridColumn ColumnByFieldName(string fieldName) =>
            _columns.FirstOrDefault(c => c.FieldName == fieldName) ?? _columns.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(GridColumn column) => _columns.IndexOf(column);
        public GridColumn AddField(string fieldName)
        {
            var c = new GridColumn { FieldName = fieldName };
            Add(c);
            return c;
        }
        public void Add(GridColumn column)
        {
            if (_columns.Contains(column)) return;
            var visible = column._visible;
            column.View = _view;
            _columns.Add(column);
            if (visible) column._order = _columns.Where(c => c != column).Select(c => c._order).DefaultIfEmpty(0).Max() + 1;
            _view.OnLayoutChanged();
        }
        public void Remove(GridColumn column)
        {
            if (!_columns.Remove(column)) return;
            _view.SortList.Remove(column); _view.GroupList.Remove(column);
            _view.OnDataChanged();
        }
        public void Clear()
        {
            _columns.Clear();
            _view.SortList.Clear(); _view.GroupList.Clear();
            _view.OnDataChanged();
        }
        public IEnumerator GetEnumerator() => _columns.ToList().GetEnumerator();
        internal List<GridColumn> List => _columns;
    }

    public class GridColumnReadOnlyCollection : IEnumerable
    {
        private readonly List<GridColumn> _list;
        internal GridColumnReadOnlyCollection(IEnumerable<GridColumn> columns) { _list = columns.ToList(); }
        public int Count => _list.Count;
        public GridColumn this[int index] => _list[index];
        public int IndexOf(GridColumn column) => _list.IndexOf(column);
        public IEnumerator GetEnumerator() => _list.GetEnumerator();
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// Empty in this stub. The DevExpress GridHitInfo reports what a hit test found, such as the
    /// row handle, the column and whether the point lies in a row, and none of that exists here.
    /// </summary>
    public class GridHitInfo { }
}
