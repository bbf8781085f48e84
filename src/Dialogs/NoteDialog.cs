using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SmartView.Dialogs;

/// <summary>
/// The text of a note on a report cell.
/// </summary>
public class NoteDialog : XtraForm
{
	public TextBox txtNote;

	public Button btnOk;

	public Button btnCancel;

	public NoteDialog(string noteText)
	{
		InitializeComponent();
		// Set after InitializeComponent, which creates txtNote.
		txtNote.Text = noteText;
	}

	/// <summary>
	/// OK only sets DialogResult and closes; the caller reads the edited text from txtNote.
	/// </summary>
	public void btnOk_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
	}

	public void btnCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	public void InitializeComponent()
	{
		txtNote = new TextBox { Location = new Point(12, 12), Size = new Size(388, 90), Multiline = true, Name = "txtNote" };
		btnOk = new Button { Location = new Point(244, 112), Size = new Size(75, 23), Text = "OK", Name = "btnOk" };
		btnCancel = new Button { Location = new Point(325, 112), Size = new Size(75, 23), Text = "Cancel", Name = "btnCancel" };
		btnOk.Click += new EventHandler(btnOk_Click);
		btnCancel.Click += new EventHandler(btnCancel_Click);
		Controls.AddRange(new Control[] { txtNote, btnOk, btnCancel });
		CancelButton = btnCancel;
		ClientSize = new Size(412, 147);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "NoteDialog";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		Text = " Note";
	}
}
