namespace SmartView
{
    partial class SmartView
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SmartViewGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.contextMenuSmartLists = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFavoriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editFavoriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFavoriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuFields = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuSmartView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.selectNoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.defaultSummariesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayGroupSummaryAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideThisListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideThisListToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.SmartListTreeList = new DevExpress.XtraTreeList.TreeList();
            this.FavoriteName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.FieldNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.FieldTypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.showFieldTypesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.pageFavorites = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.splitContainerControl3 = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.groupColumns = new DevExpress.XtraEditors.GroupControl();
            this.buttonEditFavorite = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.buttonDeleteFavorite = new DevExpress.XtraBars.BarButtonItem();
            this.buttonCopy = new DevExpress.XtraBars.BarButtonItem();
            this.buttonSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.buttonSelectNone = new DevExpress.XtraBars.BarButtonItem();
            this.buttonPrint = new DevExpress.XtraBars.BarButtonItem();
            this.buttonPrintPreview = new DevExpress.XtraBars.BarButtonItem();
            this.buttonExportToExcel = new DevExpress.XtraBars.BarButtonItem();
            this.buttonExportToCSV = new DevExpress.XtraBars.BarButtonItem();
            this.buttonPDF = new DevExpress.XtraBars.BarSubItem();
            this.buttonExportToPortraitPDF = new DevExpress.XtraBars.BarButtonItem();
            this.buttonExportToLandscapePDF = new DevExpress.XtraBars.BarButtonItem();
            this.pageEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.pagePrint = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.pageExport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.pageView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPage3 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.buttonRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.buttonAutofitColumns = new DevExpress.XtraBars.BarButtonItem();
            this.pageRefresh = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.txtUserId = new DevExpress.XtraBars.BarStaticItem();
            this.buttonLogIn = new DevExpress.XtraBars.BarButtonItem();
            this.buttonFilterEditor = new DevExpress.XtraBars.BarButtonItem();
            this.buttonClearGroups = new DevExpress.XtraBars.BarButtonItem();
            this.buttonCollapseAllGroups = new DevExpress.XtraBars.BarButtonItem();
            this.buttonExpandAllGroups = new DevExpress.XtraBars.BarButtonItem();
            this.buttonClearFilters = new DevExpress.XtraBars.BarButtonItem();
            this.pageFilter = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ReminderList = new DevExpress.XtraTreeList.TreeList();
            this.buttonGroupEditorMode = new DevExpress.XtraBars.BarButtonGroup();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.buttonGroupDateFilterMode = new DevExpress.XtraBars.BarButtonGroup();
            this.barCheckItem3 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem4 = new DevExpress.XtraBars.BarCheckItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.EditorModeList = new DevExpress.XtraBars.BarSubItem();
            this.EditorModeItemVisual = new DevExpress.XtraBars.BarCheckItem();
            this.EditorModeItemText = new DevExpress.XtraBars.BarCheckItem();
            this.EditorModeItemVisualText = new DevExpress.XtraBars.BarCheckItem();
            this.DateFilterModeList = new DevExpress.XtraBars.BarSubItem();
            this.DateModeItemCalendar = new DevExpress.XtraBars.BarCheckItem();
            this.DateModeItemList = new DevExpress.XtraBars.BarCheckItem();
            this.buttonAddFavorite = new DevExpress.XtraBars.BarButtonItem();
            this.statusTimer = new DevExpress.XtraBars.BarStaticItem();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.txtCompany = new DevExpress.XtraBars.BarStaticItem();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.checkViewLists = new DevExpress.XtraBars.BarEditItem();
            this.checkViewListsEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.checkViewColumns = new DevExpress.XtraBars.BarEditItem();
            this.checkViewColumnsEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.checkViewStatus = new DevExpress.XtraBars.BarEditItem();
            this.checkViewGroupPanelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.checkViewGroupPanel = new DevExpress.XtraBars.BarEditItem();
            this.checkViewFindPanel = new DevExpress.XtraBars.BarEditItem();
            this.checkViewFindPanelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.checkViewAutofilter = new DevExpress.XtraBars.BarEditItem();
            this.checkViewAutofilterEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.checkViewStatusEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.FieldTreeList = new DevExpress.XtraTreeList.TreeList();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backstageViewTabItem1 = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this.defaultBarAndDockingController1 = new DevExpress.XtraBars.DefaultBarAndDockingController(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.buttonInvertSelection = new DevExpress.XtraBars.BarButtonItem();
            this.buttonAbout = new DevExpress.XtraBars.BarButtonItem();
            this.pageAbout = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupStatus = new DevExpress.XtraEditors.GroupControl();
            this.pageFilterMain = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.pageGroups = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SmallToolbarImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.LargeToolbarImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.ListIconCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.treeStatus = new DevExpress.XtraTreeList.TreeList();
            this.StatusNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.pageActions = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.pagegroupGoTo = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.buttonRefreshSmartLists = new DevExpress.XtraBars.BarButtonItem();
            this.pageSmartListBuilder = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.buttonAddCalc = new DevExpress.XtraBars.BarButtonItem();
            this.pageCalc = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.groupOptions = new DevExpress.XtraEditors.GroupControl();
            this.groupCompanies = new DevExpress.XtraEditors.GroupControl();
            this.ManagementReportTree = new DevExpress.XtraTreeList.TreeList();
            this.cbProfitAndLossDateRangeOption = new DevExpress.XtraEditors.CheckEdit();
            this.CompaniesTree = new DevExpress.XtraTreeList.TreeList();
            this.LevelsTreeLevelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.groupBudgets = new DevExpress.XtraEditors.GroupControl();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.contextMenuManagementReports = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DetailGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupDetailColumns = new DevExpress.XtraEditors.GroupControl();
            this.DetailFieldTreeList = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.copyValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.accountTransactionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.repositoryItemTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
            this.sliderZoom = new DevExpress.XtraBars.BarEditItem();
            this.buttonZoom = new DevExpress.XtraBars.BarButtonItem();
            this.pageZoom = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.buttonZoom100 = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemZoomTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.txtSelectedRecords = new DevExpress.XtraBars.BarStaticItem();
            this.statusZoom = new DevExpress.XtraBars.BarButtonItem();
            this.statusRecords = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemLookUpEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.buttonGoBack = new DevExpress.XtraBars.BarButtonItem();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::SmartView.Dialogs.WaitForm), true, true);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartViewGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartListTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FieldTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ManagementReportTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompaniesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailFieldTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReminderList)).BeginInit();
            this.SuspendLayout();
            // 
            // images (blank placeholders, in the order the code indexes them)
            // 
            for (int i = 0; i < 66; i++)
            {
                this.LargeToolbarImageCollection.Images.Add(new System.Drawing.Bitmap(32, 32));
                this.SmallToolbarImageCollection.Images.Add(new System.Drawing.Bitmap(16, 16));
            }
            for (int i = 0; i < 8; i++)
                this.ListIconCollection.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // ribbon items
            // 
            this.buttonAddFavorite.Caption = "Add Favorite";
            this.buttonEditFavorite.Caption = "Edit Favorite";
            this.buttonDeleteFavorite.Caption = "Delete Favorite";
            this.buttonCopy.Caption = "Copy";
            this.buttonSelectAll.Caption = "Select All";
            this.buttonSelectNone.Caption = "Select None";
            this.buttonInvertSelection.Caption = "Invert Selection";
            this.buttonPrint.Caption = "Print";
            this.buttonPrintPreview.Caption = "Print Preview";
            this.buttonExportToExcel.Caption = "Excel";
            this.buttonExportToCSV.Caption = "CSV";
            this.buttonPDF.Caption = "PDF";
            this.buttonExportToPortraitPDF.Caption = "Portrait";
            this.buttonExportToLandscapePDF.Caption = "Landscape";
            this.buttonPDF.AddItems(new DevExpress.XtraBars.BarItem[] { this.buttonExportToPortraitPDF, this.buttonExportToLandscapePDF });
            this.buttonRefresh.Caption = "Refresh";
            this.buttonGoBack.Caption = "Go Back";
            this.buttonGoBack.Enabled = false;
            this.buttonAutofitColumns.Caption = "Autofit Columns";
            this.buttonLogIn.Caption = "Log In";
            this.buttonAbout.Caption = "About";
            this.buttonFilterEditor.Caption = "Filter Editor";
            this.buttonClearFilters.Caption = "Clear Filters";
            this.buttonClearGroups.Caption = "Clear Groups";
            this.buttonCollapseAllGroups.Caption = "Collapse All";
            this.buttonExpandAllGroups.Caption = "Expand All";
            this.buttonRefreshSmartLists.Caption = "Refresh Lists";
            this.buttonAddCalc.Caption = "Add Calculated Field";
            this.buttonZoom.Caption = "Zoom";
            this.buttonZoom100.Caption = "100%";
            this.EditorModeList.Caption = "Filter Editor Mode";
            this.EditorModeItemVisual.Caption = "Visual";
            this.EditorModeItemText.Caption = "Text";
            this.EditorModeItemVisualText.Caption = "Visual and Text";
            this.EditorModeItemVisual.Checked = true;
            this.EditorModeList.AddItems(new DevExpress.XtraBars.BarItem[] { this.EditorModeItemVisual, this.EditorModeItemText, this.EditorModeItemVisualText });
            this.DateFilterModeList.Caption = "Date Filter Mode";
            this.DateModeItemCalendar.Caption = "Calendar";
            this.DateModeItemList.Caption = "List";
            this.DateModeItemCalendar.Checked = true;
            this.DateFilterModeList.AddItems(new DevExpress.XtraBars.BarItem[] { this.DateModeItemCalendar, this.DateModeItemList });
            this.barCheckItem1.Caption = "Visual";
            this.barCheckItem2.Caption = "Text";
            this.barCheckItem3.Caption = "Calendar";
            this.barCheckItem4.Caption = "List";
            this.buttonGroupEditorMode.ItemLinks.Add(this.barCheckItem1);
            this.buttonGroupEditorMode.ItemLinks.Add(this.barCheckItem2);
            this.buttonGroupDateFilterMode.ItemLinks.Add(this.barCheckItem3);
            this.buttonGroupDateFilterMode.ItemLinks.Add(this.barCheckItem4);
            this.checkViewLists.Caption = "Lists";
            this.checkViewLists.Edit = this.checkViewListsEdit;
            this.checkViewLists.EditValue = true;
            this.checkViewColumns.Caption = "Columns";
            this.checkViewColumns.Edit = this.checkViewColumnsEdit;
            this.checkViewColumns.EditValue = true;
            this.checkViewStatus.Caption = "Status";
            this.checkViewStatus.Edit = this.checkViewStatusEdit;
            this.checkViewStatus.EditValue = true;
            this.checkViewGroupPanel.Caption = "Group Panel";
            this.checkViewGroupPanel.Edit = this.checkViewGroupPanelEdit;
            this.checkViewGroupPanel.EditValue = true;
            this.checkViewFindPanel.Caption = "Find Panel";
            this.checkViewFindPanel.Edit = this.checkViewFindPanelEdit;
            this.checkViewFindPanel.EditValue = false;
            this.checkViewAutofilter.Caption = "Autofilter Row";
            this.checkViewAutofilter.Edit = this.checkViewAutofilterEdit;
            this.checkViewAutofilter.EditValue = false;
            this.repositoryItemZoomTrackBar1.Minimum = 10;
            this.repositoryItemZoomTrackBar1.Maximum = 400;
            this.sliderZoom.Caption = "Zoom";
            this.sliderZoom.Edit = this.repositoryItemZoomTrackBar1;
            this.sliderZoom.EditValue = 100;
            this.sliderZoom.EditWidth = 120;
            this.txtUserId.Caption = "User";
            this.txtCompany.Caption = "Company";
            this.statusTimer.Caption = string.Empty;
            this.statusRecords.Caption = string.Empty;
            this.txtSelectedRecords.Caption = string.Empty;
            this.statusZoom.Caption = "100%";
            this.barStaticItem1.Caption = string.Empty;
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem, this.buttonAddFavorite, this.buttonEditFavorite, this.buttonDeleteFavorite,
            this.buttonCopy, this.buttonSelectAll, this.buttonSelectNone, this.buttonInvertSelection, this.buttonPrint, this.buttonPrintPreview,
            this.buttonExportToExcel, this.buttonExportToCSV, this.buttonPDF, this.buttonExportToPortraitPDF, this.buttonExportToLandscapePDF,
            this.buttonRefresh, this.buttonGoBack, this.buttonAutofitColumns, this.buttonLogIn, this.buttonAbout, this.buttonFilterEditor, this.buttonClearFilters,
            this.buttonClearGroups, this.buttonCollapseAllGroups, this.buttonExpandAllGroups, this.buttonRefreshSmartLists, this.buttonAddCalc,
            this.buttonZoom, this.buttonZoom100, this.EditorModeList, this.EditorModeItemVisual, this.EditorModeItemText, this.EditorModeItemVisualText,
            this.DateFilterModeList, this.DateModeItemCalendar, this.DateModeItemList, this.buttonGroupEditorMode, this.buttonGroupDateFilterMode,
            this.barCheckItem1, this.barCheckItem2, this.barCheckItem3, this.barCheckItem4, this.checkViewLists, this.checkViewColumns, this.checkViewStatus,
            this.checkViewGroupPanel, this.checkViewFindPanel, this.checkViewAutofilter, this.sliderZoom, this.txtUserId, this.txtCompany, this.statusTimer,
            this.statusRecords, this.txtSelectedRecords, this.statusZoom, this.barStaticItem1});
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { this.ribbonPage1, this.ribbonPage3, this.pageActions });
            this.ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowToolbarCustomizeItem = false;
            this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            this.ribbonControl1.StatusBar = this.ribbonStatusBar1;
            this.ribbonPage1.Text = "Home";
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.pageFavorites, this.pageRefresh, this.pageEdit, this.pagePrint, this.pageExport, this.pageFilterMain, this.pageGroups, this.pageCalc, this.pageSmartListBuilder });
            this.ribbonPage3.Text = "View";
            this.ribbonPage3.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { this.pageView, this.pageFilter, this.pageZoom, this.pageAbout });
            this.pageActions.Text = "Actions";
            this.pageActions.Groups.Add(this.pagegroupGoTo);
            this.pagegroupGoTo.Text = "Go To";
            this.pageFavorites.Text = "Favorites";
            this.pageFavorites.ItemLinks.Add(this.buttonAddFavorite);
            this.pageFavorites.ItemLinks.Add(this.buttonEditFavorite);
            this.pageFavorites.ItemLinks.Add(this.buttonDeleteFavorite);
            this.pageRefresh.Text = "Refresh";
            this.pageRefresh.ItemLinks.Add(this.buttonRefresh);
            this.pageRefresh.ItemLinks.Add(this.buttonGoBack);
            this.pageEdit.Text = "Edit";
            this.pageEdit.ItemLinks.Add(this.buttonCopy);
            this.pageEdit.ItemLinks.Add(this.buttonSelectAll);
            this.pageEdit.ItemLinks.Add(this.buttonSelectNone);
            this.pageEdit.ItemLinks.Add(this.buttonInvertSelection);
            this.pagePrint.Text = "Print";
            this.pagePrint.ItemLinks.Add(this.buttonPrint);
            this.pagePrint.ItemLinks.Add(this.buttonPrintPreview);
            this.pageExport.Text = "Export";
            this.pageExport.ItemLinks.Add(this.buttonExportToExcel);
            this.pageExport.ItemLinks.Add(this.buttonExportToCSV);
            this.pageExport.ItemLinks.Add(this.buttonPDF);
            this.pageFilterMain.Text = "Filter";
            this.pageFilterMain.ItemLinks.Add(this.buttonFilterEditor);
            this.pageFilterMain.ItemLinks.Add(this.buttonClearFilters);
            this.pageGroups.Text = "Groups";
            this.pageGroups.ItemLinks.Add(this.buttonClearGroups);
            this.pageGroups.ItemLinks.Add(this.buttonCollapseAllGroups);
            this.pageGroups.ItemLinks.Add(this.buttonExpandAllGroups);
            this.pageGroups.Visible = false;
            this.pageCalc.Text = "Calculations";
            this.pageCalc.ItemLinks.Add(this.buttonAddCalc);
            this.pageSmartListBuilder.Text = "Smart List Builder";
            this.pageSmartListBuilder.ItemLinks.Add(this.buttonRefreshSmartLists);
            this.pageSmartListBuilder.Visible = false;
            this.pageView.Text = "Show";
            this.pageView.ItemLinks.Add(this.checkViewLists);
            this.pageView.ItemLinks.Add(this.checkViewColumns);
            this.pageView.ItemLinks.Add(this.checkViewStatus);
            this.pageView.ItemLinks.Add(this.checkViewGroupPanel);
            this.pageView.ItemLinks.Add(this.checkViewFindPanel);
            this.pageView.ItemLinks.Add(this.checkViewAutofilter);
            this.pageView.ItemLinks.Add(this.buttonAutofitColumns);
            this.pageFilter.Text = "Filter Options";
            this.pageFilter.ItemLinks.Add(this.EditorModeList);
            this.pageFilter.ItemLinks.Add(this.DateFilterModeList);
            this.pageZoom.Text = "Zoom";
            this.pageZoom.ItemLinks.Add(this.buttonZoom);
            this.pageZoom.ItemLinks.Add(this.buttonZoom100);
            this.pageAbout.Text = "About";
            this.pageAbout.ItemLinks.Add(this.buttonLogIn);
            this.pageAbout.ItemLinks.Add(this.buttonAbout);
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.txtUserId);
            this.ribbonStatusBar1.ItemLinks.Add(this.txtCompany);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusRecords);
            this.ribbonStatusBar1.ItemLinks.Add(this.txtSelectedRecords);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusTimer);
            this.ribbonStatusBar1.ItemLinks.Add(this.sliderZoom);
            this.ribbonStatusBar1.ItemLinks.Add(this.statusZoom);
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.ribbonControl1;
            // 
            // context menus
            // 
            this.addFavoriteToolStripMenuItem.Text = "Add Favorite";
            this.editFavoriteToolStripMenuItem.Text = "Edit Favorite";
            this.deleteFavoriteToolStripMenuItem.Text = "Delete Favorite";
            this.hideThisListToolStripMenuItem.Text = "Hide this list";
            this.contextMenuSmartLists.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFavoriteToolStripMenuItem, this.editFavoriteToolStripMenuItem, this.deleteFavoriteToolStripMenuItem, this.toolStripMenuItem9, this.hideThisListToolStripMenuItem });
            this.showFieldTypesToolStripMenuItem.Text = "Show field types";
            this.hideThisListToolStripMenuItem1.Text = "Hide this list";
            this.contextMenuFields.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showFieldTypesToolStripMenuItem, this.toolStripMenuItem11, this.hideThisListToolStripMenuItem1 });
            this.copyToolStripMenuItem1.Text = "Copy";
            this.copyValueToolStripMenuItem.Text = "Copy value";
            this.copyRowToolStripMenuItem.Text = "Copy row";
            this.selectAllToolStripMenuItem1.Text = "Select all";
            this.selectNoneToolStripMenuItem.Text = "Select none";
            this.defaultSummariesToolStripMenuItem.Text = "Default summaries";
            this.displayGroupSummaryAreaToolStripMenuItem.Text = "Display group summary area";
            this.displayGroupSummaryAreaToolStripMenuItem.CheckOnClick = true;
            this.contextMenuSmartView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem1, this.copyValueToolStripMenuItem, this.copyRowToolStripMenuItem, this.toolStripMenuItem10,
            this.selectAllToolStripMenuItem1, this.selectNoneToolStripMenuItem, this.toolStripMenuItem16,
            this.defaultSummariesToolStripMenuItem, this.displayGroupSummaryAreaToolStripMenuItem });
            this.addNoteToolStripMenuItem.Text = "Add note";
            this.editNoteToolStripMenuItem.Text = "Edit note";
            this.deleteNoteToolStripMenuItem.Text = "Delete note";
            this.accountTransactionsToolStripMenuItem.Text = "Account transactions";
            this.contextMenuManagementReports.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNoteToolStripMenuItem, this.editNoteToolStripMenuItem, this.deleteNoteToolStripMenuItem, this.toolStripMenuItem1,
            this.accountTransactionsToolStripMenuItem, this.toolStripMenuItem2 });
            // 
            // trees
            // 
            this.FavoriteName.Caption = "Name";
            this.FavoriteName.FieldName = "FavoriteName";
            this.FavoriteName.Name = "FavoriteName";
            this.FavoriteName.Visible = true;
            this.FavoriteName.VisibleIndex = 0;
            this.SmartListTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.FavoriteName });
            this.SmartListTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SmartListTreeList.Name = "SmartListTreeList";
            this.SmartListTreeList.OptionsBehavior.Editable = false;
            this.SmartListTreeList.OptionsView.ShowColumns = false;
            this.SmartListTreeList.StateImageList = this.ListIconCollection;
            this.SmartListTreeList.ContextMenuStrip = this.contextMenuSmartLists;
            this.FieldNameColumn.Caption = "Field";
            this.FieldNameColumn.FieldName = "FieldNameColumn";
            this.FieldNameColumn.Name = "FieldNameColumn";
            this.FieldNameColumn.Visible = true;
            this.FieldNameColumn.VisibleIndex = 0;
            this.FieldTypeColumn.Caption = "Type";
            this.FieldTypeColumn.FieldName = "FieldTypeColumn";
            this.FieldTypeColumn.Name = "FieldTypeColumn";
            this.FieldTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.FieldNameColumn, this.FieldTypeColumn });
            this.FieldTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FieldTreeList.Name = "FieldTreeList";
            this.FieldTreeList.OptionsBehavior.Editable = false;
            this.FieldTreeList.OptionsView.ShowCheckBoxes = true;
            this.FieldTreeList.OptionsView.ShowColumns = false;
            this.FieldTreeList.ContextMenuStrip = this.contextMenuFields;
            this.StatusNameColumn.Caption = "Status";
            this.StatusNameColumn.FieldName = "StatusNameColumn";
            this.StatusNameColumn.Name = "StatusNameColumn";
            this.StatusNameColumn.Visible = true;
            this.StatusNameColumn.VisibleIndex = 0;
            this.treeStatus.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.StatusNameColumn });
            this.treeStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeStatus.Name = "treeStatus";
            this.treeStatus.OptionsBehavior.Editable = false;
            this.treeStatus.OptionsView.ShowCheckBoxes = true;
            this.treeStatus.OptionsView.ShowColumns = false;
            this.treeListColumn1.Caption = "Detail Field";
            this.treeListColumn1.FieldName = "DetailFieldNameColumn";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.DetailFieldTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.treeListColumn1 });
            this.DetailFieldTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DetailFieldTreeList.Name = "DetailFieldTreeList";
            this.DetailFieldTreeList.OptionsBehavior.Editable = false;
            this.DetailFieldTreeList.OptionsView.ShowCheckBoxes = true;
            this.DetailFieldTreeList.OptionsView.ShowColumns = false;
            this.LevelsTreeLevelColumn.Caption = "Company";
            this.LevelsTreeLevelColumn.FieldName = "LevelsTreeLevelColumn";
            this.LevelsTreeLevelColumn.Name = "LevelsTreeLevelColumn";
            this.LevelsTreeLevelColumn.Visible = true;
            this.LevelsTreeLevelColumn.VisibleIndex = 0;
            this.CompaniesTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.LevelsTreeLevelColumn });
            this.CompaniesTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CompaniesTree.Name = "CompaniesTree";
            this.CompaniesTree.OptionsBehavior.Editable = false;
            this.CompaniesTree.OptionsView.ShowCheckBoxes = true;
            this.CompaniesTree.OptionsView.ShowColumns = false;
            this.ManagementReportTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ManagementReportTree.Name = "ManagementReportTree";
            this.ManagementReportTree.OptionsBehavior.Editable = false;
            this.ManagementReportTree.ContextMenuStrip = this.contextMenuManagementReports;
            this.ReminderList.Name = "ReminderList";
            this.ReminderList.Visible = false;
            // 
            // SmartViewGrid
            // 
            this.SmartViewGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SmartViewGrid.MainView = this.gridView1;
            this.SmartViewGrid.Name = "SmartViewGrid";
            this.SmartViewGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView1, this.DetailGridView });
            this.SmartViewGrid.ContextMenuStrip = this.contextMenuSmartView;
            this.gridView1.GridControl = this.SmartViewGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowFooter = true;
            this.gridView1.OptionsView.ShowGroupPanel = true;
            this.gridView1.FilterEditorCreated += new DevExpress.XtraGrid.Views.Base.FilterControlEventHandler(this.gridView1_FilterEditorCreated);
            this.DetailGridView.GridControl = this.SmartViewGrid;
            this.DetailGridView.Name = "DetailGridView";
            this.DetailGridView.OptionsBehavior.Editable = false;
            // 
            // options, companies and budgets of the reports
            // 
            this.cbProfitAndLossDateRangeOption.Name = "cbProfitAndLossDateRangeOption";
            this.cbProfitAndLossDateRangeOption.Properties.Caption = "Calendar year";
            this.groupOptions.Text = "Options";
            this.tableReportOptions = new System.Windows.Forms.TableLayoutPanel();
            this.labelStartDate = new DevExpress.XtraEditors.LabelControl();
            this.dateStartDate = new DevExpress.XtraEditors.DateEdit();
            this.labelEndDate = new DevExpress.XtraEditors.LabelControl();
            this.dateEndDate = new DevExpress.XtraEditors.DateEdit();
            this.labelYear = new DevExpress.XtraEditors.LabelControl();
            this.comboYear = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelPeriodType = new DevExpress.XtraEditors.LabelControl();
            this.comboPeriodType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelAgingDate = new DevExpress.XtraEditors.LabelControl();
            this.dateAgingDate = new DevExpress.XtraEditors.DateEdit();
            this.checkIncludeZeroBalances = new DevExpress.XtraEditors.CheckEdit();
            this.checkIncludeNoActivity = new DevExpress.XtraEditors.CheckEdit();
            this.checkIncludeUnposted = new DevExpress.XtraEditors.CheckEdit();
            this.checkExcludeFullyPaid = new DevExpress.XtraEditors.CheckEdit();
            this.checkExcludeCredits = new DevExpress.XtraEditors.CheckEdit();
            this.comboBudget = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelStartDate.Text = "Start date";
            this.labelEndDate.Text = "End date";
            this.labelYear.Text = "Year";
            this.labelPeriodType.Text = "Periods";
            this.labelAgingDate.Text = "Aging date";
            this.checkIncludeZeroBalances.Properties.Caption = "Include zero balances";
            this.checkIncludeNoActivity.Properties.Caption = "Include accounts with no activity";
            this.checkIncludeUnposted.Properties.Caption = "Include unposted transactions";
            this.checkExcludeFullyPaid.Properties.Caption = "Exclude fully paid documents";
            this.checkExcludeCredits.Properties.Caption = "Exclude credit documents";
            this.comboPeriodType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboYear.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBudget.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBudget.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBudget.Name = "comboBudget";
            this.groupBudgets.Controls.Add(this.comboBudget);
            this.tableReportOptions.ColumnCount = 2;
            this.tableReportOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableReportOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableReportOptions.Name = "tableReportOptions";
            this.tableReportOptions.RowCount = 11;
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReportOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.labelStartDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStartDate.Height = 21;
            this.dateStartDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateStartDate.Height = 21;
            this.tableReportOptions.Controls.Add(this.labelStartDate, 0, 0);
            this.tableReportOptions.Controls.Add(this.dateStartDate, 1, 0);
            this.labelEndDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelEndDate.Height = 21;
            this.dateEndDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateEndDate.Height = 21;
            this.tableReportOptions.Controls.Add(this.labelEndDate, 0, 1);
            this.tableReportOptions.Controls.Add(this.dateEndDate, 1, 1);
            this.labelYear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelYear.Height = 21;
            this.comboYear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboYear.Height = 21;
            this.tableReportOptions.Controls.Add(this.labelYear, 0, 2);
            this.tableReportOptions.Controls.Add(this.comboYear, 1, 2);
            this.cbProfitAndLossDateRangeOption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbProfitAndLossDateRangeOption.Height = 21;
            this.tableReportOptions.Controls.Add(this.cbProfitAndLossDateRangeOption, 0, 3);
            this.tableReportOptions.SetColumnSpan(this.cbProfitAndLossDateRangeOption, 2);
            this.labelPeriodType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelPeriodType.Height = 21;
            this.comboPeriodType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboPeriodType.Height = 21;
            this.tableReportOptions.Controls.Add(this.labelPeriodType, 0, 4);
            this.tableReportOptions.Controls.Add(this.comboPeriodType, 1, 4);
            this.labelAgingDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelAgingDate.Height = 21;
            this.dateAgingDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateAgingDate.Height = 21;
            this.tableReportOptions.Controls.Add(this.labelAgingDate, 0, 5);
            this.tableReportOptions.Controls.Add(this.dateAgingDate, 1, 5);
            this.checkIncludeZeroBalances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkIncludeZeroBalances.Height = 21;
            this.tableReportOptions.Controls.Add(this.checkIncludeZeroBalances, 0, 6);
            this.tableReportOptions.SetColumnSpan(this.checkIncludeZeroBalances, 2);
            this.checkIncludeNoActivity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkIncludeNoActivity.Height = 21;
            this.tableReportOptions.Controls.Add(this.checkIncludeNoActivity, 0, 7);
            this.tableReportOptions.SetColumnSpan(this.checkIncludeNoActivity, 2);
            this.checkIncludeUnposted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkIncludeUnposted.Height = 21;
            this.tableReportOptions.Controls.Add(this.checkIncludeUnposted, 0, 8);
            this.tableReportOptions.SetColumnSpan(this.checkIncludeUnposted, 2);
            this.checkExcludeFullyPaid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkExcludeFullyPaid.Height = 21;
            this.tableReportOptions.Controls.Add(this.checkExcludeFullyPaid, 0, 9);
            this.tableReportOptions.SetColumnSpan(this.checkExcludeFullyPaid, 2);
            this.checkExcludeCredits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkExcludeCredits.Height = 21;
            this.tableReportOptions.Controls.Add(this.checkExcludeCredits, 0, 10);
            this.tableReportOptions.SetColumnSpan(this.checkExcludeCredits, 2);
            this.groupOptions.Controls.Add(this.tableReportOptions);
            this.groupOptions.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupOptions.Width = 260;
            this.groupCompanies.Text = "Companies";
            this.groupCompanies.Controls.Add(this.CompaniesTree);
            this.groupCompanies.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupCompanies.Width = 220;
            this.groupBudgets.Text = "Budgets";
            this.groupBudgets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl4.Text = "Report";
            this.groupControl4.Controls.Add(this.groupBudgets);
            this.groupControl4.Controls.Add(this.groupCompanies);
            this.groupControl4.Controls.Add(this.groupOptions);
            this.groupControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl3.Text = "Results";
            this.groupControl3.Controls.Add(this.SmartViewGrid);
            this.groupControl3.Controls.Add(this.ManagementReportTree);
            this.groupControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl3.Horizontal = false;
            this.splitContainerControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl3.Panel1.Controls.Add(this.groupControl4);
            this.splitContainerControl3.Panel2.Controls.Add(this.groupControl3);
            this.splitContainerControl3.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel2;
            this.splitContainerControl3.SplitterPosition = 185;
            this.splitContainerControl3.Name = "splitContainerControl3";
            // 
            // the lists, columns and status panels
            // 
            this.groupControl1.Text = "Lists";
            this.groupControl1.Controls.Add(this.SmartListTreeList);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupColumns.Text = "Columns";
            this.groupColumns.Controls.Add(this.FieldTreeList);
            this.groupColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupDetailColumns.Text = "Detail Columns";
            this.groupDetailColumns.Controls.Add(this.DetailFieldTreeList);
            this.groupDetailColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupStatus.Text = "Status";
            this.groupStatus.Controls.Add(this.treeStatus);
            this.groupStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.Controls.Add(this.groupColumns, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupDetailColumns, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupStatus, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.splitContainerControl2.Horizontal = false;
            this.splitContainerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl2.Panel1.Controls.Add(this.groupControl1);
            this.splitContainerControl2.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.splitContainerControl2.SplitterPosition = 260;
            this.splitContainerControl2.Name = "splitContainerControl2";
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Panel1.Controls.Add(this.splitContainerControl2);
            this.splitContainerControl1.Panel2.Controls.Add(this.splitContainerControl3);
            this.splitContainerControl1.SplitterPosition = 260;
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // events
            // 
            this.SmartListTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.SmartListTreeList_FocusedNodeChanged);
            this.SmartListTreeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SmartListTreeList_MouseDown);
            this.FieldTreeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.FieldTreeList_AfterCheckNode);
            this.FieldTreeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FieldTreeList_MouseDown);
            this.FieldTreeList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FieldTreeList_MouseMove);
            this.SmartViewGrid.AllowDrop = true;
            this.SmartViewGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.SmartViewGrid_DragOver);
            this.SmartViewGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.SmartViewGrid_DragDrop);
            this.showFieldTypesToolStripMenuItem.Click += new System.EventHandler(this.showFieldTypesToolStripMenuItem_Click);
            this.hideThisListToolStripMenuItem.Click += new System.EventHandler(this.hideThisListToolStripMenuItem_Click);
            this.hideThisListToolStripMenuItem1.Click += new System.EventHandler(this.hideThisListToolStripMenuItem1_Click);
            this.treeStatus.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeStatus_AfterCheckNode);
            this.buttonRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonRefresh_ItemClick);
            this.buttonRefreshSmartLists.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonRefreshSmartLists_ItemClick);
            this.buttonLogIn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonLogIn_ItemClick);
            this.txtCompany.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.txtCompany_ItemClick);
            this.buttonAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonAbout_ItemClick);
            this.gridView1.ColumnFilterChanged += new System.EventHandler(this.gridView1_ColumnFilterChanged);
            this.gridView1.EndGrouping += new System.EventHandler(this.gridView1_EndGrouping);
            this.gridView1.SelectionChanged += new System.EventHandler(this.gridView1_SelectionChanged);
            this.buttonFilterEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonFilterEditor_ItemClick);
            this.buttonClearFilters.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonClearFilters_ItemClick);
            this.checkViewAutofilter.EditValueChanged += new System.EventHandler(this.checkViewAutofilter_EditValueChanged);
            this.EditorModeItemVisual.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditorModeItem_ItemClick);
            this.EditorModeItemText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditorModeItem_ItemClick);
            this.EditorModeItemVisualText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditorModeItem_ItemClick);
            this.DateModeItemCalendar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DateModeItem_ItemClick);
            this.DateModeItemList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DateModeItem_ItemClick);
            this.checkViewGroupPanel.EditValueChanged += new System.EventHandler(this.checkViewGroupPanel_EditValueChanged);
            this.buttonClearGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonClearGroups_ItemClick);
            this.buttonCollapseAllGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonCollapseAllGroups_ItemClick);
            this.buttonExpandAllGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonExpandAllGroups_ItemClick);
            this.defaultSummariesToolStripMenuItem.Click += new System.EventHandler(this.defaultSummariesToolStripMenuItem_Click);
            this.displayGroupSummaryAreaToolStripMenuItem.Click += new System.EventHandler(this.displayGroupSummaryAreaToolStripMenuItem_Click);
            this.buttonAddCalc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonAddCalc_ItemClick);
            this.buttonAutofitColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonAutofitColumns_ItemClick);
            this.checkViewFindPanel.EditValueChanged += new System.EventHandler(this.checkViewFindPanel_EditValueChanged);
            this.checkViewLists.EditValueChanged += new System.EventHandler(this.checkViewPanels_EditValueChanged);
            this.checkViewColumns.EditValueChanged += new System.EventHandler(this.checkViewPanels_EditValueChanged);
            this.checkViewStatus.EditValueChanged += new System.EventHandler(this.checkViewPanels_EditValueChanged);
            this.buttonCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonCopy_ItemClick);
            this.copyToolStripMenuItem1.Click += new System.EventHandler(this.buttonCopy_ItemClick);
            this.copyValueToolStripMenuItem.Click += new System.EventHandler(this.copyValueToolStripMenuItem_Click);
            this.copyRowToolStripMenuItem.Click += new System.EventHandler(this.copyRowToolStripMenuItem_Click);
            this.buttonSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonSelectAll_ItemClick);
            this.selectAllToolStripMenuItem1.Click += new System.EventHandler(this.buttonSelectAll_ItemClick);
            this.buttonSelectNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonSelectNone_ItemClick);
            this.selectNoneToolStripMenuItem.Click += new System.EventHandler(this.buttonSelectNone_ItemClick);
            this.buttonInvertSelection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonInvertSelection_ItemClick);
            this.buttonZoom100.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonZoom100_ItemClick);
            this.statusZoom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonZoom100_ItemClick);
            this.buttonZoom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonZoom_ItemClick);
            this.buttonAddFavorite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonAddFavorite_ItemClick);
            this.addFavoriteToolStripMenuItem.Click += new System.EventHandler(this.buttonAddFavorite_ItemClick);
            this.buttonEditFavorite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonEditFavorite_ItemClick);
            this.editFavoriteToolStripMenuItem.Click += new System.EventHandler(this.buttonEditFavorite_ItemClick);
            this.buttonDeleteFavorite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonDeleteFavorite_ItemClick);
            this.deleteFavoriteToolStripMenuItem.Click += new System.EventHandler(this.buttonDeleteFavorite_ItemClick);
            this.buttonExportToExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonExportToExcel_ItemClick);
            this.buttonExportToCSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonExportToCSV_ItemClick);
            this.buttonExportToPortraitPDF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonExportToPortraitPDF_ItemClick);
            this.buttonExportToLandscapePDF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonExportToLandscapePDF_ItemClick);
            this.buttonPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonPrint_ItemClick);
            this.buttonPrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonPrintPreview_ItemClick);
            this.FieldTreeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.ReportFieldTreeList_AfterCheckNode);
            this.DetailFieldTreeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.ReportDetailFieldTreeList_AfterCheckNode);
            this.CompaniesTree.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.CompaniesTree_AfterCheckNode);
            this.dateStartDate.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.dateEndDate.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.comboYear.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.cbProfitAndLossDateRangeOption.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.comboPeriodType.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.dateAgingDate.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.checkIncludeZeroBalances.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.checkIncludeNoActivity.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.checkIncludeUnposted.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.checkExcludeFullyPaid.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.checkExcludeCredits.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.comboBudget.EditValueChanged += new System.EventHandler(this.ReportOption_EditValueChanged);
            this.ManagementReportTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ManagementReportTree_MouseDown);
            this.ManagementReportTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ManagementReportTree_MouseMove);
            this.contextMenuManagementReports.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuManagementReports_Opening);
            this.addNoteToolStripMenuItem.Click += new System.EventHandler(this.addNoteToolStripMenuItem_Click);
            this.editNoteToolStripMenuItem.Click += new System.EventHandler(this.editNoteToolStripMenuItem_Click);
            this.deleteNoteToolStripMenuItem.Click += new System.EventHandler(this.deleteNoteToolStripMenuItem_Click);
            this.accountTransactionsToolStripMenuItem.Click += new System.EventHandler(this.accountTransactionsToolStripMenuItem_Click);
            this.buttonGoBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonGoBack_ItemClick);
            // 
            // timer1
            // 
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // SmartView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 760);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.ReminderList);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribbonControl1);
            this.Name = "SmartView";
            this.Ribbon = this.ribbonControl1;
            this.StatusBar = this.ribbonStatusBar1;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = SmartViewProductName;
            this.Load += new System.EventHandler(this.formSmartView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartViewGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartListTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FieldTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ManagementReportTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompaniesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailFieldTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReminderList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
