/*
 * Shows the companies in a tree and switches the application to the one the user picks.
 * DisplayCompanies fills the tree through the shared data object. The Select button and a
 * double-click both run SelectCompany, which reads the focused row, clears the current fields and
 * grid, changes company, logs in, and reloads connectors, smart lists and account segments before
 * closing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace SmartView.Dialogs;

public class SelectCompanyDialog : RibbonForm
{
	public Button btnSelect;

	public Button btnCancel;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	public IContainer components = null;

	public TreeList CompanyTree;

	public TreeListColumn colCompanyName;

	public TreeListColumn colDatabase;

	public TreeListColumn colCompanyNumber;

	public RibbonControl ribbonControl1;

	public SelectCompanyDialog()
	{
		InitializeComponent();
	}

	public void btnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	public void SelectCompany()
	{
		// Nothing is selected while no company is focused, for example in an empty tree.
		if (CompanyTree.FocusedNode == null)
			return;
		// Display-text indexes 0, 1 and 2 follow the column order set in InitializeComponent:
		// name, database, number. Only the name column is visible.
		string vCompanyName = CompanyTree.FocusedNode.GetDisplayText(0);
		string vDatabase = CompanyTree.FocusedNode.GetDisplayText(1);
		// The number text must parse as a short. Otherwise this throws before anything below is
		// cleared.
		short vCompanyNumber = short.Parse(CompanyTree.FocusedNode.GetDisplayText(2));
		// Clearing first keeps nothing from the previous company on screen.
		StaticVar.FieldTreeList.Nodes.Clear();
		StaticVar.SmartViewGrid.DataSource = null;
		StaticVar.gridView1.Columns.Clear();
		StaticVar.txtCompany.Caption = vCompanyName;
		StaticVar.DataObject.ChangeCompany(vCompanyNumber, vCompanyName, vDatabase);
		StaticVar.Login();
		StaticVar.DataObject.LoadConnectors();
		StaticVar.LoadSmartLists();
		StaticVar.DataObject.LoadAccountSegmentsForCompany(vCompanyNumber);
		Close();
	}

	public void btnSelect_Click(object sender, EventArgs e)
	{
		SelectCompany();
	}

	public void CompanyTree_DoubleClick(object sender, EventArgs e)
	{
		SelectCompany();
	}

	/// <summary>
	/// Until this runs, the tree is empty and SelectCompany returns without doing anything.
	/// </summary>
	public void DisplayCompanies()
	{
		StaticVar.DataObject.FillCompanyTree(CompanyTree);
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	public void InitializeComponent()
	{
		btnSelect = new System.Windows.Forms.Button();
		btnCancel = new System.Windows.Forms.Button();
		CompanyTree = new DevExpress.XtraTreeList.TreeList();
		colCompanyName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		colDatabase = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		colCompanyNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
		((System.ComponentModel.ISupportInitialize)CompanyTree).BeginInit();
		((System.ComponentModel.ISupportInitialize)ribbonControl1).BeginInit();
		SuspendLayout();
		btnSelect.Location = new System.Drawing.Point(227, 257);
		btnSelect.Name = "btnSelect";
		btnSelect.Size = new System.Drawing.Size(75, 23);
		btnSelect.TabIndex = 1;
		btnSelect.Text = "Select";
		btnSelect.UseVisualStyleBackColor = true;
		btnSelect.Click += new System.EventHandler(btnSelect_Click);
		btnCancel.Location = new System.Drawing.Point(308, 257);
		btnCancel.Name = "btnCancel";
		btnCancel.Size = new System.Drawing.Size(75, 23);
		btnCancel.TabIndex = 2;
		btnCancel.Text = "Cancel";
		btnCancel.UseVisualStyleBackColor = true;
		btnCancel.Click += new System.EventHandler(btnCancel_Click);
		CompanyTree.Appearance.FocusedRow.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
		CompanyTree.Appearance.FocusedRow.Options.UseFont = true;
		CompanyTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[3] { colCompanyName, colDatabase, colCompanyNumber });
		CompanyTree.Location = new System.Drawing.Point(0, 38);
		CompanyTree.Name = "CompanyTree";
		CompanyTree.OptionsBehavior.AutoSelectAllInEditor = false;
		CompanyTree.OptionsBehavior.CloseEditorOnLostFocus = false;
		CompanyTree.OptionsBehavior.Editable = false;
		CompanyTree.OptionsBehavior.ExpandNodeOnDrag = false;
		CompanyTree.OptionsBehavior.ImmediateEditor = false;
		CompanyTree.OptionsBehavior.KeepSelectedOnClick = false;
		CompanyTree.OptionsBehavior.MoveOnEdit = false;
		CompanyTree.OptionsBehavior.ShowToolTips = false;
		CompanyTree.OptionsBehavior.SmartMouseHover = false;
		CompanyTree.OptionsView.ShowColumns = false;
		CompanyTree.OptionsView.ShowFocusedFrame = false;
		CompanyTree.OptionsView.ShowHorzLines = false;
		CompanyTree.OptionsView.ShowIndicator = false;
		CompanyTree.OptionsView.ShowRoot = false;
		CompanyTree.OptionsView.ShowVertLines = false;
		CompanyTree.Padding = new System.Windows.Forms.Padding(3);
		CompanyTree.Size = new System.Drawing.Size(390, 213);
		CompanyTree.TabIndex = 0;
		CompanyTree.DoubleClick += new System.EventHandler(CompanyTree_DoubleClick);
		colCompanyName.Caption = "CompanyName";
		colCompanyName.FieldName = "CompanyName";
		colCompanyName.Name = "colCompanyName";
		colCompanyName.Visible = true;
		colCompanyName.VisibleIndex = 0;
		colDatabase.Caption = "Database";
		colDatabase.FieldName = "Database";
		colDatabase.Name = "colDatabase";
		colCompanyNumber.Caption = "CompanyNumber";
		colCompanyNumber.FieldName = "CompanyNumber";
		colCompanyNumber.Name = "colCompanyNumber";
		ribbonControl1.ExpandCollapseItem.Id = 0;
		ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[1] { ribbonControl1.ExpandCollapseItem });
		ribbonControl1.Location = new System.Drawing.Point(0, 0);
		ribbonControl1.MaxItemId = 1;
		ribbonControl1.Name = "ribbonControl1";
		ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
		ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
		ribbonControl1.ShowCategoryInCaption = false;
		ribbonControl1.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
		ribbonControl1.ShowFullScreenButton = DevExpress.Utils.DefaultBoolean.False;
		ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
		ribbonControl1.ShowToolbarCustomizeItem = false;
		ribbonControl1.Size = new System.Drawing.Size(384, 32);
		ribbonControl1.Toolbar.ShowCustomizeItem = false;
		ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(384, 280);
		base.Controls.Add(CompanyTree);
		base.Controls.Add(btnCancel);
		base.Controls.Add(btnSelect);
		base.Controls.Add(ribbonControl1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "SelectCompanyDialog";
		Ribbon = ribbonControl1;
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = " Select Company";
		base.TopMost = true;
		((System.ComponentModel.ISupportInitialize)CompanyTree).EndInit();
		((System.ComponentModel.ISupportInitialize)ribbonControl1).EndInit();
		ResumeLayout(false);
	}
}
