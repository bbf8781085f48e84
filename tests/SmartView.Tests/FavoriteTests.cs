/*
 * These tests save a view of the Customers list as a favourite through the FavoriteDialog, reopen
 * it, and delete it. They check the list tree, the filter SQL the program builds and the rows
 * written to the favourite tables in the system database. Modal dialogs and message boxes are
 * driven through ProgramFixture.WhileModal and CloseMessageBoxes. Pump runs queued UI work, so
 * each check comes after the step it depends on has been processed. One test gives a name too long
 * for the database and expects the dialog to stay open with the error, and no node to be added.
 */
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using SmartView.Dialogs;
using Xunit;

namespace SmartView.Tests
{
    /// <summary>
    /// Favourites: a view of a list saved, opened, changed and deleted.
    /// </summary>
    [Collection("Program")]
    public class FavoriteTests
    {
        private readonly ProgramFixture _program;

        public FavoriteTests(ProgramFixture program)
        {
            _program = program;
        }

        /// <summary>
        /// Counts rows for one favourite in the given table. The table name is put into the text
        /// and the number is passed as a parameter.
        /// </summary>
        private static int CountRows(string table, int favoriteNumber)
        {
            using (var connection = ProgramFixture.SystemDatabase())
            using (var command = new SqlCommand($"select count(*) from {table} where Favorite_Number = @favorite", connection))
            {
                command.Parameters.AddWithValue("@favorite", favoriteNumber);
                connection.Open();
                return (int)command.ExecuteScalar();
            }
        }

        [Fact]
        public void SavedViewOpensAgainAndIsDeleted()
        {
            _program.Open("Sales", "Customers");
            var form = _program.Form;
            form.gridView1.ActiveFilterString = "StartsWith([Customer Name], 'A') And [Customer Name] <> 'Smith and Sons'";
            // Pumping lets the grid apply the filter before sort and grouping are changed and the
            // view is saved.
            _program.Pump();
            form.gridView1.Columns["Customer Name"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            form.gridView1.Columns["Customer Class"].GroupIndex = 0;

            ProgramFixture.WhileModal(() => form.buttonAddFavorite_ItemClick(form.buttonAddFavorite, null), dialog =>
            {
                var favoriteDialog = (FavoriteDialog)dialog;
                favoriteDialog.txtName.Text = "A customers";
                favoriteDialog.chkAllUsers.Checked = true;
                favoriteDialog.btnSave_Click(favoriteDialog.btnSave, null);
            });
            _program.Pump();
            var node = _program.FindNode("A customers", _program.FindNode("Customers", _program.FindNode("Sales")));
            Assert.NotNull(node);
            // The tree node's Tag holds the favourite number that keys its rows in the SV001xx
            // tables.
            var favoriteNumber = (int)node.Tag;
            Assert.Equal("StartsWith([Customer Name], 'A') And [Customer Name] <> 'Smith and Sons'", form.DataObject.GetFilterString(favoriteNumber));
            // The saved view leaves exactly one row for this favourite in each of SV00103 and
            // SV00104.
            Assert.Equal(1, CountRows("SV00103", favoriteNumber));
            Assert.Equal(1, CountRows("SV00104", favoriteNumber));

            // Opened from another list, the favourite brings back its filter, sort and groups.
            _program.Open("Financial", "Accounts");
            // Opening another list first makes sure the filter, sort and grouping come from the
            // favourite and not from the grid still showing them.
            _program.Open("Sales", "Customers", "A customers");
            // StartsWith on Customer Name must be rewritten as a like 'A%' test on the trimmed
            // CUSTNAME column in the SQL sent.
            Assert.Contains("rtrim(RM00101.CUSTNAME) like  'A%' And rtrim(RM00101.CUSTNAME) <> 'Smith and Sons'", _program.LastSql);
            Assert.All(_program.Column("Customer Name"), name => Assert.StartsWith("A", name));
            Assert.Equal(DevExpress.Data.ColumnSortOrder.Descending, form.gridView1.Columns["Customer Name"].SortOrder);
            Assert.Equal(1, form.gridView1.GroupCount);
            Assert.True(form.buttonDeleteFavorite.Enabled);

            // The delete is confirmed by answering Yes. Afterwards the node is gone and none of
            // the five favourite tables keeps a row for the number.
            ProgramFixture.CloseMessageBoxes(() => form.buttonDeleteFavorite_ItemClick(form.buttonDeleteFavorite, null), DialogResult.Yes);
            Assert.Null(_program.FindNode("A customers", _program.FindNode("Customers", _program.FindNode("Sales"))));
            foreach (var table in new[] { "SV00100", "SV00101", "SV00103", "SV00104", "SV00105" })
                Assert.Equal(0, CountRows(table, favoriteNumber));
        }

        [Fact]
        public void AFavoriteTheDatabaseRefusesShowsTheErrorAndTheDialogStays()
        {
            _program.Open("Sales", "Customers");
            var form = _program.Form;
            ProgramFixture.WhileModal(() => form.buttonAddFavorite_ItemClick(form.buttonAddFavorite, null), dialog =>
            {
                var favoriteDialog = (FavoriteDialog)dialog;
                Assert.Equal(81, favoriteDialog.txtName.MaxLength);
                // MaxLength limits only typed input, so setting Text puts all 90 characters in,
                // more than the database accepts.
                favoriteDialog.txtName.Text = new string('x', 90);
                favoriteDialog.btnSave_Click(favoriteDialog.btnSave, null);
                // The failed save keeps the dialog open, so it must be cancelled for WhileModal to
                // return.
                Assert.True(favoriteDialog.Visible);
                favoriteDialog.btnCancel_Click(favoriteDialog.btnCancel, null);
            });
            // The database error is expected to come out as an exception when the queued work is
            // pumped.
            Assert.Throws<System.Exception>(() => _program.Pump());
            Assert.Null(_program.FindNode(new string('x', 90), _program.FindNode("Customers", _program.FindNode("Sales"))));
        }

        [Fact]
        public void SaLoadsOnlyFavoritesSharedWithAllUsers()
        {
            var dataObject = _program.Form.DataObject;
            // The favourite query is checked only as text, for the all-users flag and the company
            // id of -1.
            var sql = dataObject.GetFavoriteSql(string.Empty);
            Assert.Contains("All_Users = 1", sql);
            Assert.Contains("CMPANYID = -1", sql);
            // A favourite shared with all users is expected under Sales › Customers in the tree.
            Assert.NotNull(_program.FindNode("Customer Contacts", _program.FindNode("Customers", _program.FindNode("Sales"))));
        }
    }
}
