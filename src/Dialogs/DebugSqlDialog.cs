/*
 * A centred form whose one multiline box fills it; callers put the SQL into txtSql.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SmartView.Dialogs;

/// <summary>
/// Shows the SQL of a list query (debug mode).
/// </summary>
public class DebugSqlDialog : XtraForm
{
	public TextBox txtSql;

	public DebugSqlDialog()
	{
		InitializeComponent();
	}

	public void InitializeComponent()
	{
		txtSql = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = true, Name = "txtSql" };
		Controls.Add(txtSql);
		ClientSize = new Size(600, 400);
		Name = "DebugSqlDialog";
		StartPosition = FormStartPosition.CenterScreen;
		Text = " Debug SQL";
	}
}
