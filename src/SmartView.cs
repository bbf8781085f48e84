/*
 * Main ribbon window for browsing lists and reports from a SQL Server database. On load it tries
 * the saved server, user and password settings, and shows a login form if any check fails. Once
 * logged in, it fills the list tree; choosing a list or favourite there opens it in the grid.
 * Ticking or dragging fields, ticking statuses, changing filters and changing the record limit all
 * go back through RefreshList, which queries the open list again. `_currentSmartList` is shared by
 * most handlers, with -1 meaning nothing is open. `StaticVar` holds this form so other classes can
 * reach it. The print and export handlers share one header and footer layout and pick between the
 * report tree and the grid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Classes;
using SmartView.Dialogs;
using SmartView.Properties;

namespace SmartView
{
    public partial class SmartView : RibbonForm
    {
        /// <summary>
        /// Created in formSmartView_Load, so it is null until the form has loaded.
        /// ChangeDateFilterMode and txtCompany_ItemClick check for that; the other handlers that
        /// use it do not.
        /// </summary>
        public DataAccess DataObject;
        /// <summary>
        /// FindColumn starts its search at this index, so this many leading grid columns are never
        /// returned by it.
        /// </summary>
        public short NumberOfKeys;
        /// <summary>
        /// Written by SetMaxRecords, which then queries the open list again so the new limit takes
        /// effect.
        /// </summary>
        public int MaxRecords;
        public bool SavingFavorite;
        public GridControl SmartViewGrid;
        public GridView gridView1;
        public ContextMenuStrip contextMenuSmartLists;
        public ToolStripMenuItem addFavoriteToolStripMenuItem;
        public ToolStripMenuItem editFavoriteToolStripMenuItem;
        public ToolStripMenuItem deleteFavoriteToolStripMenuItem;
        public ToolStripSeparator toolStripMenuItem9;
        public ContextMenuStrip contextMenuFields;
        public ContextMenuStrip contextMenuSmartView;
        public ToolStripMenuItem copyToolStripMenuItem1;
        public ToolStripMenuItem selectAllToolStripMenuItem1;
        public ToolStripSeparator toolStripMenuItem10;
        public ToolStripMenuItem selectNoneToolStripMenuItem;
        public ToolStripSeparator toolStripMenuItem16;
        public ToolStripMenuItem defaultSummariesToolStripMenuItem;
        public ToolStripMenuItem displayGroupSummaryAreaToolStripMenuItem;
        public ToolStripMenuItem hideThisListToolStripMenuItem;
        public ToolStripMenuItem hideThisListToolStripMenuItem1;
        public TreeList SmartListTreeList;
        public TreeListColumn FavoriteName;
        public TreeListColumn FieldNameColumn;
        public TreeListColumn FieldTypeColumn;
        public ToolStripMenuItem showFieldTypesToolStripMenuItem;
        public ToolStripSeparator toolStripMenuItem11;
        public RibbonControl ribbonControl1;
        public RibbonPage ribbonPage1;
        public RibbonPageGroup pageFavorites;
        public SplitContainerControl splitContainerControl1;
        public SplitContainerControl splitContainerControl2;
        public GroupControl groupControl3;
        public GroupControl groupControl1;
        public SplitContainerControl splitContainerControl3;
        public GroupControl groupControl4;
        public GroupControl groupColumns;
        public BarButtonItem buttonEditFavorite;
        public RibbonStatusBar ribbonStatusBar1;
        public BarButtonItem buttonDeleteFavorite;
        public BarButtonItem buttonCopy;
        public BarButtonItem buttonSelectAll;
        public BarButtonItem buttonSelectNone;
        public BarButtonItem buttonPrint;
        public BarButtonItem buttonPrintPreview;
        public BarButtonItem buttonExportToExcel;
        public BarButtonItem buttonExportToCSV;
        public BarSubItem buttonPDF;
        public BarButtonItem buttonExportToPortraitPDF;
        public BarButtonItem buttonExportToLandscapePDF;
        public RibbonPageGroup pageEdit;
        public RibbonPageGroup pagePrint;
        public RibbonPageGroup pageExport;
        public RibbonPageGroup pageView;
        public RibbonPage ribbonPage3;
        public BarButtonItem buttonRefresh;
        public BarButtonItem buttonAutofitColumns;
        public RibbonPageGroup pageRefresh;
        public BarStaticItem txtUserId;
        public BarButtonItem buttonLogIn;
        public BarButtonItem buttonFilterEditor;
        public BarButtonItem buttonClearGroups;
        public BarButtonItem buttonCollapseAllGroups;
        public BarButtonItem buttonExpandAllGroups;
        public BarButtonItem buttonClearFilters;
        public RibbonPageGroup pageFilter;
        public TreeList ReminderList;
        public BarButtonGroup buttonGroupEditorMode;
        public BarCheckItem barCheckItem1;
        public BarCheckItem barCheckItem2;
        public BarButtonGroup buttonGroupDateFilterMode;
        public BarCheckItem barCheckItem3;
        public BarCheckItem barCheckItem4;
        public BarStaticItem barStaticItem1;
        public BarSubItem EditorModeList;
        public BarCheckItem EditorModeItemVisual;
        public BarCheckItem EditorModeItemText;
        public BarCheckItem EditorModeItemVisualText;
        public BarSubItem DateFilterModeList;
        public BarCheckItem DateModeItemCalendar;
        public BarCheckItem DateModeItemList;
        public BarButtonItem buttonAddFavorite;
        public BarStaticItem statusTimer;
        public RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        public RepositoryItemComboBox repositoryItemComboBox1;
        public RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        public RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        public BarStaticItem txtCompany;
        public RepositoryItemCheckEdit repositoryItemCheckEdit1;
        public BarEditItem checkViewLists;
        public RepositoryItemCheckEdit checkViewListsEdit;
        public BarEditItem checkViewColumns;
        public RepositoryItemCheckEdit checkViewColumnsEdit;
        public BarEditItem checkViewStatus;
        public RepositoryItemCheckEdit checkViewGroupPanelEdit;
        public BarEditItem checkViewGroupPanel;
        public BarEditItem checkViewFindPanel;
        public RepositoryItemCheckEdit checkViewFindPanelEdit;
        public BarEditItem checkViewAutofilter;
        public RepositoryItemCheckEdit checkViewAutofilterEdit;
        public RepositoryItemCheckEdit checkViewStatusEdit;
        public TreeList FieldTreeList;
        public System.Windows.Forms.Timer timer1;
        public BackstageViewTabItem backstageViewTabItem1;
        public DefaultBarAndDockingController defaultBarAndDockingController1;
        public DefaultLookAndFeel defaultLookAndFeel1;
        public BarButtonItem buttonInvertSelection;
        public BarButtonItem buttonAbout;
        public RibbonPageGroup pageAbout;
        public TableLayoutPanel tableLayoutPanel1;
        public GroupControl groupStatus;
        public RibbonPageGroup pageFilterMain;
        public RibbonPageGroup pageGroups;
        public ImageCollection SmallToolbarImageCollection;
        public ImageCollection LargeToolbarImageCollection;
        public ImageCollection ListIconCollection;
        public TreeList treeStatus;
        public TreeListColumn StatusNameColumn;
        public RibbonPage pageActions;
        public RibbonPageGroup pagegroupGoTo;
        public BarButtonItem buttonRefreshSmartLists;
        public RibbonPageGroup pageSmartListBuilder;
        public BarButtonItem buttonAddCalc;
        public RibbonPageGroup pageCalc;
        public GroupControl groupOptions;
        public GroupControl groupCompanies;
        public TreeList ManagementReportTree;
        public CheckEdit cbProfitAndLossDateRangeOption;
        public TreeList CompaniesTree;
        public TreeListColumn LevelsTreeLevelColumn;
        public GroupControl groupBudgets;
        public DevExpress.Utils.ToolTipController toolTipController1;
        public ContextMenuStrip contextMenuManagementReports;
        public ToolStripMenuItem addNoteToolStripMenuItem;
        public ToolStripMenuItem editNoteToolStripMenuItem;
        public ToolStripMenuItem deleteNoteToolStripMenuItem;
        public DevExpress.XtraGrid.Views.Grid.GridView DetailGridView;
        public GroupControl groupDetailColumns;
        public TreeList DetailFieldTreeList;
        public TreeListColumn treeListColumn1;
        public ToolStripMenuItem copyValueToolStripMenuItem;
        public ToolStripMenuItem copyRowToolStripMenuItem;
        public ToolStripSeparator toolStripMenuItem2;
        public ToolStripSeparator toolStripMenuItem1;
        public ToolStripMenuItem accountTransactionsToolStripMenuItem;
        public RepositoryItemTrackBar repositoryItemTrackBar1;
        public BarEditItem sliderZoom;
        public BarButtonItem buttonZoom;
        public RibbonPageGroup pageZoom;
        public BarButtonItem buttonZoom100;
        public RepositoryItemZoomTrackBar repositoryItemZoomTrackBar1;
        public BarStaticItem txtSelectedRecords;
        public BarButtonItem statusZoom;
        public BarButtonItem statusRecords;

        /// <summary>
        /// Index of the tableLayoutPanel1 row holding the status group. Row 0 holds the columns
        /// group and row 1 the details, as arranged by ArrangePanels.
        /// </summary>
        private const int StatusPanel = 2;
        private const string SmartViewProductName = "SmartView";
        /// <summary>
        /// A login with this name skips the registration check and the user check in
        /// formSmartView_Load.
        /// </summary>
        private const string SystemAdmin = "sa";

        /// <summary>
        /// Hit info from the last mouse press on the field tree. FieldTreeList_MouseMove clears it
        /// once a drag starts, so one press starts at most one drag.
        /// </summary>
        private TreeListHitInfo _dragStartHitInfo;
        /// <summary>
        /// Rebuilt from the ticked statuses in treeStatus_AfterCheckNode before the list is queried
        /// again.
        /// </summary>
        private string _tableSql;
        /// <summary>
        /// Number of the list shown in the grid, or -1 when none is open. Several handlers return
        /// early on -1.
        /// </summary>
        private int _currentSmartList = -1;
        /// <summary>
        /// Takes the grid's active filter string in RefreshList when the grid has no columns left
        /// to save a layout from.
        /// </summary>
        private string _currentFilter;
        /// <summary>
        /// Matched against favourite node Tags in CreateGridPrintLink to put the favourite's name
        /// in the print heading.
        /// </summary>
        private int _currentFavoriteNumber;
        private string _sqlScript;
        private string _filterClause;
        /// <summary>
        /// While true, gridView1_ColumnFilterChanged does not query the list again.
        /// </summary>
        private bool _disableFilters;
        /// <summary>
        /// Set in Login from DataObject and used there to build `_gridConnection`.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Created, but not opened, in Login.
        /// </summary>
        private SqlConnection _gridConnection;

        /// <summary>
        /// Node under the mouse at the last press on the list tree. It may be null, and it stays
        /// set until the next press.
        /// </summary>
        private TreeListNode _clickNode;
        private string _gotoFilter;
        private ColumnSortOrder _tempSortOrder;
        private string _tempSortColumn;

        /// <summary>
        /// Default file name in the export dialogs, and the print heading when the open list has no
        /// node in the tree.
        /// </summary>
        private string _viewName = "SmartView";
        private string _itemName = Constants.DefaultItemName;

        /// <summary>
        /// Set in the constructor and again in formSmartView_Load. formSmartView_Load also reaches
        /// DataObject through it.
        /// </summary>
        public static SmartView StaticVar;

        private System.ComponentModel.IContainer components;
        private SplashScreenManager splashScreenManager1;
        public RepositoryItemLookUpEdit repositoryItemLookUpEdit2;
        public RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        public BarButtonItem buttonGoBack;

        /// <summary>
        /// Last mode chosen by ChangeDateFilterMode. It is stored even when no data object exists
        /// yet.
        /// </summary>
        private FilterPopupMode _dateFilterMode = FilterPopupMode.DateSmart;

        public SmartView()
        {
            InitializeComponent();
            StaticVar = this;

            // Registers these two functions with CriteriaOperator so filter expressions can call
            // them. The registration is static, not tied to this grid.
            CriteriaOperator.RegisterCustomFunction(new GetMonthStr());
            CriteriaOperator.RegisterCustomFunction(new GetDayOfWeekStr());
            InitializeRibbon();

            // The print buttons test this tree's Visible flag to choose between the report and the
            // grid, so it starts hidden.
            ManagementReportTree.Visible = false;

            // Slider edits arrive at ChangeZoom(object, EventArgs), which casts the sender to
            // TrackBarControl.
            repositoryItemZoomTrackBar1.EditValueChanged += ChangeZoom;

            statusRecords.Visibility = BarItemVisibility.OnlyInRibbon;

            // Each control placed in the options group is stretched to fill it.
            foreach (Control control in groupOptions.Controls)
            {
                control.Dock = DockStyle.Fill;
            }

        }


        ///<summary>Set the ribbon as it starts: no list is open, so the list buttons are disabled</summary>
        public void InitializeRibbon()
        {
            EnableRibbonButtons(false);
            EnableFavoriteButtons(false);
            pageGroups.Visible = false;
            ribbonControl1.SelectedPage = ribbonPage1;
        }

        ///<summary>Location that centres a window of the given size on this window</summary>
        public Point GetWindowLocation(int width, int height)
        {
            // Centres a window of the given size on this one using integer division. For this
            // window at (100,50) sized 1000x800 and a 400x300 window: (100+300, 50+250) =
            // (400,300). A window larger than this one gets a location above or left of it.
            return new Point(Location.X + (Width - width) / 2, Location.Y + (Height - height) / 2);
        }

        /// <summary>
        /// Any sender that is not a TrackBarControl is ignored. Columns are not refitted here, so
        /// dragging the slider only rescales fonts.
        /// </summary>
        public void ChangeZoom(object sender, EventArgs e)//this is for when you change zoom with the zoom slider
        {
            var slider = sender as TrackBarControl;
            if (slider != null)
                ChangeZoom(slider.Value, false);
        }

        public void ChangeZoom(int zoomPercent, bool resizeColumns)//this is to change to a specific zoom % e.g. 100%
        {
            // The caption changes for every list type, even for one that the switch below leaves
            // alone.
            this.statusZoom.Caption = string.Format("{0}%", zoomPercent);
            // Scales the 8.25 point base size by the percentage: 150% gives 8.25 * 150 / 100 =
            // 12.375 points.
            var size = (float)(8.25 * zoomPercent / 100);
            switch (DataObject.GetListType(_currentSmartList))//change sizes of fonts for each type of list
            {
                // Grid-based lists resize the grid headers, rows and both side trees. Columns are
                // refitted only when resizeColumns is true.
                case Enums.ListType.SmartList:
                case Enums.ListType.PmTrialBalance:
                case Enums.ListType.RmTrialBalance:
                    var newFont = new Font(this.gridView1.Appearance.Row.Font.Name, size);
                    this.gridView1.Appearance.HeaderPanel.Font = newFont;
                    this.gridView1.Appearance.Row.Font = newFont;
                    this.SmartListTreeList.Font = newFont;
                    this.SmartListTreeList.Appearance.Row.Font = newFont;
                    this.FieldTreeList.Appearance.Row.Font = newFont;
                    if (resizeColumns)
                        this.gridView1.BestFitColumns();
                    break;
                // Balance sheet and profit-and-loss reports scale the report tree instead, using
                // the report tree's own font family. No columns are fitted.
                case Enums.ListType.BalanceSheet:
                case Enums.ListType.ProfitAndLoss:
                    newFont = new Font(this.ManagementReportTree.Font.Name, size);
                    this.ManagementReportTree.Appearance.Row.Font = newFont;
                    this.SmartListTreeList.Appearance.Row.Font = newFont;
                    this.FieldTreeList.Appearance.Row.Font = newFont;
                    break;
            }
        }

        /// <summary>
        /// Pairs with CloseWaitForm on the same splash manager. RefreshList shows the wait form but
        /// does not close it itself.
        /// </summary>
        public void ShowWaitForm()
        {
            this.splashScreenManager1.ShowWaitForm();
        }

        public void CloseWaitForm()
        {
            this.splashScreenManager1.CloseWaitForm();
        }

        public void SetTheme()
        {
            // A blank or "Default" Theme setting gives the Office 2013 skin and "Christmas" gives
            // the Xmas 2008 Blue skin. Any other value is passed on as a skin name as it stands.
            var theme = ConfigSettings.ReadSetting("Theme").Trim();
            switch (theme)
            {
                case "Default":
                case "":
                    this.defaultLookAndFeel1.LookAndFeel.SetSkinStyle("Office 2013");
                    break;
                case "Christmas":
                    this.defaultLookAndFeel1.LookAndFeel.SetSkinStyle("Xmas 2008 Blue");
                    break;
                default:
                    this.defaultLookAndFeel1.LookAndFeel.SetSkinStyle(theme);
                    break;
            }
            this.Refresh();
        }

        ///<summary>Load Login screen when SmartView is started</summary>
        public void formSmartView_Load(object sender, EventArgs e)
        {
            // Becomes true only once one of the two password attempts below connects.
            var bConnectionValid = false;

            pageActions.Visible = false;

            SetTheme();

            DataObject = new DataAccess();
            StaticVar = this;

            //see if password has been saved
            var strPassword = ConfigSettings.ReadSetting("Password");     

            // With no saved password, every check is skipped and the login form below is shown.
            if ((!string.IsNullOrWhiteSpace(strPassword)))//if we have the password
            {
                var serverName = ConfigSettings.ReadSetting("Server");
                var networkId = ConfigSettings.ReadSetting("User");

                // First tries the encrypted form of the saved password as the SQL password.
                DataObject.Initialise(serverName, networkId, DataAccess.Encrypt(strPassword));

                if (!DataObject.IsSqlConnectionValid(false))//check encrypted password works
                {
                    // If the encrypted form fails, it tries the saved password exactly as stored.
                    DataObject.Initialise(serverName, networkId, strPassword);

                    if (DataObject.IsSqlConnectionValid(false))//check unencrypted password works
                    {
                        bConnectionValid = true;
                        // After the plain password works, the SQL password is changed to its
                        // encrypted form. The connection is then set up with that form, and the UI
                        // thread pauses for five seconds. If the change fails, the connection
                        // keeps the plain password and loading still goes on.
                        if (StaticVar.DataObject.ChangeUserPasswordInSQL(networkId, DataAccess.Encrypt(strPassword), strPassword))//change password in sql
                        {
                            DataObject.Initialise(serverName, networkId, DataAccess.Encrypt(strPassword));
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                }
                else
                {
                    bConnectionValid = true;
                }

                if (bConnectionValid)
                {
                    // Missing database objects end loading with a message and no login form.
                    if (!DataObject.IsSmartViewInstalled())//if SmartView has not been correctly installed
                    {
                        MessageBox.Show("SmartView has not been installed on the database.");
                        return;
                    }

                    // Registration is checked for every login except sa. A failed check ends
                    // loading without showing the login form.
                    if (networkId != SystemAdmin && !DataObject.IsRegistrationValid())//if not sa and SmartView is not registered
                        return;

                    // A non-sa login that is not a SmartView user, or a default company that fails
                    // to load, falls through to the login form.
                    if (networkId == SystemAdmin || DataObject.IsSmartViewUser(networkId))//if user is sa or a SmartView user
                    {
                        if (DataObject.LoadDefaultCompany())
                        {
                            splashScreenManager1.ShowWaitForm();

                            // Login must come first, because it builds the connection string and
                            // data connection that the following loads use.
                            Login();
                            DataObject.LoadConnectors();
                            DataObject.AddCustomExportFormats();
                            LoadSmartLists();

                            splashScreenManager1.CloseWaitForm();
                            return;
                        }
                    }
                }
            }
            // Reached whenever the saved settings do not lead to a finished login. The form is
            // placed by hand at the centre of this window and shown without blocking, so loading
            // ends with the main window behind it.
            var formLogin = new LoginForm { StartPosition = FormStartPosition.Manual }; //will be set programmatically
            formLogin.Location =  GetWindowLocation(formLogin.Width, formLogin.Height);
            formLogin.Activate();
            formLogin.Show();
            formLogin.Focus();
            formLogin.DefaultValues();
        }

        public void Login()
        {
            try
            {
                // If any of these steps throws, the error dialog shows its source, message and
                // stack trace. Values set by an earlier login are kept for whatever did not get
                // reassigned.
                _connectionString = DataObject.GetConnectionString();
                _gridConnection = new SqlConnection(_connectionString);
                DataObject.CreateDataConnection(_connectionString);
            }
            catch (Exception e)
            {
                var errorDialog = new ErrorDialog();
                errorDialog.Activate();
                errorDialog.Show();
                errorDialog.DisplayError(e.Source, e.Message, e.StackTrace);
            }
        }

        ///<summary>Load all SmartView smart lists</summary>
        public void LoadSmartLists()
        {
            try
            {
                // Shows the user id and adds the company name to the company combo, then fills the
                // tree through DataObject.
                this.txtUserId.Caption = DataObject.GetUserId();
                repositoryItemComboBox1.Items.Add(DataObject.GetCompanyName());
                DataObject.LoadSmartLists(SmartListTreeList);
                // Orders the tree by its FavoriteName column, ascending, between BeginSort and
                // EndSort so the sort is applied once.
                SmartListTreeList.BeginSort();
                SmartListTreeList.Columns["FavoriteName"].SortOrder = System.Windows.Forms.SortOrder.Ascending;
                SmartListTreeList.EndSort();
                pageSmartListBuilder.Visible = DataObject.SmartListBuilderInstalled;
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        ///<summary>Search for column name</summary>
        ///<param name="findColumnNumber">Visible index of the column you're looking for</param>
        ///<param name="groupColumn">If this column is grouped in the grid</param>
        ///<returns>Field Name of the sought column</returns>
        public string FindColumn(int findColumnNumber, bool groupColumn)
        {
            // Walks collection indexes from NumberOfKeys up. With NumberOfKeys 2 and six columns,
            // only columns 2 to 5 are examined.
            for (var i = NumberOfKeys; i < gridView1.Columns.Count; i++)
            {
                // groupColumn true looks only at grouped columns (GroupIndex not -1); false looks
                // only at ungrouped ones.
                if ((groupColumn && gridView1.Columns[i].GroupIndex != -1)
                    || (!groupColumn && gridView1.Columns[i].GroupIndex == -1))
                {
                    // Returns the field name of the first matching column whose visible position
                    // equals the one sought. If none matches, the empty string is returned.
                    if (gridView1.Columns[i].VisibleIndex == findColumnNumber)
                    {
                        return gridView1.Columns[i].FieldName;
                    }
                }
            }
            return string.Empty;
        }

        public void ChangeDateFilterMode(FilterPopupMode filterMode)
        {
            _dateFilterMode = filterMode;

            if (DataObject == null)
                return;
            // Goes through the open list's sort items and skips any whose column index is
            // negative.
            for (int i = 0, num = DataObject.GetSortItemCount(); i < num; i++)
            {
                int columnIndex = DataObject.GetSortItemColumnIndex(i);
                if (columnIndex >= 0)
                {
                    string fieldName = DataObject.GetColumnName(columnIndex);
                    // Only DateTime fields change their popup. Each is found in the grid by the
                    // column name from DataObject.
                    if (DataObject.GetFieldType(columnIndex) == Enums.FieldType.DateTime)
                    {
                        gridView1.Columns[fieldName].OptionsFilter.FilterPopupMode = filterMode;
                    }
                }
            }
        }

        ///<summary>Set the grid summary totals for currency columns</summary>
        public void DefaultSummaries()
        {
            try
            {
                // Group summaries are rebuilt from nothing each time. Column footer summaries are
                // only overwritten on the money columns below.
                gridView1.GroupSummary.Clear();
                var nodes = FieldTreeList.Nodes;
                var descriptionColumn = FieldTreeList.Columns["FieldNameColumn"];
                // Nodes holds the tree's top-level field nodes only. Each node's Tag is the field
                // number and its display text is the grid column's name.
                foreach (TreeListNode node in nodes)
                {
                    if (node.Checked)
                    {
                        var fieldNumber = Convert.ToInt32(node.Tag);
                        var displayedColumnName = node.GetDisplayText(descriptionColumn);
                        if (DataObject.GetFieldType(fieldNumber) == Enums.FieldType.Money)
                        {
                            var format = DataObject.GetFormat(fieldNumber);
                            // Each ticked money field gets a Sum in the group footers and a Sum in
                            // its column footer, both with the field's display format.
                            gridView1.GroupSummary.Add(DevExpress.Data.SummaryItemType.Sum, displayedColumnName, gridView1.Columns[displayedColumnName], format);
                            gridView1.Columns[displayedColumnName].SummaryItem.FieldName = displayedColumnName;
                            gridView1.Columns[displayedColumnName].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            gridView1.Columns[displayedColumnName].SummaryItem.DisplayFormat = format;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        ///<summary>Change max number of records to show in grid</summary>
        public void SetMaxRecords(int maxRecords)
        {
            // RefreshList(true) keeps the column order while querying again with the new limit.
            MaxRecords = maxRecords;
            RefreshList(true);
        }

        ///<summary>Query the open list again, keeping its filter, sorting, groups and summaries</summary>
        ///<param name="saveColumns">Keep the grid's column order too</param>
        public void RefreshList(bool saveColumns)
        {
            // Reports are built again from their options instead of a list query.
            if (DataObject.GetListType(_currentSmartList) != Enums.ListType.SmartList)
            {
                // Lists of any type other than SmartList go through RefreshReport and skip the
                // grid steps below.
                RefreshReport();
                return;
            }
            // After a failed load the grid holds no columns: the layout saved before it is kept,
            // and the columns come back from the emptied table for GetFilterClause to read.
            if (gridView1.Columns.Count > 0)
                SaveTempSettings(_currentSmartList, saveColumns);
            else
            {
                _currentFilter = gridView1.ActiveFilterString;
                gridView1.PopulateColumns();
            }
            // The wait form opens here before DisplayList queries the list; this method does not
            // close it.
            splashScreenManager1.ShowWaitForm();
            DisplayList(_currentSmartList, 0, string.Empty);
        }

        ///<summary>Put the logo named by the Logo setting in the print document</summary>
        ///<returns>Whether a logo was added</returns>
        public bool AddLogoToPrintDocument(PrintableComponentLink link)
        {
            // A blank Logo setting, or a path to a file that does not exist, adds nothing and
            // returns false, leaving the header's logo slot empty.
            var logoFile = ConfigSettings.ReadSetting("Logo");
            if (string.IsNullOrWhiteSpace(logoFile) || !System.IO.File.Exists(logoFile))
                return false;

            // Each link here is new, so the logo is the link's first image, which the "[Image 0]"
            // header entry refers to.
            link.Images.Add(Image.FromFile(logoFile));
            return true;
        }

        ///<summary>Page header with the logo, the report heading and the company; footer with the date and page numbers</summary>
        public void CreateHeaderFooter(PageHeaderFooter pageHeaderFooter, string reportHeading, bool logoAdded)
        {
            // Cleared first, so calling this again on the same header and footer replaces their
            // entries rather than adding more. The three entries fill the left, centre and right
            // slots.
            pageHeaderFooter.Header.Content.Clear();
            pageHeaderFooter.Header.Content.AddRange(new[] { logoAdded ? "[Image 0]" : string.Empty, reportHeading, DataObject.CurrentCompanyName });
            pageHeaderFooter.Footer.Content.Clear();
            // The bracketed entries are page-info placeholders that the printing system fills in
            // for each page: the print date and "page of pages".
            pageHeaderFooter.Footer.Content.AddRange(new[] { "[Date Printed]", string.Empty, "[Page # of Pages #]" });
        }

        ///<summary> Print the management report</summary>
        public void PrintManagementReport(bool preview)
        {
            try
            {
                // The check is made on the grid control even though the report tree is what gets
                // printed.
                if (!SmartViewGrid.IsPrintingAvailable)
                {
                    MessageBox.Show("Cannot print", "Error");
                    return;
                }

                var printSystem = new PrintingSystem();
                var reportComponentLink = new PrintableComponentLink();
                reportComponentLink.Component = ManagementReportTree;

                var logoAdded = AddLogoToPrintDocument(reportComponentLink);

                var pageHeaderFooter = reportComponentLink.PageHeaderFooter as PageHeaderFooter;
                var favoriteNameColumn = SmartListTreeList.Columns["FavoriteName"];
                // A favourite node (level 2) heads the page as "List - Favourite", for example
                // "Balance Sheet - Q1". Any other level uses its own name. A missing focused node
                // throws here, and the catch below reports it.
                var reportHeading = SmartListTreeList.FocusedNode.Level == 2
                    ? $"{SmartListTreeList.FocusedNode.ParentNode.GetDisplayText(favoriteNameColumn)} - {SmartListTreeList.FocusedNode.GetDisplayText(favoriteNameColumn)}"
                    : SmartListTreeList.FocusedNode.GetDisplayText(favoriteNameColumn);
                if (pageHeaderFooter != null) CreateHeaderFooter(pageHeaderFooter, reportHeading, logoAdded);
                reportComponentLink.Landscape = true;

                // Generate a presentation's pages.
                reportComponentLink.CreateDocument(printSystem);
                // Scales the document so every column fits across one page width.
                printSystem.Document.AutoFitToPagesWidth = 1;

                if (preview)
                {
                    printSystem.PreviewRibbonFormEx.Icon = Resources.print_preview;
                    printSystem.PreviewRibbonFormEx.PrintControl.ShowPageMargins = false;
                    // The preview's ribbon is taken before the preview opens and is restyled by
                    // CustomiseRibbon once it is shown.
                    var ribbon = printSystem.PreviewRibbonFormEx.RibbonControl;
                    reportComponentLink.ShowRibbonPreview(defaultLookAndFeel1.LookAndFeel);
                    CustomiseRibbon(ribbon.SelectedPage);
                    ribbon.Refresh();
                }
                else
                {
                    // Shows the print dialog instead of a preview.
                    reportComponentLink.PrintDlg();
                }
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        ///<summary>Picking a list opens it; picking a favourite opens its list with the favourite</summary>
        public void SmartListTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Level 0 nodes open nothing. Level 1 nodes are lists, whose Tag is the list number.
            // Level 2 nodes are favourites: their Tag is the favourite number and their parent's
            // Tag is the list number.
            if (e.Node == null || e.Node.Level == 0)
                return;

            // The edit and delete favourite buttons are only enabled while a favourite node is
            // focused.
            EnableFavoriteButtons(e.Node.Level == 2);
            if (e.Node.Level == 1)
                DisplaySmartList(Convert.ToInt32(e.Node.Tag), 0);
            else
                DisplaySmartList(Convert.ToInt32(e.Node.ParentNode.Tag), Convert.ToInt32(e.Node.Tag));
        }

        ///<summary>Remember the node under the mouse for the list tree's context menu</summary>
        public void SmartListTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Null when the press lands on empty space. GetFavoriteNode then falls back to the
            // focused node.
            _clickNode = SmartListTreeList.CalcHitInfo(e.Location).Node;
        }

        ///<summary>Ticking a field adds its column to the list, unticking removes it</summary>
        public void FieldTreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // With no list open there is no grid layout to change, so ticks only change the tree.
            if (_currentSmartList == -1)
                return;

            // An unticked field's column leaves the grid first, so the saved layout no longer holds it.
            var column = gridView1.Columns[e.Node.GetDisplayText(FieldNameColumn)];
            if (!e.Node.Checked && column != null)
                gridView1.Columns.Remove(column);
            // The column order is saved after any removal, so the saved order leaves the unticked
            // field out.
            SaveTempColumnOrder(_currentSmartList);
            // A newly ticked field joins the list's sort items with a column index of -1, no sort
            // order and no summary.
            if (e.Node.Checked)
                DataObject.AddSortItem(_currentSmartList, Convert.ToInt32(e.Node.Tag), -1, (short)ColumnSortOrder.None, (short)DevExpress.Data.SummaryItemType.None);
            // The column order was saved just above, so RefreshList runs with saveColumns false.
            RefreshList(false);
        }

        ///<summary>Start dragging a field from the field list</summary>
        public void FieldTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            _dragStartHitInfo = FieldTreeList.CalcHitInfo(e.Location);
        }

        public void FieldTreeList_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only with the left button held, from a press that landed on a node,
            // and only for an unticked field. A field already in the grid cannot be dropped again.
            if (e.Button == MouseButtons.Left && _dragStartHitInfo != null && _dragStartHitInfo.Node != null && !_dragStartHitInfo.Node.Checked)
            {
                FieldTreeList.DoDragDrop(_dragStartHitInfo.Node, DragDropEffects.Copy);
                _dragStartHitInfo = null;
            }
        }

        public void SmartViewGrid_DragOver(object sender, DragEventArgs e)
        {
            // Only a dragged tree node is accepted, and it is shown as a copy.
            e.Effect = e.Data.GetDataPresent(typeof(TreeListNode)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        ///<summary>A field dropped on the grid is ticked, which adds its column</summary>
        public void SmartViewGrid_DragDrop(object sender, DragEventArgs e)
        {
            var node = (TreeListNode)e.Data.GetData(typeof(TreeListNode));
            // The tick is set in code, and the check handler is then called directly, since that
            // handler is what adds the column and queries again.
            node.Checked = true;
            FieldTreeList_AfterCheckNode(FieldTreeList, new NodeEventArgs(node));
        }

        public void showFieldTypesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item toggles its own tick, and the field type column follows it.
            showFieldTypesToolStripMenuItem.Checked = !showFieldTypesToolStripMenuItem.Checked;
            FieldTypeColumn.Visible = showFieldTypesToolStripMenuItem.Checked;
        }

        public void hideThisListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unticks the ribbon check that ArrangePanels reads for the lists panel.
            checkViewLists.EditValue = false;
        }

        public void hideThisListToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Unticks the ribbon check that ArrangePanels reads for the columns panel.
            checkViewColumns.EditValue = false;
        }

        ///<summary>Ticking a status queries the list again from the matching views</summary>
        public void treeStatus_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // The table query is rebuilt from the ticked statuses before querying again with the
            // column order kept.
            _tableSql = DataObject.GetTableSql(_currentSmartList, treeStatus, true);
            RefreshList(true);
        }

        public void buttonRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            RefreshList(true);
        }

        public void buttonRefreshSmartLists_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The rebuilt tree leaves no node focused: the shown list's node gets the focus back
            // without opening the list again, as report printing heads its pages from it.
            var focused = SmartListTreeList.FocusedNode;
            LoadSmartLists();
            // The handler is detached so that setting the focus does not open the list again, then
            // attached again afterwards.
            SmartListTreeList.FocusedNodeChanged -= SmartListTreeList_FocusedNodeChanged;
            // Finds the first node whose level, first-column text and parent's text match the old
            // focused node. Root nodes match on their null parents. Two same-named nodes under the
            // same parent resolve to the first one.
            SmartListTreeList.FocusedNode = focused == null ? null : SmartListTreeList.GetNodeList().FirstOrDefault(n => n.Level == focused.Level
                && n.GetDisplayText(0) == focused.GetDisplayText(0) && n.ParentNode?.GetDisplayText(0) == focused.ParentNode?.GetDisplayText(0));
            SmartListTreeList.FocusedNodeChanged += SmartListTreeList_FocusedNodeChanged;
        }

        public void buttonLogIn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same placement as the login form in formSmartView_Load. It opens without blocking,
            // so the current session stays as it is until that form acts.
            var formLogin = new LoginForm { StartPosition = FormStartPosition.Manual };
            formLogin.Location = GetWindowLocation(formLogin.Width, formLogin.Height);
            formLogin.Show();
            formLogin.DefaultValues();
        }

        ///<summary>A click on the company in the status bar offers the user's companies</summary>
        public void txtCompany_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Does nothing before loading has created DataObject, or when the user has no
                // companies.
                if (DataObject == null || DataObject.GetNumberOfCompanies() == 0)
                    return;

                var selectCompanyDialog = new SelectCompanyDialog();
                selectCompanyDialog.DisplayCompanies();
                selectCompanyDialog.Show();
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        public void buttonAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Shows the product name and the application's product version.
            MessageBox.Show(string.Format("{0}\nVersion {1}", SmartViewProductName, Application.ProductVersion), "About " + SmartViewProductName);
        }

        ///<summary>The favourite node a menu item or button acts on: the right-clicked node, or the focused one</summary>
        private TreeListNode GetFavoriteNode(object sender)
        {
            // Context menu items act on the right-clicked node when there is one. Ribbon buttons,
            // and menus opened over empty space, act on the focused node.
            var node = sender is ToolStripMenuItem && _clickNode != null ? _clickNode : SmartListTreeList.FocusedNode;
            // Only favourite nodes (level 2) are returned. Callers do nothing on null.
            return node != null && node.Level == 2 ? node : null;
        }

        ///<summary>Saves the open list's view as a new favourite under the list</summary>
        public void buttonAddFavorite_ItemClick(object sender, EventArgs e)
        {
            if (_currentSmartList == -1)
                return;

            try
            {
                // Favourite number 0 opens the dialog for a new favourite of the open list, with
                // an empty name.
                var favoriteDialog = new FavoriteDialog(0, _currentSmartList, string.Empty);
                if (favoriteDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK, the new node goes under the open list's node, with the trimmed name
                    // and the number the dialog reports. The list node is then expanded to show
                    // it. A list node that cannot be found throws, and the catch shows it.
                    var smartlistNode = DataObject.FindSmartList(SmartListTreeList, _currentSmartList);
                    DataObject.AddFavoriteNode(SmartListTreeList, smartlistNode, favoriteDialog.txtName.Text.Trim(), favoriteDialog.FavoriteNumber);
                    smartlistNode.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        public void buttonEditFavorite_ItemClick(object sender, EventArgs e)
        {
            var node = GetFavoriteNode(sender);
            if (node == null)
                return;

            try
            {
                var favoriteNumber = Convert.ToInt32(node.Tag);
                // Locked favourites are refused before the dialog opens.
                if (DataObject.IsFavoriteLocked(favoriteNumber))
                {
                    MessageBox.Show("This favorite is locked and cannot be changed.");
                    return;
                }

                // The dialog gets the favourite's number, its list's number and its current name.
                // On OK, only the node's text is updated here, to the trimmed name.
                var favoriteDialog = new FavoriteDialog(favoriteNumber, Convert.ToInt32(node.ParentNode.Tag), node.GetDisplayText(FavoriteName));
                if (favoriteDialog.ShowDialog(this) == DialogResult.OK)
                    node.SetValue(FavoriteName, favoriteDialog.txtName.Text.Trim());
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        public void buttonDeleteFavorite_ItemClick(object sender, EventArgs e)
        {
            var node = GetFavoriteNode(sender);
            if (node == null)
                return;

            // Nothing happens unless the user answers Yes.
            if (MessageBox.Show(string.Format("Delete the favorite {0}?", node.GetDisplayText(FavoriteName)), SmartViewProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            try
            {
                // The database delete runs first, so if it throws, the node stays in the tree.
                DataObject.DeleteFavorite(Convert.ToInt32(node.Tag));
                node.ParentNode.Nodes.Remove(node);
                // The removed node was the one acted on, so the favourite buttons are disabled.
                EnableFavoriteButtons(false);
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        ///<summary>Asks for a file name, then writes the grid to it</summary>
        private void ExportGrid(string filter, Action<string> export)
        {
            try
            {
                // The dialog suggests `_viewName` as the file name and is disposed afterwards.
                // Cancelling writes nothing, and any exception from the export is shown through
                // DataObject.
                using (var saveFileDialog = new SaveFileDialog { Filter = filter, FileName = _viewName })
                {
                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                        export(saveFileDialog.FileName);
                }
            }
            catch (Exception e)
            {
                DataObject.DisplayError(e);
            }
        }

        public void buttonExportToExcel_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The grid's own export writes the grid to the file name chosen in ExportGrid.
            ExportGrid("Excel Workbook (*.xlsx)|*.xlsx", gridView1.ExportToXlsx);
        }

        public void buttonExportToCSV_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportGrid("CSV (*.csv)|*.csv", gridView1.ExportToCsv);
        }

        public void buttonExportToPortraitPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            // PDF output goes through the same print link as printing, so it carries the same
            // header and footer.
            ExportGrid("PDF (*.pdf)|*.pdf", fileName => ExportToPdf(fileName, false));
        }

        public void buttonExportToLandscapePDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportGrid("PDF (*.pdf)|*.pdf", fileName => ExportToPdf(fileName, true));
        }

        ///<summary>The grid as shown, with the page header and footer of a printed list</summary>
        public PrintableComponentLink CreateGridPrintLink(bool landscape)
        {
            // Each call builds a new printing system and link, so settings never carry over from
            // one print or export to the next.
            var link = new PrintableComponentLink(new PrintingSystem()) { Component = SmartViewGrid, Landscape = landscape };
            var pageHeaderFooter = link.PageHeaderFooter as PageHeaderFooter;
            // The heading names the list shown in the grid, and its favourite: "List - Favourite".
            var listNode = DataObject.FindSmartList(SmartListTreeList, _currentSmartList);
            // Looks in the list node's children for the favourite whose Tag matches
            // `_currentFavoriteNumber`.
            var favoriteNode = listNode?.Nodes.Cast<TreeListNode>().FirstOrDefault(node => Convert.ToInt32(node.Tag) == _currentFavoriteNumber);
            // No list node gives `_viewName`, and no matching favourite gives the list name alone.
            // Both found gives, for example, "Customers - Open".
            var heading = listNode == null ? _viewName : favoriteNode == null ? listNode.GetDisplayText(FavoriteName)
                : $"{listNode.GetDisplayText(FavoriteName)} - {favoriteNode.GetDisplayText(FavoriteName)}";
            if (pageHeaderFooter != null) CreateHeaderFooter(pageHeaderFooter, heading, AddLogoToPrintDocument(link));
            // The document is built before returning, so callers can print, preview or export
            // right away.
            link.CreateDocument();
            return link;
        }

        public void ExportToPdf(string fileName, bool landscape)
        {
            CreateGridPrintLink(landscape).ExportToPdf(fileName);
        }

        ///<summary>Writes the grid as delimited text with the custom export format's delimiter, quotes around text values and formatting</summary>
        public void ExportToCustomFormat(string fileName, string formatId)
        {
            // The format id picks the delimiter, whether to quote text, and whether to write
            // display text or raw values.
            DataObject.GetCustomExportSettings(formatId, out var delimiter, out var useQuotes, out var useFormatting);
            // Grouped columns come first, followed by the visible ones, in their shown order.
            var columns = gridView1.GroupedColumns.Cast<GridColumn>().Concat(gridView1.VisibleColumns.Cast<GridColumn>()).ToList();
            // Quotes a value only when quoting is on and the value counts as text. Inner quotes
            // are doubled, so He said "hi" becomes "He said ""hi""".
            string Text(string value, bool quoted) => useQuotes && quoted ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
            // The header line holds the column captions, which are always quoted when quoting is
            // on.
            var lines = new System.Collections.Generic.List<string> { string.Join(delimiter, columns.Select(column => Text(column.Caption, true))) };
            // Only data rows are written: group rows and rows hidden by the filter are not.
            for (var rowHandle = 0; rowHandle < gridView1.DataRowCount; rowHandle++)
                lines.Add(string.Join(delimiter, columns.Select(column => Text(useFormatting ? gridView1.GetRowCellDisplayText(rowHandle, column)
                    : Convert.ToString(gridView1.GetRowCellValue(rowHandle, column)), useFormatting || column.ColumnType == typeof(string)))));
            System.IO.File.WriteAllLines(fileName, lines);
        }

        public void CustomExportFormat_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each custom format's ribbon item carries its format id in Tag.
            ExportGrid("Text (*.txt)|*.txt|All files (*.*)|*.*", fileName => ExportToCustomFormat(fileName, e.Item.Tag.ToString()));
        }

        ///<summary>Prints the report shown, or the grid</summary>
        public void buttonPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A visible report tree means a report is shown; otherwise the grid is printed in
                // landscape.
                if (ManagementReportTree.Visible)
                    PrintManagementReport(false);
                else
                    CreateGridPrintLink(true).PrintDlg();
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        public void buttonPrintPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Same choice as printing: the report opens in its customised preview, the grid in
                // a plain ribbon preview.
                if (ManagementReportTree.Visible)
                    PrintManagementReport(true);
                else
                    CreateGridPrintLink(true).ShowRibbonPreview(defaultLookAndFeel1.LookAndFeel);
            }
            catch (Exception ex)
            {
                DataObject.DisplayError(ex);
            }
        }

        ///<summary>A changed filter queries the list again on the server, unless the grid is being filled</summary>
        public void gridView1_ColumnFilterChanged(object sender, EventArgs e)
        {
            // Filters are applied by querying the server again, with the column order kept.
            // Nothing happens with no list open, or while `_disableFilters` is set.
            if (!_disableFilters && _currentSmartList != -1)
                RefreshList(true);
        }

        public void buttonFilterEditor_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the filter editor with no column chosen in advance.
            gridView1.ShowFilterEditor(null);
        }

        public void buttonClearFilters_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clearing the filter string changes the grid's filter, which leads to
            // gridView1_ColumnFilterChanged and a new query.
            gridView1.ActiveFilterString = string.Empty;
        }

        public void checkViewAutofilter_EditValueChanged(object sender, EventArgs e)
        {
            gridView1.OptionsView.ShowAutoFilterRow = Convert.ToBoolean(checkViewAutofilter.EditValue);
        }

        ///<summary>The filter editor opens in the checked view: visual, text, or both</summary>
        public void EditorModeItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Works like radio buttons: only the clicked item stays ticked. Any item other than
            // Text or VisualAndText sets the Visual view.
            EditorModeItemVisual.Checked = e.Item == EditorModeItemVisual;
            EditorModeItemText.Checked = e.Item == EditorModeItemText;
            EditorModeItemVisualText.Checked = e.Item == EditorModeItemVisualText;
            gridView1.OptionsFilter.DefaultFilterEditorView = e.Item == EditorModeItemText ? FilterEditorViewMode.Text
                : e.Item == EditorModeItemVisualText ? FilterEditorViewMode.VisualAndText : FilterEditorViewMode.Visual;
        }

        ///<summary>Date column filters pop up as a calendar or as a list of values</summary>
        public void DateModeItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only the clicked mode stays ticked. List gives a value list popup; anything else
            // gives the DateSmart calendar popup.
            DateModeItemCalendar.Checked = e.Item == DateModeItemCalendar;
            DateModeItemList.Checked = e.Item == DateModeItemList;
            ChangeDateFilterMode(e.Item == DateModeItemList ? FilterPopupMode.List : FilterPopupMode.DateSmart);
        }

        public void checkViewGroupPanel_EditValueChanged(object sender, EventArgs e)
        {
            gridView1.OptionsView.ShowGroupPanel = Convert.ToBoolean(checkViewGroupPanel.EditValue);
        }

        public void gridView1_EndGrouping(object sender, EventArgs e)
        {
            // The group buttons are updated after every grouping change made in the grid.
            EnableGroupButtons();
        }

        public void buttonClearGroups_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clearing groups in code also updates the group buttons here, alongside the
            // EndGrouping handler.
            gridView1.ClearGrouping();
            EnableGroupButtons();
        }

        public void buttonCollapseAllGroups_ItemClick(object sender, ItemClickEventArgs e)
        {
            GridViewHelper.CollapseAllGroups(gridView1);
        }

        public void buttonExpandAllGroups_ItemClick(object sender, ItemClickEventArgs e)
        {
            gridView1.ExpandAllGroups();
        }

        public void defaultSummariesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DefaultSummaries();
        }

        public void displayGroupSummaryAreaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reads the menu item's Checked state as it stands when clicked; this handler does not
            // toggle it.
            gridView1.OptionsView.GroupFooterShowMode = displayGroupSummaryAreaToolStripMenuItem.Checked
                ? GroupFooterShowMode.VisibleIfExpanded : GroupFooterShowMode.Hidden;
        }

        public void buttonAddCalc_ItemClick(object sender, ItemClickEventArgs e)
        {
            new CalculatedFieldDialog().ShowDialog(this);
        }

        public void buttonAutofitColumns_ItemClick(object sender, ItemClickEventArgs e)
        {
            gridView1.BestFitColumns();
        }

        public void checkViewFindPanel_EditValueChanged(object sender, EventArgs e)
        {
            gridView1.OptionsFind.AlwaysVisible = Convert.ToBoolean(checkViewFindPanel.EditValue);
        }

        public void checkViewPanels_EditValueChanged(object sender, EventArgs e)
        {
            ArrangePanels();
        }

        ///<summary>Shows the ticked lists, columns and status panels (status only for a list with statuses); the shown panels take the room</summary>
        public void ArrangePanels()
        {
            // The three check values come from the View ribbon page's check items.
            var lists = Convert.ToBoolean(checkViewLists.EditValue);
            var columns = Convert.ToBoolean(checkViewColumns.EditValue);
            // The status panel counts as shown only if its box is ticked and the open list has
            // statuses in treeStatus.
            var status = Convert.ToBoolean(checkViewStatus.EditValue) && treeStatus.Nodes.Count > 0;
            // Whether details are shown is read from row 1's current height, so this method keeps
            // details as they are and never turns them on.
            var details = tableLayoutPanel1.RowStyles[1].Height > 0;
            groupColumns.Visible = columns;
            groupStatus.Visible = status;
            // The columns row takes all spare height when shown, and zero height when hidden.
            tableLayoutPanel1.RowStyles[0] = columns ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.Absolute, 0);
            // Details take 150 pixels under the columns group, or all spare height when the
            // columns group is hidden.
            tableLayoutPanel1.RowStyles[1] = !details ? new RowStyle(SizeType.Absolute, 0) : columns ? new RowStyle(SizeType.Absolute, 150) : new RowStyle(SizeType.Percent, 100);
            // Status takes 80 pixels when columns or details share the space, or all spare height
            // when it is alone. With all three shown, the rows are 100%, 150 px and 80 px.
            tableLayoutPanel1.RowStyles[StatusPanel] = !status ? new RowStyle(SizeType.Absolute, 0) : columns || details ? new RowStyle(SizeType.Absolute, 80) : new RowStyle(SizeType.Percent, 100);
            var lower = columns || status || details;
            // Both panels show when lists and anything below them show. Lists alone show Panel1;
            // no lists shows Panel2.
            splitContainerControl2.PanelVisibility = lists && lower ? SplitPanelVisibility.Both : lists ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Panel2;
            // The outer splitter hides its first panel only when lists, columns, status and
            // details are all off.
            splitContainerControl1.PanelVisibility = lists || lower ? SplitPanelVisibility.Both : SplitPanelVisibility.Panel2;
        }

        public void buttonCopy_ItemClick(object sender, EventArgs e)
        {
            // Copies the selected rows using the grid's own clipboard format.
            gridView1.CopyToClipboard();
        }

        public void copyValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies the focused cell's display text, and does nothing when no column is focused.
            if (gridView1.FocusedColumn != null)
                Clipboard.SetText(gridView1.GetFocusedDisplayText());
        }

        public void copyRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The focused row's display texts, in visible column order, joined by tabs.
            var values = new System.Collections.Generic.List<string>();
            foreach (GridColumn column in gridView1.VisibleColumns)
                values.Add(gridView1.GetRowCellDisplayText(gridView1.FocusedRowHandle, column));
            Clipboard.SetText(string.Join("\t", values));
        }

        public void buttonSelectAll_ItemClick(object sender, EventArgs e)
        {
            gridView1.SelectAll();
        }

        public void buttonSelectNone_ItemClick(object sender, EventArgs e)
        {
            gridView1.ClearSelection();
        }

        public void buttonInvertSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Begin and EndSelection batch the changes, so selection change events are not raised
            // for every row.
            gridView1.BeginSelection();
            // Only data rows are flipped: group rows keep their selection as it was.
            for (var rowHandle = 0; rowHandle < gridView1.DataRowCount; rowHandle++)
            {
                if (gridView1.IsRowSelected(rowHandle))
                    gridView1.UnselectRow(rowHandle);
                else
                    gridView1.SelectRow(rowHandle);
            }
            gridView1.EndSelection();
        }

        public void gridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Shows the count of selected rows, for example "3 SELECTED".
            txtSelectedRecords.Caption = string.Format("{0} SELECTED", gridView1.SelectedRowsCount);
        }

        public void buttonZoom100_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Moves the slider to 100 and applies 100% directly, fitting the columns as well.
            sliderZoom.EditValue = 100;
            ChangeZoom(100, true);
        }

        ///<summary>Applies the slider's zoom and fits the columns to it</summary>
        public void buttonZoom_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Applies the zoom at the slider's value and fits the columns to it.
            ChangeZoom(Convert.ToInt32(sliderZoom.EditValue), true);
        }

        public void CustomiseRibbon(RibbonPage page)
        {
            // Groups are found by name and buttons by position, so a preview ribbon with other
            // group names or another button order would restyle or hide the wrong items. A missing
            // group name leaves the lookup null and throws.
            page.Groups["Document"].Visible = false;
            // Glyphs are taken by index from LargeToolbarImageCollection. Each index must exist
            // there, or the lookup fails.
            page.Groups["Print"].ItemLinks[0].Item.LargeGlyph = LargeToolbarImageCollection.Images[15];
            page.Groups["Print"].ItemLinks[1].Item.LargeGlyph = LargeToolbarImageCollection.Images[49];
            page.Groups["Print"].ItemLinks[2].Visible = false;
            page.Groups["Print"].ItemLinks[3].Visible = false;
            page.Groups["PageSetup"].ItemLinks[0].Item.LargeGlyph = LargeToolbarImageCollection.Images[54];
            page.Groups["PageSetup"].ItemLinks[1].Item.LargeGlyph = LargeToolbarImageCollection.Images[64];
            page.Groups["PageSetup"].ItemLinks[2].Item.LargeGlyph = LargeToolbarImageCollection.Images[51];
            page.Groups["PageSetup"].ItemLinks[3].Item.LargeGlyph = LargeToolbarImageCollection.Images[52];
            page.Groups["PageSetup"].ItemLinks[4].Item.LargeGlyph = LargeToolbarImageCollection.Images[53];
            page.Groups["Navigation"].ItemLinks[0].Item.LargeGlyph = LargeToolbarImageCollection.Images[57];
            page.Groups["Navigation"].ItemLinks[1].Visible = false;
            page.Groups["Navigation"].ItemLinks[2].Visible = false;
            page.Groups["Navigation"].ItemLinks[3].Visible = false;
            page.Groups["Navigation"].ItemLinks[4].Item.LargeGlyph = LargeToolbarImageCollection.Images[58];
            page.Groups["Navigation"].ItemLinks[5].Item.LargeGlyph = LargeToolbarImageCollection.Images[60];
            page.Groups["Navigation"].ItemLinks[6].Item.LargeGlyph = LargeToolbarImageCollection.Images[61];
            page.Groups["Navigation"].ItemLinks[7].Item.LargeGlyph = LargeToolbarImageCollection.Images[59];
            page.Groups["Background"].Visible = false;
            page.Groups["Zoom"].ItemLinks[3].Item.LargeGlyph = LargeToolbarImageCollection.Images[63];
            // Besides its glyph, the fourth Zoom button gets the caption "Multiple pages".
            page.Groups["Zoom"].ItemLinks[3].Item.Caption = "Multiple pages";
            page.Groups["Zoom"].ItemLinks[4].Item.LargeGlyph = LargeToolbarImageCollection.Images[55];
            page.Groups["Zoom"].ItemLinks[5].Item.LargeGlyph = LargeToolbarImageCollection.Images[45];
            page.Groups["Zoom"].ItemLinks[6].Item.LargeGlyph = LargeToolbarImageCollection.Images[56];
            // The Close group is hidden, as are the Document and Background groups above.
            page.Groups["Close"].Visible = false;
        }
    }
}
