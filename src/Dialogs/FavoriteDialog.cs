/*
 * A fixed dialog that edits a favourite's name, description, record limit and sharing, and writes
 * them through StaticVar.DataObject. The constructor fills both check trees from the data object.
 * For an existing favourite it also loads the saved values, while a new one takes
 * StaticVar.MaxRecords as its limit. Save runs SaveFavorite: it stores the grid's temporary
 * settings, saves the favourite header to get its number and clears old settings when editing. It
 * then writes columns, groups, ticked users and companies. Any exception goes to DisplayError and
 * leaves the dialog open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace SmartView.Dialogs;

/// <summary>
/// Saves the open list's view as a new favourite, or changes a saved one: name, description,
/// record limit, and the users, roles and companies it is shared with.
/// </summary>
public class FavoriteDialog : XtraForm
{
	public TextBox txtName;

	public TextBox txtDescription;

	public NumericUpDown spinMaxRecords;

	public CheckBox chkAllUsers;

	public CheckBox chkAllCompanies;

	public TreeList treeUsers;

	public TreeList treeCompanies;

	public Button btnSave;

	public Button btnCancel;

	/// <summary>
	/// Zero for a new favourite; after saving, the favourite's number.
	/// </summary>
	public int FavoriteNumber;

	/// <summary>
	/// The list this favourite belongs to; passed to SaveTempSettings, SaveFavorite and
	/// GetMaxRecords.
	/// </summary>
	private readonly int _smartlistIndex;

	public FavoriteDialog(int favoriteNumber, int smartlistIndex, string favoriteName)
	{
		InitializeComponent();
		FavoriteNumber = favoriteNumber;
		_smartlistIndex = smartlistIndex;
		var dataObject = StaticVar.DataObject;
		// Both trees are filled for new and existing favourites alike, but only the users tree is
		// expanded.
		dataObject.DisplayUsersForFavorite(favoriteNumber, treeUsers);
		dataObject.DisplayCompaniesForFavorite(favoriteNumber, treeCompanies);
		treeUsers.ExpandAll();
		txtName.Text = favoriteName;
		if (favoriteNumber != 0)
		{
			txtDescription.Text = dataObject.GetFavoriteLongDescription(favoriteNumber);
			chkAllUsers.Checked = dataObject.GetAllUsers(favoriteNumber);
			chkAllCompanies.Checked = dataObject.GetAllCompanies(favoriteNumber);
			// A stored limit outside spinMaxRecords' range of 0 to 1,000,000 makes NumericUpDown
			// throw here.
			spinMaxRecords.Value = dataObject.GetMaxRecords(smartlistIndex, favoriteNumber);
		}
		else
		{
			spinMaxRecords.Value = StaticVar.MaxRecords;
		}
	}

	public void btnSave_Click(object sender, EventArgs e)
	{
		// A blank or whitespace name does nothing: no message, nothing saved, dialog stays open.
		if (string.IsNullOrWhiteSpace(txtName.Text))
			return;

		// DialogResult becomes OK only when SaveFavorite finishes without throwing.
		try
		{
			SaveFavorite();
			DialogResult = DialogResult.OK;
			Close();
		}
		catch (Exception ex)
		{
			StaticVar.DataObject.DisplayError(ex);
		}
	}

	/// <summary>
	/// Stores the grid's columns, sorting, summaries, groups and filter with the favourite, and
	/// the users, roles and companies ticked in the trees.
	/// </summary>
	public void SaveFavorite()
	{
		var smartView = StaticVar;
		var dataObject = smartView.DataObject;
		// Stores the current grid state for this list before any favourite rows are written.
		smartView.SaveTempSettings(_smartlistIndex, true);
		// Taken before the call below, because that call overwrites FavoriteNumber.
		bool newFavorite = FavoriteNumber == 0;
		// The name is trimmed, and the filter is the grid's current active filter string.
		FavoriteNumber = dataObject.SaveFavorite(FavoriteNumber, txtName.Text.Trim(), _smartlistIndex, smartView.gridView1.ActiveFilterString,
			txtDescription.Text, 1, chkAllUsers.Checked, chkAllCompanies.Checked, (int)spinMaxRecords.Value);
		// Only an edited favourite has old settings; removing them makes the rows below replace
		// them rather than add to them.
		if (!newFavorite)
			dataObject.RemoveFavoriteSettings(FavoriteNumber);

		dataObject.SaveFavoriteColumns(FavoriteNumber);
		for (int i = 0; i < smartView.gridView1.GroupCount; i++)
		{
			// A group keeps the grid position its column takes when the favourite is opened: the
			// position of its sort item, after the key columns.
			var columnIndex = dataObject.GetIndexFromSortedColumnName(smartView.gridView1.GroupedColumns[i].FieldName);
			// Example: with 2 key columns and the grouped column at sort position 3, the group is
			// saved at 5, with order i + 1. First throws if no sort item holds the column.
			var position = Enumerable.Range(0, dataObject.GetSortItemCount()).First(p => dataObject.GetSortItemColumnIndex(p) == columnIndex);
			dataObject.SaveGroup(FavoriteNumber, (short)(i + 1), (short)(smartView.NumberOfKeys + position), 0);
		}

		// Checked top-level nodes are skipped; the parent's tag must convert to a short.
		foreach (TreeListNode node in treeUsers.GetAllCheckedNodes())
		{
			// Children carry the role or user id; their parent's tag is the user type.
			if (node.Level == 1)
				dataObject.SaveUser(FavoriteNumber, Convert.ToInt16(node.ParentNode.Tag), node.Tag.ToString());
		}

		foreach (TreeListNode node in treeCompanies.GetAllCheckedNodes())
		{
			// Each checked node's tag text must parse as a short, or short.Parse throws and the
			// save stops there.
			dataObject.SaveCompany(FavoriteNumber, short.Parse(node.Tag.ToString()));
		}
	}

	public void btnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// A non-editable tree with check boxes, no column headers and one column bound to the node's
	/// Name field.
	/// </summary>
	private static TreeList CreateCheckTree(string name, Point location)
	{
		var tree = new TreeList { Location = location, Size = new Size(220, 200), Name = name };
		tree.Columns.Add(new TreeListColumn { Caption = "Name", FieldName = "Name", Visible = true, VisibleIndex = 0 });
		tree.OptionsBehavior.Editable = false;
		tree.OptionsView.ShowCheckBoxes = true;
		tree.OptionsView.ShowColumns = false;
		return tree;
	}

	/// <summary>
	/// AcceptButton makes Enter run btnSave_Click, so the blank-name check also applies there.
	/// </summary>
	public void InitializeComponent()
	{
		txtName = new TextBox { Location = new Point(110, 12), Size = new Size(336, 20), Name = "txtName", MaxLength = 81 };
		txtDescription = new TextBox { Location = new Point(110, 40), Size = new Size(336, 40), Multiline = true, Name = "txtDescription" };
		spinMaxRecords = new NumericUpDown { Location = new Point(110, 88), Size = new Size(100, 20), Minimum = 0, Maximum = 1000000, Name = "spinMaxRecords" };
		chkAllUsers = new CheckBox { Location = new Point(12, 116), AutoSize = true, Text = "All users", Name = "chkAllUsers" };
		chkAllCompanies = new CheckBox { Location = new Point(238, 116), AutoSize = true, Text = "All companies", Name = "chkAllCompanies" };
		treeUsers = CreateCheckTree("treeUsers", new Point(12, 140));
		treeCompanies = CreateCheckTree("treeCompanies", new Point(238, 140));
		btnSave = new Button { Location = new Point(290, 350), Size = new Size(75, 23), Text = "Save", Name = "btnSave" };
		btnCancel = new Button { Location = new Point(371, 350), Size = new Size(75, 23), Text = "Cancel", Name = "btnCancel" };
		btnSave.Click += new EventHandler(btnSave_Click);
		btnCancel.Click += new EventHandler(btnCancel_Click);
		Controls.Add(new Label { Location = new Point(12, 15), AutoSize = true, Text = "Name" });
		Controls.Add(new Label { Location = new Point(12, 43), AutoSize = true, Text = "Description" });
		Controls.Add(new Label { Location = new Point(12, 91), AutoSize = true, Text = "Maximum records" });
		Controls.AddRange(new Control[] { txtName, txtDescription, spinMaxRecords, chkAllUsers, chkAllCompanies, treeUsers, treeCompanies, btnSave, btnCancel });
		AcceptButton = btnSave;
		CancelButton = btnCancel;
		ClientSize = new Size(458, 385);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FavoriteDialog";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		Text = " Favorite";
	}
}
