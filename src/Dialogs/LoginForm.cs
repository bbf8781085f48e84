using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SmartView.Classes;

namespace SmartView.Dialogs;

/// <summary>
/// Signs in to SQL Server with the typed server, user and password, then loads the lists.
/// </summary>
public class LoginForm : XtraForm
{
	private const string SystemAdmin = "sa";

	public TextBox txtServer;

	public TextBox txtUser;

	public TextBox txtPassword;

	public Button btnLogin;

	public Button btnCancel;

	public LoginForm()
	{
		InitializeComponent();
	}

	public void DefaultValues()
	{
		txtServer.Text = ConfigSettings.ReadSetting("Server");
		txtUser.Text = ConfigSettings.ReadSetting("User");
		txtPassword.Text = string.Empty;
		txtPassword.Focus();
	}

	public void btnLogin_Click(object sender, EventArgs e)
	{
		if (SignIn(txtServer.Text.Trim(), txtUser.Text.Trim(), txtPassword.Text))
			Close();
	}

	public void btnCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// The same steps as the main window's saved-password start: connection, installation,
	/// registration (not for sa), the program's user, default company, then the lists.
	/// </summary>
	public bool SignIn(string serverName, string networkId, string password)
	{
		// The checks run on a session of their own: a refused sign-in leaves the window's session as it was.
		var dataObject = new DataAccess();
		// The encrypted form of the password is tried first, then the typed text.
		dataObject.Initialise(serverName, networkId, DataAccess.Encrypt(password));
		if (!dataObject.IsSqlConnectionValid(false))
		{
			dataObject.Initialise(serverName, networkId, password);
			if (!dataObject.IsSqlConnectionValid(true))
				return false;
		}

		if (!dataObject.IsSmartViewInstalled())
		{
			MessageBox.Show("SmartView has not been installed on the database.");
			return false;
		}

		if (networkId != SystemAdmin && !dataObject.IsRegistrationValid())
			return false;

		if (networkId != SystemAdmin && !dataObject.IsSmartViewUser(networkId))
		{
			MessageBox.Show(string.Format("{0} is not a user of this program.", networkId));
			return false;
		}

		if (!dataObject.LoadDefaultCompany())
		{
			MessageBox.Show(string.Format("{0} has no default company.", networkId));
			return false;
		}

		ConfigSettings.WriteSetting("Server", serverName);
		ConfigSettings.WriteSetting("User", networkId);

		StaticVar.DataObject = dataObject;
		StaticVar.ShowWaitForm();
		StaticVar.Login();
		dataObject.LoadConnectors();
		dataObject.AddCustomExportFormats();
		StaticVar.LoadSmartLists();
		StaticVar.CloseWaitForm();
		return true;
	}

	public void InitializeComponent()
	{
		txtServer = new TextBox { Location = new Point(90, 12), Size = new Size(200, 20), Name = "txtServer", TabIndex = 0 };
		txtUser = new TextBox { Location = new Point(90, 40), Size = new Size(200, 20), Name = "txtUser", TabIndex = 1 };
		txtPassword = new TextBox { Location = new Point(90, 68), Size = new Size(200, 20), Name = "txtPassword", TabIndex = 2, UseSystemPasswordChar = true };
		btnLogin = new Button { Location = new Point(134, 100), Size = new Size(75, 23), Name = "btnLogin", TabIndex = 3, Text = "Sign in" };
		btnCancel = new Button { Location = new Point(215, 100), Size = new Size(75, 23), Name = "btnCancel", TabIndex = 4, Text = "Cancel" };
		btnLogin.Click += new EventHandler(btnLogin_Click);
		btnCancel.Click += new EventHandler(btnCancel_Click);
		Controls.Add(new Label { Location = new Point(12, 15), AutoSize = true, Text = "Server" });
		Controls.Add(new Label { Location = new Point(12, 43), AutoSize = true, Text = "User" });
		Controls.Add(new Label { Location = new Point(12, 71), AutoSize = true, Text = "Password" });
		Controls.Add(txtServer);
		Controls.Add(txtUser);
		Controls.Add(txtPassword);
		Controls.Add(btnLogin);
		Controls.Add(btnCancel);
		AcceptButton = btnLogin;
		CancelButton = btnCancel;
		ClientSize = new Size(304, 135);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "LoginForm";
		ShowInTaskbar = false;
		Text = " Sign in";
		TopMost = true;
	}
}
