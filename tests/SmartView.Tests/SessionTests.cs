/*
 * Tests for signing in, the connection, the company choice, security, theme and the window's
 * buttons, all run against the one signed-in main window that ProgramFixture shares across the
 * "Program" collection. Tests that switch the user, the company or the settings put them back in
 * finally blocks, usually through SignInAsSa, because later tests expect the sa session and its
 * settings. Fresh DataAccess objects from Connect check logins without touching the window's own
 * session.
 */
using System.Linq;
using System.Windows.Forms;
using SmartView.Dialogs;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// Signing in (saved password, other logins, the licence check), the connection, and the company.
    /// </summary>
    [Collection("Program")]
    public class SessionTests
    {
        /// <summary>
        /// A second login that exists on the server but that the licence check refuses.
        /// </summary>
        private const string OtherUser = "LESSONUSER1";
        private const string OtherPassword = "lesson-StandIn1";

        private readonly ProgramFixture _program;

        public SessionTests(ProgramFixture program)
        {
            _program = program;
        }

        /// <summary>
        /// Makes a separate DataAccess, so checking a login here leaves the window's DataObject
        /// unchanged.
        /// </summary>
        private static DataAccess Connect(string user, string password)
        {
            var dataObject = new DataAccess();
            dataObject.Initialise("127.0.0.1,1433", user, password);
            return dataObject;
        }

        [Fact]
        public void ConnectionNeedsTheLoginsPassword()
        {
            // The same login connects with its password and fails with any other.
            Assert.True(Connect("sa", ProgramFixture.Password).IsSqlConnectionValid(false));
            Assert.False(Connect("sa", "wrong").IsSqlConnectionValid(false));
        }

        [Fact]
        public void SettingsComeFromTheSampleData()
        {
            var dataObject = _program.Form.DataObject;
            Assert.Equal("TWO", dataObject.DatabaseName);
            // For sa, the current company number is expected to be -1, with only one company
            // visible.
            Assert.Equal(-1, dataObject.CurrentCompanyNumber);
            Assert.Equal(1, dataObject.GetNumberOfCompanies());
            Assert.Equal("-", dataObject.GetAccountSeparator());
            Assert.Contains("{0:$#,##0.00}", dataObject.CurrencyThousandsFormats);
        }

        [Fact]
        public void OtherUsersMeetTheLicenceCheck()
        {
            try
            {
                // Starts true, so the assertion below shows that SignIn itself returned false.
                bool signedIn = true;
                // CloseMessageBoxes runs the sign-in and returns the texts of the message boxes it
                // met, so the refusal does not block the test.
                var messages = ProgramFixture.CloseMessageBoxes(() => signedIn = new LoginForm().SignIn("127.0.0.1,1433", OtherUser, OtherPassword));
                Assert.False(signedIn);
                Assert.Contains(messages, m => m.Contains("is not registered"));
                // The refused sign-in leaves the window's session as it was.
                Assert.Equal("sa", _program.Form.DataObject.GetUserId());
            }
            finally
            {
                // Restores the sa session even when an assertion fails.
                _program.SignInAsSa();
            }
        }

        [Fact]
        public void SavedPasswordSignsInAtTheStart()
        {
            // With a saved password, showing a new window signs in by itself, without opening a
            // login form.
            ProgramFixture.SetSetting("Password", ProgramFixture.Password);
            var form = new SmartView();
            try
            {
                // Counts login forms before Show, so any already open from the fixture do not
                // break the comparison.
                var loginForms = Application.OpenForms.OfType<LoginForm>().Count();
                form.Show();
                Assert.Equal(loginForms, Application.OpenForms.OfType<LoginForm>().Count());
                Assert.Equal("Fabrikam, Inc.", form.txtCompany.Caption);
                Assert.True(form.SmartListTreeList.Nodes.Count > 0);
            }
            finally
            {
                ProgramFixture.SetSetting("Password", string.Empty);
                form.Close();
                // Points StaticVar back at the fixture's window, so later tests reach it and not
                // the closed one.
                SmartView.StaticVar = _program.Form;
            }
        }

        [Fact]
        public void SavedPlainPasswordIsChangedToItsEncryptedForm()
        {
            // A saved plain password for the other login; showing the window changes that login's
            // SQL password to its encrypted form.
            ProgramFixture.SetSetting("User", OtherUser);
            ProgramFixture.SetSetting("Password", OtherPassword);
            var form = new SmartView();
            try
            {
                var messages = ProgramFixture.CloseMessageBoxes(() => form.Show());
                // The login now takes the encrypted password, and the licence check still refuses.
                Assert.True(Connect(OtherUser, DataAccess.Encrypt(OtherPassword)).IsSqlConnectionValid(false));
                Assert.Contains(messages, m => m.Contains("is not registered"));
                // After the licence refusal, no smart lists are loaded.
                Assert.Equal(0, form.SmartListTreeList.Nodes.Count);
            }
            finally
            {
                // Sets the SQL password back from the encrypted form to the plain one, so the test
                // finds the same starting state on the next run.
                Connect(OtherUser, DataAccess.Encrypt(OtherPassword)).ChangeUserPasswordInSQL(OtherUser, OtherPassword, DataAccess.Encrypt(OtherPassword));
                ProgramFixture.SetSetting("User", "sa");
                ProgramFixture.SetSetting("Password", string.Empty);
                form.Close();
                _program.SignInAsSa();
            }
        }

        /// <summary>
        /// The other user's sign-in on the window, from the steps that follow the licence check.
        /// </summary>
        private DataAccess SignInBehindTheLicenceCheck()
        {
            // Reuses the window's own DataAccess, so this replaces the window's session; callers
            // must sign in as sa again afterwards.
            var dataObject = _program.Form.DataObject;
            dataObject.Initialise("127.0.0.1,1433", OtherUser, OtherPassword);
            dataObject.Debug = true;
            // The default company loads first, then Login, connectors and smart lists, in the
            // order the sign-in follows after the licence check.
            Assert.True(dataObject.LoadDefaultCompany());
            _program.Form.Login();
            dataObject.LoadConnectors();
            _program.Form.LoadSmartLists();
            return dataObject;
        }

        /// <summary>
        /// The other user has two companies; the test starts behind the licence check, from the
        /// steps that follow it.
        /// </summary>
        [Fact]
        public void ChoosingTheCompanyReloadsTheLists()
        {
            var form = _program.Form;
            try
            {
                var dataObject = SignInBehindTheLicenceCheck();
                Assert.Equal("TWO", dataObject.DatabaseName);
                Assert.Equal(2, dataObject.GetNumberOfCompanies());

                // The balance sheet of both companies adds the other company's accounts.
                _program.Open("Financial", "Balance Sheet");
                // Column 6 of the Assets row holds the total; the dollar sign is trimmed so only
                // the number is compared.
                var assets = form.ManagementReportTree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().First(n => n.GetDisplayText(0) == "Assets");
                Assert.Equal("181,470.00", assets.GetDisplayText(6).Trim('$'));
                // Checks every company, then calls the after-check handler directly and pumps
                // messages so the report rebuilds.
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode company in form.CompaniesTree.Nodes)
                    company.Checked = true;
                form.CompaniesTree_AfterCheckNode(form.CompaniesTree, null);
                _program.Pump();
                assets = form.ManagementReportTree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().First(n => n.GetDisplayText(0) == "Assets");
                // Both companies give 237,120.00 against 181,470.00 for one, so the other company
                // adds 55,650.00.
                Assert.Equal("237,120.00", assets.GetDisplayText(6).Trim('$'));

                var dialog = new SelectCompanyDialog();
                dialog.DisplayCompanies();
                Assert.Equal(2, dialog.CompanyTree.Nodes.Count);
                // Picks the company by its database name in column 1 and selects it as the dialog
                // would.
                dialog.CompanyTree.FocusedNode = dialog.CompanyTree.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().First(n => n.GetDisplayText(1) == "THREE");
                dialog.SelectCompany();

                Assert.Equal("THREE", dataObject.DatabaseName);
                Assert.Equal("Contoso Ltd.", form.txtCompany.Caption);
                Assert.NotNull(_program.FindNode("Customers", _program.FindNode("Sales")));
                _program.Open("Sales", "Customers");
                // Customers now come from company THREE, which has three of them.
                Assert.Equal("3 CUSTOMERS", form.statusRecords.Caption);
            }
            finally
            {
                _program.SignInAsSa();
            }
        }

        /// <summary>
        /// Writes the other login's security type straight into its row in SV10000, where the
        /// sign-in reads it.
        /// </summary>
        private static void SetSecurityType(Enums.SecurityType securityType)
        {
            using (var connection = ProgramFixture.SystemDatabase())
            using (var command = new System.Data.SqlClient.SqlCommand("update SV10000 set External_Security_Type = @type where USERID = @user", connection))
            {
                command.Parameters.AddWithValue("@type", (short)securityType);
                // The user id goes in as an explicit VarChar parameter, matching how the column is
                // compared.
                command.Parameters.Add("@user", System.Data.SqlDbType.VarChar).Value = OtherUser;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// User security, the default type, takes the user's own roles; started behind the licence check.
        /// </summary>
        [Fact]
        public void UserSecurityListsWhatTheUsersRolesAllow()
        {
            var form = _program.Form;
            try
            {
                SetSecurityType(Enums.SecurityType.User);
                var dataObject = SignInBehindTheLicenceCheck();
                _program.Pump();
                Assert.Equal(Enums.SecurityType.User, dataObject.UserSecurityType);
                Assert.NotNull(_program.FindNode("Customer Contacts", _program.FindNode("Customers", _program.FindNode("Sales"))));
                Assert.NotNull(_program.FindNode("Extender"));
            }
            finally
            {
                // Puts the login back to LinkedUser, the type the other tests sign in with.
                SetSecurityType(Enums.SecurityType.LinkedUser);
                _program.SignInAsSa();
            }
        }

        [Fact]
        public void ThemeSettingChoosesTheSkin()
        {
            var form = _program.Form;
            try
            {
                // The Theme setting is read again by SetTheme; "Christmas" maps to a differently
                // named skin, "Metropolis" to its own name.
                ProgramFixture.SetSetting("Theme", "Christmas");
                form.SetTheme();
                Assert.Equal("Xmas 2008 Blue", form.defaultLookAndFeel1.LookAndFeel.SkinName);
                ProgramFixture.SetSetting("Theme", "Metropolis");
                form.SetTheme();
                Assert.Equal("Metropolis", form.defaultLookAndFeel1.LookAndFeel.SkinName);
            }
            finally
            {
                ProgramFixture.SetSetting("Theme", "Default");
                form.SetTheme();
            }
            // Checked after the finally block, so it confirms that the Default theme restores the
            // Office 2013 skin.
            Assert.Equal("Office 2013", form.defaultLookAndFeel1.LookAndFeel.SkinName);
        }

        [Fact]
        public void LogInAndAboutOpenTheirWindows()
        {
            var form = _program.Form;
            var loginForms = Application.OpenForms.OfType<LoginForm>().Count();
            // Calls the click handler directly; it opens a new login form filled with the current
            // user, which Last() picks up.
            form.buttonLogIn_ItemClick(form.buttonLogIn, null);
            var login = Application.OpenForms.OfType<LoginForm>().Last();
            Assert.Equal(loginForms + 1, Application.OpenForms.OfType<LoginForm>().Count());
            Assert.Equal("sa", login.txtUser.Text);
            login.Close();

            // About shows its text in a message box naming the program and its version.
            var messages = ProgramFixture.CloseMessageBoxes(() => form.buttonAbout_ItemClick(form.buttonAbout, null));
            Assert.Contains(messages, m => m.Contains("SmartView") && m.Contains("Version"));
        }
    }
}
