/*
 * A topmost, centred form that shows the source, message and stack trace given to DisplayError in
 * read-only boxes.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SmartView.Dialogs;

/// <summary>
/// Shows an error's source, message and stack trace (debug mode).
/// </summary>
public class ErrorDialog : XtraForm
{
	public TextBox txtSource;

	public TextBox txtMessage;

	public TextBox txtStackTrace;

	public ErrorDialog()
	{
		InitializeComponent();
	}

	public void DisplayError(string source, string message, string stackTrace)
	{
		txtSource.Text = source;
		txtMessage.Text = message;
		txtStackTrace.Text = stackTrace;
	}

	/// <summary>
	/// Adding the fill box first and source last stacks source above message above the stack trace.
	/// </summary>
	public void InitializeComponent()
	{
		txtSource = new TextBox { Dock = DockStyle.Top, ReadOnly = true, Name = "txtSource" };
		txtMessage = new TextBox { Dock = DockStyle.Top, ReadOnly = true, Multiline = true, Height = 60, Name = "txtMessage" };
		txtStackTrace = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Name = "txtStackTrace" };
		Controls.Add(txtStackTrace);
		Controls.Add(txtMessage);
		Controls.Add(txtSource);
		ClientSize = new Size(600, 360);
		Name = "ErrorDialog";
		StartPosition = FormStartPosition.CenterScreen;
		Text = " Error";
		TopMost = true;
	}
}
