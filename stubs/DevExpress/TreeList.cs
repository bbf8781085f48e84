// Stand-in for DevExpress.XtraTreeList (+ .Nodes, .Columns, .Data): an unbound-mode tree list — nodes with values
// by column position, tri-state check boxes, tags, images, focus and sorting — shown in a DataGridView whose first
// visible column is indented by level with expand/collapse glyphs.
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
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data
{
    /// <summary>Names the values of DevExpress.Data.UnboundColumnType, which TreeListColumn.UnboundType uses.</summary>
    public static class UnboundColumnType
    {
        public const DevExpress.Data.UnboundColumnType Decimal = DevExpress.Data.UnboundColumnType.Decimal;
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: values by column position, check state, tag, images, children.</summary>
    public class TreeListNode
    {
        internal object[] Values;
        private CheckState _checkState;
        private bool _expanded, _visible = true;
        private int _imageIndex = -1, _stateImageIndex = -1;

        internal TreeListNode(TreeList tree, TreeListNode parent, object[] values)
        {
            TreeList = tree;
            ParentNode = parent;
            Values = values ?? new object[0];
            Nodes = new TreeListNodes(tree, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public int Id { get; internal set; }
        public bool HasChildren => Nodes.Count > 0;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        public CheckState CheckState
        {
            get { return _checkState; }
            set { if (_checkState == value) return; _checkState = value; TreeList?.Invalidated(this); }
        }

        public bool Checked
        {
            get { return _checkState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public bool Expanded { get { return _expanded; } set { if (_expanded == value) return; _expanded = value; TreeList?.StructureChanged(); } }
        public bool Visible { get { return _visible; } set { if (_visible == value) return; _visible = value; TreeList?.StructureChanged(); } }
        public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; TreeList?.Invalidated(this); } }
        public int StateImageIndex { get { return _stateImageIndex; } set { _stateImageIndex = value; TreeList?.Invalidated(this); } }

        public object this[object columnIdOrField]
        {
            get { return columnIdOrField is TreeListColumn c ? GetValue(c) : columnIdOrField is int i ? GetValue(i) : GetValue(TreeList.Columns[columnIdOrField.ToString()]); }
            set { if (columnIdOrField is TreeListColumn c) SetValue(c, value); else if (columnIdOrField is int i) SetValue(i, value); else SetValue(TreeList.Columns[columnIdOrField.ToString()], value); }
        }

        /// <summary>The stored value for the column at this absolute index (null when unset).</summary>
        public object GetValue(int columnIndex) => columnIndex >= 0 && columnIndex < Values.Length ? Values[columnIndex] : null;
        public object GetValue(TreeListColumn column) => column == null ? null : GetValue(column.AbsoluteIndex);

        public void SetValue(int columnIndex, object value)
        {
            if (columnIndex < 0) return;
            if (columnIndex >= Values.Length) Array.Resize(ref Values, columnIndex + 1);
            Values[columnIndex] = value;
            TreeList?.Invalidated(this);
        }
        public void SetValue(TreeListColumn column, object value) { if (column != null) SetValue(column.AbsoluteIndex, value); }

        public string GetDisplayText(int columnIndex)
        {
            var column = TreeList != null && columnIndex >= 0 && columnIndex < TreeList.Columns.Count ? TreeList.Columns[columnIndex] : null;
            var value = GetValue(columnIndex);
            return column == null ? (value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture)) : column.DisplayText(value);
        }
        public string GetDisplayText(TreeListColumn column) => column == null ? string.Empty : GetDisplayText(column.AbsoluteIndex);

        public bool HasAsParent(TreeListNode node) { for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true; return false; }
        public override string ToString() => GetDisplayText(0);
    }

    /// <summary>Child nodes. Enumeration works on a snapshot, so nodes may be removed while enumerating.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private readonly TreeList _tree;
        internal TreeListNodes(TreeList tree, TreeListNode owner) { _tree = tree; ParentNode = owner; }
        public TreeListNode ParentNode { get; }
        public TreeList TreeList => _tree;
        public int Count => _nodes.Count;
        public TreeListNode this[int index] => index >= 0 && index < _nodes.Count ? _nodes[index] : null;

        public TreeListNode Add(object nodeData)
        {
            var node = new TreeListNode(_tree, ParentNode, TreeList.ToValues(nodeData));
            Add(node);
            return node;
        }

        internal void Add(TreeListNode node)
        {
            node.ParentNode = ParentNode;
            node.Id = _tree.NextId();
            _nodes.Add(node);
            _tree.StructureChanged();
        }

        public void Remove(TreeListNode node)
        {
            if (!_nodes.Remove(node)) return;
            _tree.NodeRemoved(node);
        }

        public void Clear()
        {
            if (_nodes.Count == 0) return;
            var all = _nodes.ToList();
            _nodes.Clear();
            foreach (var n in all) _tree.NodeRemoved(n);
        }
        internal void Sort(Comparison<TreeListNode> comparison)
        {
            var sorted = _nodes.OrderBy(n => n, Comparer<TreeListNode>.Create(comparison)).ToList();
            _nodes.Clear(); _nodes.AddRange(sorted);
            foreach (var n in _nodes) n.Nodes.Sort(comparison);
        }
        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

}

namespace DevExpress.XtraTreeList.Columns
{
    public enum FixedStyle { None, Left, Right }

    public class OptionsColumn
    {
        public bool AllowSort { get; set; } = true;
    }

    public class TreeListOptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public DevExpress.XtraEditors.XtraForm.FilterPopupMode FilterPopupMode { get; set; }
    }

    /// <summary>A tree column; new columns start hidden.</summary>
    public class TreeListColumn : Component
    {
        private bool _visible;
        internal double _order;
        private string _caption, _fieldName = string.Empty;
        private int _width = 75;
        private SortOrder _sortOrder;
        public TreeListColumn() { }

        public TreeList TreeList { get; internal set; }
        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }
        public string FieldName { get { return _fieldName; } set { _fieldName = value ?? string.Empty; } }
        public string Caption { get { return _caption ?? _fieldName; } set { _caption = value; TreeList?.LayoutChanged(); } }
        public int Width { get { return _width; } set { _width = value; TreeList?.LayoutChanged(); } }
        public int MinWidth { get; set; } = 20;
        public FixedStyle Fixed { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public UnboundColumnType UnboundType { get; set; } = UnboundColumnType.Bound;
        public SummaryItemType RowFooterSummary { get; set; } = SummaryItemType.None;
        public SummaryItemType SummaryFooter { get; set; } = SummaryItemType.None;
        public int AbsoluteIndex => TreeList == null ? -1 : TreeList.Columns.IndexOf(this);

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;
                _visible = value;
                if (value && TreeList != null) _order = TreeList.Columns.Cast<TreeListColumn>().Where(c => c != this).Select(c => c._order).DefaultIfEmpty(0).Max() + 1;
                TreeList?.LayoutChanged();
            }
        }

        public int VisibleIndex
        {
            get { return TreeList == null ? (_visible ? 0 : -1) : TreeList.VisibleColumns.IndexOf(this); }
            set
            {
                if (value < 0) { Visible = false; return; }
                _visible = true;
                if (TreeList == null) { _order = value; return; }
                var list = TreeList.VisibleColumns.Where(c => c != this).ToList();
                list.Insert(Math.Min(value, list.Count), this);
                for (int i = 0; i < list.Count; i++) list[i]._order = i;
                TreeList.LayoutChanged();
            }
        }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; TreeList?.SortChanged(this); }
        }

        public int SortIndex
        {
            // Every sorted column reports 0, and setting any index of 0 or more only turns on
            // ascending order when the column is unsorted. Several sorted columns therefore get no
            // distinct positions, as they do in DevExpress.
            get { return _sortOrder == SortOrder.None ? -1 : 0; }
            set { if (value < 0) SortOrder = SortOrder.None; else if (_sortOrder == SortOrder.None) SortOrder = SortOrder.Ascending; }
        }

        internal string DisplayText(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (Format.FormatType != FormatType.None && !string.IsNullOrEmpty(Format.FormatString))
            {
                var v = value;
                if (Format.FormatType == FormatType.Numeric && v is string s && decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var d)) v = d;
                return FormatInfo.Format(v, Format.FormatString);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal void SortOrderCore(SortOrder order) { _sortOrder = order; }
        internal void WidthCore(int width) { _width = width; }
        public override string ToString() => Caption;
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> _columns = new List<TreeListColumn>();
        private readonly TreeList _tree;
        internal TreeListColumnCollection(TreeList tree) { _tree = tree; }
        public int Count => _columns.Count;
        public TreeListColumn this[int index] => index >= 0 && index < _columns.Count ? _columns[index] : null;
        /// <summary>By FieldName, then Name; null when missing.</summary>
        public TreeListColumn this[string fieldName] =>
            _columns.FirstOrDefault(c => c.FieldName == fieldName) ?? _columns.FirstOrDefault(c => c.Name == fieldName)
            ?? _columns.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(TreeListColumn column) => _columns.IndexOf(column);
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public void Add(TreeListColumn column)
        {
            if (_columns.Contains(column)) return;
            column.TreeList = _tree;
            _columns.Add(column);
            if (column.Visible) column._order = column._order > 0 ? column._order : _columns.Count;
            _tree.LayoutChanged();
        }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public void Clear() { _columns.Clear(); _tree.LayoutChanged(); }
        public IEnumerator<TreeListColumn> GetEnumerator() => _columns.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
