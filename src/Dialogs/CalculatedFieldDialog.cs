/*
 * Collects a calculated field's name, expression, type code and decimal places, then asks the
 * shared data object to add it to the shared grid view and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SmartView.Dialogs;

/// <summary>
/// Name, expression, type and decimal places of a calculated field added to the grid.
/// </summary>
public class CalculatedFieldDialog : XtraForm
{
	public TextBox txtName;

	public TextBox txtExpression;

	public ComboBox cbType;

	public NumericUpDown spinDecimals;

	public Button btnAdd;

	public Button btnCancel;

	public CalculatedFieldDialog()
	{
		InitializeComponent();
	}

	public void btnAdd_Click(object sender, EventArgs e)
	{
		// A blank name or expression leaves the dialog open and adds nothing.
		if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtExpression.Text))
			return;

		// The type list follows the calculation type codes: 0 Currency, 1 Date, 2 Percent,
		// 3 Quantity, 4 Real, 5 Time.
		var calcType = (short)cbType.SelectedIndex;
		// The spinner's 0 to 5 range keeps this cast small.
		var decimalPlaces = (short)spinDecimals.Value;
		var dataObject = StaticVar.DataObject;
		// The same type code picks both the column type and the display format.
		dataObject.AddCalculatedField(StaticVar.gridView1, txtName.Text.Trim(), txtExpression.Text.Trim(),
			dataObject.GetUnboundColumnTypeFromCalcType(calcType), decimalPlaces, dataObject.GetCalculatedFieldFormat(calcType, decimalPlaces));
		Close();
	}

	public void btnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// Enter runs Add and Escape runs Cancel.
	/// </summary>
	public void InitializeComponent()
	{
		txtName = new TextBox { Location = new Point(100, 12), Size = new Size(300, 20), Name = "txtName" };
		txtExpression = new TextBox { Location = new Point(100, 40), Size = new Size(300, 60), Multiline = true, Name = "txtExpression" };
		cbType = new ComboBox { Location = new Point(100, 108), Size = new Size(150, 21), DropDownStyle = ComboBoxStyle.DropDownList, Name = "cbType" };
		cbType.Items.AddRange(new object[] { "Currency", "Date", "Percent", "Quantity", "Real", "Time" });
		cbType.SelectedIndex = 0;
		spinDecimals = new NumericUpDown { Location = new Point(100, 136), Size = new Size(60, 20), Minimum = 0, Maximum = 5, Value = 2, Name = "spinDecimals" };
		btnAdd = new Button { Location = new Point(244, 168), Size = new Size(75, 23), Text = "Add", Name = "btnAdd" };
		btnCancel = new Button { Location = new Point(325, 168), Size = new Size(75, 23), Text = "Cancel", Name = "btnCancel" };
		btnAdd.Click += new EventHandler(btnAdd_Click);
		btnCancel.Click += new EventHandler(btnCancel_Click);
		Controls.Add(new Label { Location = new Point(12, 15), AutoSize = true, Text = "Name" });
		Controls.Add(new Label { Location = new Point(12, 43), AutoSize = true, Text = "Expression" });
		Controls.Add(new Label { Location = new Point(12, 111), AutoSize = true, Text = "Type" });
		Controls.Add(new Label { Location = new Point(12, 139), AutoSize = true, Text = "Decimals" });
		Controls.AddRange(new Control[] { txtName, txtExpression, cbType, spinDecimals, btnAdd, btnCancel });
		AcceptButton = btnAdd;
		CancelButton = btnCancel;
		ClientSize = new Size(412, 203);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "CalculatedFieldDialog";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		Text = " Add Calculated Field";
	}
}
