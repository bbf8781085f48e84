/*
 * Two helpers over a DevExpress GridView: one reports whether any column has a summary item, the
 * other collapses all groups.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;

namespace SmartView.Classes
{
	/// <summary>
	/// Miscellaneous DevExpress GridView Properties
	/// </summary>
	class GridViewHelper
	{
        // Check if there are any totals
        #region TotalExists
        public static Boolean TotalExists(GridView gridview)
        {
            for (int columnCounter = 0; columnCounter < gridview.Columns.Count; columnCounter++)
            {
                if (gridview.Columns[columnCounter].Summary.Count > 0)
                    return true;
            }

            return false;
        }
        #endregion

        #region CollapseAllGroups
        public static void CollapseAllGroups(GridView gridview)
        {
            // Nothing happens without grouping. A group footer mode other than Hidden is set to
            // VisibleAlways, so footers stay visible while groups are collapsed.
            if (gridview.GroupCount > 0)
            {
                gridview.CollapseAllGroups();
                if (gridview.OptionsView.GroupFooterShowMode != DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden)
                    gridview.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            }
        }
        #endregion
	}
}
