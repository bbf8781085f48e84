using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Dialogs;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// The program as its start joins it: the main window shows the login form, and sa signs in
    /// against the SQL Server stand-in (started by scripts/test.sh). One window serves every test
    /// of the collection, because the program keeps it in a static field.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public const string Password = "sa-StandIn1";

        public SmartView Form { get; }

        public LoginForm Login { get; }

        public bool SignedIn { get; }

        public ProgramFixture()
        {
            Form = new SmartView();
            Form.Show();
            Login = Application.OpenForms.OfType<LoginForm>().Single();
            SignedIn = Login.SignIn(Login.txtServer.Text, "sa", Password);
            Login.Close();
            // Debug mode: errors open an ErrorDialog instead of a message box, and each list query
            // opens a DebugSqlDialog.
            Form.DataObject.Debug = true;
        }

        /// <summary>
        /// A connection to the system database as sa, for tests that read or set its rows.
        /// </summary>
        public static System.Data.SqlClient.SqlConnection SystemDatabase()
        {
            return new System.Data.SqlClient.SqlConnection("Data Source=127.0.0.1,1433;Initial Catalog=SYSTEMDB;User ID=sa;Password=" + Password);
        }

        public void Dispose()
        {
            Form.Close();
        }

        /// <summary>
        /// Signs sa in again on the fixture's window, after a test that signed in as someone else.
        /// </summary>
        public void SignInAsSa()
        {
            SmartView.StaticVar = Form;
            new LoginForm().SignIn(Login.txtServer.Text, "sa", Password);
            Form.DataObject.Debug = true;
        }

        /// <summary>
        /// Sets a key of the settings file the program reads, and reads the settings again.
        /// </summary>
        public static void SetSetting(string key, string value)
        {
            var configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            configuration.AppSettings.Settings[key].Value = value;
            configuration.Save(System.Configuration.ConfigurationSaveMode.Modified);
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
            // Mono's RefreshSection keeps its loaded settings: its cached configuration is dropped.
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
            var system = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", flags)?.GetValue(null);
            system?.GetType().GetField("cfg", flags)?.SetValue(system, null);
        }

        public TreeListNode FindNode(string text, TreeListNode parent = null)
        {
            var nodes = parent == null ? Form.SmartListTreeList.Nodes : parent.Nodes;
            return nodes.Cast<TreeListNode>().FirstOrDefault(n => n.GetDisplayText(0) == text);
        }

        /// <summary>
        /// Picks a list (or a favourite under it) in the list tree and waits for the grid to fill.
        /// </summary>
        public void Open(string group, string list, string favorite = null)
        {
            var node = FindNode(list, FindNode(group));
            if (favorite != null)
                node = FindNode(favorite, node);
            Form.SmartListTreeList.FocusedNode = null;
            Form.SmartListTreeList.FocusedNode = node;
            Pump();
        }

        /// <summary>
        /// Lets the grid's timer fill it, as the message loop does in the running program.
        /// </summary>
        public void Pump()
        {
            for (int i = 0; i < 500 && Form.timer1.Enabled; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Application.DoEvents();
            var errors = Application.OpenForms.OfType<ErrorDialog>().ToList();
            var sql = Application.OpenForms.OfType<DebugSqlDialog>().ToList();
            LastSql = sql.Count > 0 ? sql.Last().txtSql.Text : LastSql;
            sql.ForEach(d => d.Close());
            errors.ForEach(d => d.Close());
            if (errors.Count > 0)
                throw new Exception(errors[0].txtMessage.Text + Environment.NewLine + errors[0].txtStackTrace.Text);
        }

        /// <summary>
        /// The last list query that debug mode showed.
        /// </summary>
        public string LastSql { get; private set; }

        public List<string> Column(string caption)
        {
            var table = (System.Data.DataTable)Form.SmartViewGrid.DataSource;
            return table.Rows.Cast<System.Data.DataRow>().Select(r => r[caption].ToString()).ToList();
        }

        /// <summary>
        /// Runs an action, answering the message boxes it shows and returning their captions and texts.
        /// </summary>
        public static List<string> CloseMessageBoxes(Action action, DialogResult answer = DialogResult.Cancel)
        {
            var shown = new List<string>();
            WhileModal(action, box =>
            {
                // Mono draws a message box's text itself: it is read from the form's string fields.
                var texts = box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box));
                shown.Add(box.Text + ": " + string.Join(" ", texts));
                box.DialogResult = answer;
            });
            return shown;
        }

        /// <summary>
        /// Runs an action; each modal window it opens is handed to respond, which must close it.
        /// </summary>
        public static void WhileModal(Action action, Action<Form> respond)
        {
            var known = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => !known.Contains(f) && f.Modal && f.Visible).ToList())
                {
                    known.Add(box);
                    respond(box);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
