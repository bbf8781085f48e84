/*
 * Checks the state ProgramFixture leaves after its start. The login form is filled with sa and the
 * sign-in succeeded. The window shows the company and the user id. The list tree holds the
 * Financial and Sales groups, with Customers under Sales.
 */
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace SmartView.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture _program;

        public StartTests(ProgramFixture program)
        {
            _program = program;
        }

        [Fact]
        public void LoginFormSignsInAndLoadsTheListTree()
        {
            Assert.Equal("sa", _program.Login.txtUser.Text);
            Assert.True(_program.SignedIn);
            Assert.Equal("Fabrikam, Inc.", _program.Form.txtCompany.Caption);
            Assert.Equal("sa", _program.Form.txtUserId.Caption);
            var groups = _program.Form.SmartListTreeList.Nodes.Cast<TreeListNode>().Select(n => n.GetDisplayText(0)).ToList();
            Assert.Contains("Financial", groups);
            Assert.Contains("Sales", groups);
            Assert.NotNull(_program.FindNode("Customers", _program.FindNode("Sales")));
        }
    }
}
