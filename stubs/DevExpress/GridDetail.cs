// Stand-in for DevExpress.XtraGrid master-detail (GridLevelTree, GridLevelNode and a GridView's detail rows): a data
// row whose table has a child relation named in the grid's LevelTree shows [+] in its first cell; a click on it opens,
// under the row, a caption row and the child rows laid out with the pattern view's visible columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>A relation name and the view that shows its rows.</summary>
    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }

    public class GridLevelNodeCollection
    {
        private readonly List<GridLevelNode> _nodes = new List<GridLevelNode>();
        public int Count => _nodes.Count;
        public GridLevelNode this[string relationName] => _nodes.FirstOrDefault(n => n.RelationName == relationName);
        public GridLevelNode Add(string relationName, BaseView template)
        {
            var node = new GridLevelNode { RelationName = relationName, LevelTemplate = template };
            _nodes.Add(node);
            return node;
        }
        public void Clear() => _nodes.Clear();
    }

    /// <summary>The root of the grid's levels.</summary>
    public class GridLevelTree : GridLevelNode { }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        private readonly HashSet<DataRow> _detailExpanded = new HashSet<DataRow>();

        /// <summary>Columns for each column of the table (for a pattern view that has no data source of its own).</summary>
        public void PopulateColumns(DataTable table)
        {
            BeginUpdate();
            try
            {
                Columns.Clear();
                foreach (DataColumn dc in table.Columns)
                    Columns.Add(new GridColumn { FieldName = dc.ColumnName, Caption = dc.Caption, _visible = true });
            }
            finally { EndUpdate(); }
        }

        /// <summary>The child relation shown under each row and its view, when the grid's LevelTree names one.</summary>
        private GridLevelNode DetailLevel(DataRow row)
        {
            var levels = GridControl?.LevelTree?.Nodes;
            if (levels == null || levels.Count == 0 || row == null) return null;
            foreach (DataRelation relation in row.Table.ChildRelations)
            {
                var level = levels[relation.RelationName];
                if (level?.LevelTemplate is GridView) return level;
            }
            return null;
        }

        private DataRow[] DetailRows(DataRow row, GridLevelNode level) => row.GetChildRows(level.RelationName);

        public bool GetMasterRowExpanded(int rowHandle) { var row = GetDataRow(rowHandle); return row != null && _detailExpanded.Contains(row); }

        public void SetMasterRowExpanded(int rowHandle, bool expanded)
        {
            var row = GetDataRow(rowHandle);
            if (row == null || DetailLevel(row) == null) return;
            if (expanded) _detailExpanded.Add(row); else _detailExpanded.Remove(row);
            OnDataChanged();
        }

        /// <summary>Adds the data row, then its caption row and child rows when it is expanded.</summary>
        private void AddDataRowWithDetail(int handle, DataRow row, int level)
        {
            _display.Add(new RowEntry { Kind = RowKind.Data, Handle = handle, Level = level });
            var detail = DetailLevel(row);
            if (detail == null || !_detailExpanded.Contains(row)) return;
            var children = DetailRows(row, detail);
            _display.Add(new RowEntry { Kind = RowKind.DetailHeader, Handle = InvalidRowHandle, Level = level, Rows = children.ToList(), Column = null, Value = detail });
            foreach (var child in children)
                _display.Add(new RowEntry { Kind = RowKind.Detail, Handle = InvalidRowHandle, Level = level, Rows = new List<DataRow> { child }, Value = detail });
        }

        /// <summary>A caption or child row's text: the detail view's visible columns laid over the shown cells in turn.</summary>
        private string DetailCellText(RowEntry entry, int columnIndex)
        {
            var view = (GridView)((GridLevelNode)entry.Value).LevelTemplate;
            var cols = view.ShownColumns;
            var t = GridControl.Table;
            var order = t.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Index).ToList();
            int position = order.IndexOf(columnIndex);
            if (position < 0) return string.Empty;
            // The first cell is kept for the indent; the last cell takes the columns left over.
            if (position == 0) return entry.Kind == RowKind.DetailHeader ? "    " + ((GridLevelNode)entry.Value).RelationName : string.Empty;
            int first = position - 1;
            if (first >= cols.Count) return string.Empty;
            var shown = position == order.Count - 1 ? cols.Skip(first).ToList() : new List<GridColumn> { cols[first] };
            if (entry.Kind == RowKind.DetailHeader) return string.Join(" | ", shown.Select(c => c.Caption));
            var row = entry.Rows[0];
            return string.Join(" | ", shown.Select(c => view.DisplayText(c, view.GetValue(row, c), -1)));
        }

        /// <summary>The [+]/[-] of a master row, before the text of its first shown cell.</summary>
        private string MasterGlyph(int handle, int columnIndex)
        {
            if (columnIndex != FirstDisplayedColumnIndex()) return string.Empty;
            var row = GetDataRow(handle);
            if (row == null || DetailLevel(row) == null) return string.Empty;
            return _detailExpanded.Contains(row) ? "[-] " : "[+] ";
        }

        private void FormatDetailCell(RowEntry entry, DataGridViewCellFormattingEventArgs e)
        {
            e.CellStyle.BackColor = entry.Kind == RowKind.DetailHeader ? SystemColors.ControlLight : Color.FromArgb(248, 248, 240);
            e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            if (entry.Kind == RowKind.DetailHeader) e.CellStyle.Font = new Font(Appearance.Row.Font, FontStyle.Bold);
        }

        /// <summary>A click on the glyph of a master row opens or closes its detail rows.</summary>
        private void OnMasterCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _display.Count || e.Button != MouseButtons.Left) return;
            var entry = _display[e.RowIndex];
            if (entry.Kind != RowKind.Data || e.ColumnIndex != FirstDisplayedColumnIndex() || e.X > 24) return;
            SetMasterRowExpanded(entry.Handle, !GetMasterRowExpanded(entry.Handle));
        }
    }
}
