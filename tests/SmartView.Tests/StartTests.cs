using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using SmartView.Dialogs;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// The start as the program joins it: the main window opens the login form, and sa signs in
    /// against the SQL Server stand-in (started by scripts/test.sh).
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        [Fact]
        public void LoginFormSignsInAndLoadsTheListTree()
        {
            var form = new SmartView();
            form.Show();
            var login = Application.OpenForms.OfType<LoginForm>().Single();
            Assert.Equal("sa", login.txtUser.Text);

            Assert.True(login.SignIn(login.txtServer.Text, "sa", "sa-StandIn1"));

            Assert.Equal("Fabrikam, Inc.", form.txtCompany.Caption);
            Assert.Equal("sa", form.txtUserId.Caption);
            var groups = form.SmartListTreeList.Nodes.Cast<TreeListNode>().Select(n => n.GetDisplayText(0)).ToList();
            Assert.Contains("Financial", groups);
            Assert.Contains("Sales", groups);
            login.Close();
            form.Close();
        }
    }
}
