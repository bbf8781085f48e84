using System.Drawing;
using System.Windows.Forms;

namespace SmartView.Dialogs;

/// <summary>
/// The wait form that splashScreenManager1 shows while lists load.
/// </summary>
public class WaitForm : DevExpress.XtraWaitForm.WaitForm
{
	public WaitForm()
	{
		Controls.Add(new Label { Text = "Please wait... Loading", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
		ClientSize = new Size(240, 70);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		ControlBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		TopMost = true;
		Text = "Loading";
	}
}
