/*
 * Loads per-company reference data and Smart List column metadata from SQL Server and keeps it in
 * shared in-memory collections. The data covers account segments and their values, the company
 * list, and fiscal years and periods. Each loader fills a DataTable through a SqlDataAdapter query
 * and copies the rows into _companies, _fiscalYears or the Company's segments. The lookup methods
 * then search those collections with LINQ and return null, -1, 0, an empty string or today's date
 * when nothing matches. The account separator and currency settings come from the config store and
 * are queried from the database only while their key is blank, then written back. Columns,
 * calculated fields, summary items and sort items live in lists that callers fill, read by index
 * and clear between lists.
 */
namespace SmartView {
    #region using
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Classes;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Dialogs;
    using Properties;
    #endregion
    /// <summary>
    /// This class contains methods to access SQL.
    /// </summary>
    public partial class DataAccess {
        #region Account Segments
        /// <summary>
        /// Rebuilds the company's segment list from scratch. Clearing it and zeroing the count
        /// first means a second call replaces the segments instead of appending to them.
        /// </summary>
        public void LoadAccountSegmentsForCompany(Company company) {
            company.Segments.Clear();
            company.NumberOfSegments = 0;

            // company.Database is spliced in as the database prefix, so the same query runs
            // against whichever company database is passed in; names are right-trimmed in SQL.
            string sql = string.Format(
                "select SGMTNUMB as SegmentNumber, rtrim(SGMTNAME) as SegmentName, LOFSGMNT as LengthOfSegment, MNSEGIND as MainSegment, " +
                "(select count(*) from {0}..GL40200 where SGMTNUMB = SY00300.SGMTNUMB and DSCRIPTN <> '') as NumberOfSegmentValues " +
                "from {0}..SY00300", company.Database);
            DataTable getSegments = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(sql, _dataConnection)) {
                da.Fill(getSegments);
            }
            foreach (DataRow dr in getSegments.Rows) {
                // Each value goes through ToString and then short.Parse. A NULL column becomes an
                // empty string, and that or a value outside -32768..32767 throws and stops the
                // whole load.
                short segmentNumber = short.Parse(dr["SegmentNumber"].ToString());
                short lengthOfSegment = short.Parse(dr["LengthOfSegment"].ToString());
                string segmentName = dr["SegmentName"].ToString();
                // Only a stored value of exactly 1 marks the main segment; 0 or any other number
                // gives false.
                bool mainSegment = short.Parse(dr["MainSegment"].ToString()) == 1;

                company.AddSegment(segmentNumber, segmentName, lengthOfSegment, mainSegment);
                // The segment just added is fetched back by number so its values can be loaded
                // into it. Each segment therefore costs one extra query: 5 segments make 6 round
                // trips.
                AccountSegment segment = company.GetSegment(segmentNumber);
                LoadAccountSegmentValues(company, segment);
            }
        }

        /// <summary>LoadAccountSegmentValues</summary>
        public void LoadAccountSegmentValues(Company company, AccountSegment segment) {
            // Only values whose description is not empty are loaded, and ids and descriptions are
            // right-trimmed. Nothing is cleared here; values are added to the segment object
            // passed in.
            string sql = string.Format("select rtrim(SGMNTID) as SegmentId, rtrim(DSCRIPTN) as SegmentDesc from {0}..GL40200 where SGMTNUMB = {1} and DSCRIPTN <> ''", company.Database, segment.Number);
            DataTable getSegmentValues = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(sql, _dataConnection)) {
                da.Fill(getSegmentValues);
            }
            foreach (DataRow dr in getSegmentValues.Rows) {
                string id = dr["SegmentId"].ToString();
                string desc = dr["SegmentDesc"].ToString();
                segment.AddValue(id, desc);
            }
        }

        #endregion
        #region other
        /// <summary>
        /// The config setting wins whenever it is non-blank. The database is consulted only when
        /// the setting is empty or whitespace.
        /// </summary>
        public string GetAccountSeparator() {
            string separator = ConfigSettings.ReadSetting("AccountSeparator");

            if (string.IsNullOrWhiteSpace(separator)) {
                // Reads the separator for CurrentCompanyNumber from the SmartViewDatabase.
                // Constants.DefaultAccountSeparator is passed to GetSqlStringValue as the fallback
                // argument.
                string sql = "select RTRIM(ACSEGSEP) as ACSEGSEP from {0}..SY01500 where CMPANYID = {1}";
                sql = string.Format(sql, SmartViewDatabase, CurrentCompanyNumber);
                separator = GetSqlStringValue(sql, "ACSEGSEP", Constants.DefaultAccountSeparator);
                // Written back under one company-independent key, so later calls return this value
                // without querying, even after the current company changes.
                ConfigSettings.WriteSetting("AccountSeparator", separator);
            }

            return separator;
        }

        /// <summary>Load currency settings.</summary>
        public void GetCurrencySettings(Enums.ConnectorType connector, out string currencySymbol, out short currencySymbolPlacement, out bool includeSpace, out short negativeSymbol, out short negativeSymbolPlacement, out short negativeSymbolAmountPlacement, out short decimalSymbol, out short thousandsSymbol) {
            // Only a blank CurrencySymbol triggers the load; once it is set, the other seven keys
            // are read as they stand in the else branch.
            if (string.IsNullOrWhiteSpace(ConfigSettings.ReadSetting("CurrencySymbol"))) {
                // Only the DynamicsGp connector queries the database; every other connector takes
                // the values from DefaultConnector.
                if (connector == Enums.ConnectorType.DynamicsGp) {
                    string sql = Connectors.DynamicsGpConnector.GetCurrencyDetailsSql(SmartViewDatabase, DatabaseName);
                    DataTable dt = new DataTable();
                    using (SqlDataAdapter da = new SqlDataAdapter(sql, _dataConnection)) {
                        da.Fill(dt);
                    }
                    // Only the first row is used. An empty result falls back to the
                    // DefaultConnector values, so every out parameter is assigned on every path.
                    if (dt.Rows.Count > 0) {
                        currencySymbol = dt.Rows[0]["Currency_Symbol"].ToString();
                        currencySymbolPlacement = short.Parse(dt.Rows[0]["Currency_Symbol_Placement"].ToString());
                        includeSpace = short.Parse(dt.Rows[0]["Include_Space"].ToString()) == 1;
                        negativeSymbol = short.Parse(dt.Rows[0]["Negative_Symbol"].ToString());
                        negativeSymbolPlacement = short.Parse(dt.Rows[0]["Negative_Symbol_Placement"].ToString());
                        negativeSymbolAmountPlacement = short.Parse(dt.Rows[0]["Negative_Symbol_Amount_Placement"].ToString());
                        decimalSymbol = short.Parse(dt.Rows[0]["Decimal_Symbol"].ToString());
                        thousandsSymbol = short.Parse(dt.Rows[0]["Thousands_Symbol"].ToString());
                    } else {
                        Connectors.DefaultConnector.GetCurrencySettings(out currencySymbol, out currencySymbolPlacement, out includeSpace, out negativeSymbol, out negativeSymbolPlacement, out negativeSymbolAmountPlacement, out decimalSymbol, out thousandsSymbol);
                    }
                } else {
                    Connectors.DefaultConnector.GetCurrencySettings(out currencySymbol, out currencySymbolPlacement, out includeSpace, out negativeSymbol, out negativeSymbolPlacement, out negativeSymbolAmountPlacement, out decimalSymbol, out thousandsSymbol);
                }

                ConfigSettings.WriteSetting("CurrencySymbol", currencySymbol);
                ConfigSettings.WriteSetting("CurrencySymbolPlacement", currencySymbolPlacement.ToString(CultureInfo.InvariantCulture));
                ConfigSettings.WriteSetting("IncludeSpace", includeSpace.ToString());
                ConfigSettings.WriteSetting("NegativeSymbol", negativeSymbol.ToString(CultureInfo.InvariantCulture));
                ConfigSettings.WriteSetting("NegativeSymbolPlacement", negativeSymbolPlacement.ToString(CultureInfo.InvariantCulture));
                ConfigSettings.WriteSetting("NegativeSymbolAmountPlacement", negativeSymbolAmountPlacement.ToString(CultureInfo.InvariantCulture));
                ConfigSettings.WriteSetting("DecimalSymbol", decimalSymbol.ToString(CultureInfo.InvariantCulture));
                ConfigSettings.WriteSetting("ThousandsSymbol", thousandsSymbol.ToString(CultureInfo.InvariantCulture));
            } else {
                currencySymbol = ConfigSettings.ReadSetting("CurrencySymbol");
                currencySymbolPlacement = ConfigSettings.GetNumberSetting("CurrencySymbolPlacement");
                includeSpace = ConfigSettings.ReadSetting("IncludeSpace").ToUpper() == "TRUE";
                negativeSymbol = ConfigSettings.GetNumberSetting("NegativeSymbol");
                negativeSymbolPlacement = ConfigSettings.GetNumberSetting("NegativeSymbolPlacement");
                negativeSymbolAmountPlacement = ConfigSettings.GetNumberSetting("NegativeSymbolAmountPlacement");
                decimalSymbol = ConfigSettings.GetNumberSetting("DecimalSymbol");
                thousandsSymbol = ConfigSettings.GetNumberSetting("ThousandsSymbol");
            }
        }
        #endregion

        #region Companies

        public Company GetCompany(short companyNumber) {
            // Returns null when no loaded company has that number, and the first match if several
            // do.
            return _companies.FirstOrDefault(company => company.Number == companyNumber);
        }

        public Company GetCurrentCompany() {
            // Depends on CurrentCompanyNumber, which ChangeCompany sets.
            return GetCompany(CurrentCompanyNumber);
        }

        public string GetCompanyDatabaseFromNumber(short companyNumber) {
            // Returns the database of the first matching company, or an empty string when none
            // matches.
            return (from company in _companies where company.Number == companyNumber select company.Database).DefaultIfEmpty(string.Empty).First();
        }

        public int GetNumberOfCompanies() {
            return _companies.Count;
        }

        /// <summary>LoadCompanies</summary>
        public void LoadCompanies() {
            // Always rebuilds the list, so a second call does not duplicate companies.
            _companies.Clear();
            // The "sa" user gets at most one company, the row with CMPANYID -1, under a fixed name
            // and marked as default. It is added only when its database name is not empty.
            if (_userId == "sa") {
                string databaseName = string.Empty;
                string sql = "select rtrim(INTERID) as SqlDatabaseName from {0}..SY01500 where CMPANYID = -1";
                sql = string.Format(sql, SmartViewDatabase);
                databaseName = GetSqlStringValue(sql, "SqlDatabaseName", string.Empty);
                if (databaseName != string.Empty) {
                    _companies.Add(new Company(-1, "Fabrikam", databaseName, true, Constants.DefaultAccountSeparator));
                }
            } else {
                // Other users get the rows from the connector's company-list SQL for their user
                // id. A Default_Company value of exactly 1 marks the default.
                string sql = Connectors.DynamicsGpConnector.GetCompanyListSql(SmartViewDatabase, _userId);
                DataTable getCompanies = new DataTable();
                using (SqlDataAdapter da = new SqlDataAdapter(sql, _dataConnection)) {
                    da.Fill(getCompanies);
                }
                foreach (DataRow dr in getCompanies.Rows) {
                    short companyNumber = short.Parse(dr["Company_Number"].ToString());
                    string companyName = dr["Company_Name"].ToString();
                    string database = dr["Database_Name"].ToString();
                    bool defaultCompany = short.Parse(dr["Default_Company"].ToString()) == 1;

                    // Each company starts with the constant default separator, not the value from
                    // GetAccountSeparator.
                    _companies.Add(new Company(companyNumber, companyName, database, defaultCompany, Constants.DefaultAccountSeparator));
                }
            }

            //set font underlined if more than 1 company
            if (SmartView.StaticVar != null && _companies.Count > 1) {
                // Underlines the company caption only when the main form instance exists and more
                // than one company was loaded; nothing here removes the underline.
                SmartView.StaticVar.txtCompany.Appearance.Font = new Font(SmartView.StaticVar.txtCompany.Appearance.Font, FontStyle.Underline);
            }
        }

        /// <summary>
        /// Node cells are name, database and number in that order, so the tree's columns must be
        /// laid out to match.
        /// </summary>
        public void FillCompanyTree(TreeList companyTree) {
            TreeListNode defaultNode = null;
            companyTree.Nodes.Clear();
            foreach (Company company in _companies) {
                TreeListNode node = companyTree.AppendNode(new object[] { company.Name, company.Database, company.Number }, null);
                // If several companies share the current number, the last one appended gets the
                // focus.
                if (company.Number == CurrentCompanyNumber) {
                    defaultNode = node;
                }
            }

            // When no company matches CurrentCompanyNumber, for example before one is chosen, the
            // tree's focus is left as it is.
            if (defaultNode != null) {
                companyTree.SetFocusedNode(defaultNode);
            }
        }

        public Company GetDefaultCompany() {
            // Returns the first company flagged Default, or null when none is flagged.
            return _companies.FirstOrDefault(company => company.Default);
        }

        /// <summary>
        /// Uses its own connection built from GetConnectionString rather than _dataConnection.
        /// SqlDataAdapter.Fill opens a closed connection and closes it again, so the Close calls
        /// below find it already closed. Returns true only when a default company was found and
        /// applied through ChangeCompany.
        /// </summary>
        public bool LoadDefaultCompany() {
            DataTable getDefaultCompany = new DataTable();
            SqlConnection connection = new SqlConnection(GetConnectionString());
            if (_userId == "sa") {
                // The "sa" path reads the CMPANYID -1 row and passes -1 as the company number.
                using (SqlDataAdapter da = new SqlDataAdapter(string.Format("select rtrim(CMPNYNAM) as CompanyName, rtrim(INTERID) as SqlDatabaseName from {0}..SY01500 where CMPANYID = -1", SmartViewDatabase), connection)) {
                    da.Fill(getDefaultCompany);
                }
                if (getDefaultCompany.Rows.Count > 0) {
                    string companyName = getDefaultCompany.Rows[0]["CompanyName"].ToString();
                    string databaseName = getDefaultCompany.Rows[0]["SqlDatabaseName"].ToString();
                    ChangeCompany(-1, companyName, databaseName);
                    connection.Close();
                    return true;
                }

                connection.Close();
                return false;
            }
            // For other users the default must have both External_Access = 1 and Default_Company =
            // 1 for their USERID. "top 1" keeps a single row if several qualify. The user id goes
            // through SqlHelper.FormatString before being embedded.
            using (SqlDataAdapter da = new SqlDataAdapter(string.Format("select top 1 SV10100.CMPANYID as CompanyNumber, rtrim(SY01500.CMPNYNAM) as CompanyName, rtrim(SY01500.INTERID) as SqlDatabaseName " +
                "from {0}..SV10100 SV10100 inner join {0}..SY01500 SY01500 on SV10100.CMPANYID = SY01500.CMPANYID " +
                "where External_Access = 1 and Default_Company = 1 and USERID = {1}", SmartViewDatabase, SqlHelper.FormatString(_userId)), connection)) {
                da.Fill(getDefaultCompany);
            }
            if (getDefaultCompany.Rows.Count > 0) {
                short defaultCompanyNumber = short.Parse(getDefaultCompany.Rows[0]["CompanyNumber"].ToString());
                string defaultCompanyName = getDefaultCompany.Rows[0]["CompanyName"].ToString();
                string defaultDatabaseName = getDefaultCompany.Rows[0]["SqlDatabaseName"].ToString();
                ChangeCompany(defaultCompanyNumber, defaultCompanyName, defaultDatabaseName);
                connection.Close();
                return true;
            }

            connection.Close();
            // On false the current company fields are left unchanged.
            return false;

        }

        /// <summary>
        /// Sets both DatabaseName and CurrentCompanyId to the database name. It does not reload
        /// segments, fiscal years or companies, so callers that need them must load them
        /// afterwards.
        /// </summary>
        public void ChangeCompany(short companyNumber, string companyName, string database) {
            if (SmartView.StaticVar != null) {
                // The caption is updated only when the main form instance exists.
                SmartView.StaticVar.txtCompany.Caption = companyName;
            }
            DatabaseName = database;
            CurrentCompanyNumber = companyNumber;
            CurrentCompanyName = companyName;
            CurrentCompanyId = database;
        }

        #endregion

        #region Popup Windows

        /// <summary>
        /// The dialog is modeless, so the caller continues at once; the SQL text is filled in after
        /// the dialog is shown.
        /// </summary>
        public void DebugSql(string sqlScript) {
            DebugSqlDialog debugsqldialog = new DebugSqlDialog();
            debugsqldialog.Show();
            debugsqldialog.Activate();
            debugsqldialog.txtSql.Text = sqlScript;
        }

        public void DisplayError(Exception ex) {
            // With Debug set, a dialog shows the source, message and stack trace. Otherwise only
            // the message appears, in a modal MessageBox.
            if (Debug) {
                ErrorDialog errordialog = new ErrorDialog();
                errordialog.Activate();
                errordialog.Show();
                errordialog.DisplayError(ex.Source, ex.Message, ex.StackTrace);
            } else {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// The field id packs the table number into the hundreds and the field number into the last
        /// two digits: 12345 gives table 123 and field 45. Integer division truncates toward zero,
        /// so -12345 gives -123 and -45.
        /// </summary>
        public void SplitTableField(int fieldId, out short tableNumber, out short fieldNumber) {
            try {
                tableNumber = (short)(fieldId / 100);
                fieldNumber = (short)(fieldId - (tableNumber * 100));
            } catch (Exception ex) {
                DisplayError(ex);
                tableNumber = 0;
                fieldNumber = 0;
            }
        }

        public string GetUserId() {
            return _userId;
        }

        public string GetCompanyName() {
            return CurrentCompanyName;
        }

        /// <summary>
        /// The field is kept in _calculatedFields so AddCalculatedFieldsToGridview can add it to a
        /// grid again later, and it is also added to the given grid right away.
        /// </summary>
        public void AddCalculatedField(GridView grid, string name, string calculation, UnboundColumnType type, short decimalPlaces, string format) {
            CalculatedField calcfield = new CalculatedField(name, calculation, type, decimalPlaces, format);
            _calculatedFields.Add(calcfield);
            AddCalculatedFieldToGridview(grid, calcfield);
        }

        public void ClearCalculatedFields() {
            // Clears only the stored list; columns already added to a grid stay there.
            _calculatedFields.Clear();
        }

        /// <summary>
        /// Currency, percent, quantity and real map to Decimal, and date and time map to DateTime. Any
        /// other code is shown as a String column.
        /// </summary>
        public UnboundColumnType GetUnboundColumnTypeFromCalcType(short calcType) {
            switch (calcType) {
                case 0:		//Currency
                case 2:		//Percent
                case 3:		//Quantity
                case 4:		//Real
                    return UnboundColumnType.Decimal;
                case 1:		//Date
                case 5:		//Time
                    return UnboundColumnType.DateTime;
                default:
                    return UnboundColumnType.String;
            }
        }

        /// <summary>
        /// decimalPlaces indexes the format arrays directly, so it must lie within their bounds or
        /// an exception is thrown. Codes above 5 get no format.
        /// </summary>
        public string GetCalculatedFieldFormat(short calcType, short decimalPlaces) {
            switch (calcType) {
                case 0:		//Currency
                    // decimalPlaces picks the array entry directly, so a value of 2 selects the
                    // third currency format.
                    return CurrencyThousandsFormats[decimalPlaces];
                case 1:		//Date
                    return Constants.FormatDate;
                case 2:		//Percent
                    return PercentThousandsFormats[decimalPlaces];
                case 3:		//Quantity
                case 4:		//Real
                    return QuantityFormats[decimalPlaces];
                case 5:		//Time
                    return Constants.FormatTime;
                default:
                    return string.Empty;
            }
        }

        public void AddCalculatedFieldsToGridview(GridView grid) {
            // Columns are added in the order the fields were stored.
            foreach (CalculatedField calc in _calculatedFields) {
                AddCalculatedFieldToGridview(grid, calc);
            }
        }

        public void AddCalculatedFieldToGridview(GridView grid, CalculatedField calc) {
            // The column is created by field name and driven by the stored unbound expression.
            // VisibleIndex set to the column count places it after the existing columns.
            GridColumn gridcolumn = grid.Columns.AddField(calc.Name);
            gridcolumn.UnboundExpression = calc.Calc;
            gridcolumn.VisibleIndex = grid.Columns.Count;
            // Calculated columns are read-only and cannot be filtered or auto-filtered.
            gridcolumn.OptionsColumn.AllowEdit = false;
            gridcolumn.UnboundType = calc.Type;
            gridcolumn.OptionsFilter.AllowFilter = false;
            gridcolumn.OptionsFilter.AllowAutoFilter = false;
            string format = calc.Format;
            // The format type follows the unbound type, so the stored format string is applied as
            // numeric, date-time or plain text.
            switch (calc.Type) {
                case UnboundColumnType.Decimal:
                    gridcolumn.DisplayFormat.FormatType = FormatType.Numeric;
                    break;
                case UnboundColumnType.DateTime:
                    gridcolumn.DisplayFormat.FormatType = FormatType.DateTime;
                    break;
                default:
                    gridcolumn.DisplayFormat.FormatType = FormatType.None;
                    break;
            }
            gridcolumn.DisplayFormat.FormatString = format;
            gridcolumn.Name = calc.Name;
            gridcolumn.Visible = true;
            grid.Columns.Add(gridcolumn);
        }

        public void LoadFiscalYears() {
            // Always rebuilds the year list before reading.
            _fiscalYears.Clear();
            DataTable getFiscalYears = new DataTable();
            // The query has no database prefix, so it reads from whatever database _dataConnection
            // currently points at.
            using (SqlDataAdapter da = new SqlDataAdapter("select YEAR1 as FiscalYear, FSTFSCDY as StartDate, LSTFSCDY as EndDate, HISTORYR as HistoryYear from SY40101", _dataConnection)) {
                da.Fill(getFiscalYears);
            }
            foreach (DataRow dr in getFiscalYears.Rows) {
                short year = short.Parse(dr["FiscalYear"].ToString());
                // Dates are turned into text and parsed back in the current culture. A NULL date
                // gives an empty string and throws.
                DateTime startDate = DateTime.Parse(dr["StartDate"].ToString());
                DateTime endDate = DateTime.Parse(dr["EndDate"].ToString());
                // Only a trimmed value of exactly "1" marks a history year.
                bool historyYear = dr["HistoryYear"].ToString().Trim() == "1";
                _fiscalYears.Add(new FiscalYear(year, startDate, endDate, historyYear));
            }
        }

        public List<int> FillFiscalYearList() {
            // Years come back in load order, widened from short to int.
            return _fiscalYears.Select(fiscalyear => fiscalyear.Year).Select(year => (int)year).ToList();
        }

        public void LoadFiscalPeriods(int year) {
            // LoadFiscalYears must run first. GetFiscalYear returns null for a year that was not
            // loaded, and ClearPeriods would then throw a NullReferenceException.
            FiscalYear fiscalYear = GetFiscalYear(year);
            fiscalYear.ClearPeriods();

            // Excludes period 0, keeps only SERIES 0 rows and orders by period number, so periods
            // are added in ascending order.
            string sql = string.Format(
                "select PERIODID as PeriodNumber, rtrim(PERNAME) as PeriodName, PERIODDT as StartDate, PERDENDT as EndDate " +
                "from SY40100 where YEAR1 = {0} and SERIES = 0 and PERIODID <> 0 order by PERIODID", year);
            DataTable getPeriods = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(sql, _dataConnection)) {
                da.Fill(getPeriods);
            }
            foreach (DataRow dr in getPeriods.Rows) {
                short periodNumber = short.Parse(dr["PeriodNumber"].ToString());
                string periodName = dr["PeriodName"].ToString();
                DateTime startDate = DateTime.Parse(dr["StartDate"].ToString());
                DateTime endDate = DateTime.Parse(dr["EndDate"].ToString());
                fiscalYear.AddPeriod(periodNumber, periodName, startDate, endDate);
            }
        }

        public FiscalYear GetFiscalYear(int year) {
            return _fiscalYears.FirstOrDefault(fiscalyear => fiscalyear.Year == year);
        }

        public FiscalYear GetFiscalYear(DateTime findDate) {
            // Both ends are inclusive and the time of day is compared too. If loaded years
            // overlap, the first one in load order wins.
            return _fiscalYears.FirstOrDefault(fiscalyear => findDate >= fiscalyear.StartDate && findDate <= fiscalyear.EndDate);
        }

        public FiscalPeriod GetFiscalPeriod(FiscalYear year, string periodName) {
            // Names match exactly and case-sensitively; returns null when no period has that name.
            return year.FiscalPeriods.FirstOrDefault(period => period.PeriodName == periodName);
        }

        public short GetCurrentFiscalYear() {
            FiscalYear fiscalYear = GetFiscalYear(DateTime.Today);
            // Returns 0 when today falls outside every loaded fiscal year.
            return (short)(fiscalYear == null ? 0 : fiscalYear.Year);
        }

        public DateTime GetFiscalYearStartDate(int year) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            // An unknown year yields today's date, which callers cannot tell apart from a real
            // start date; the end-date lookup below does the same.
            return fiscalYear == null ? DateTime.Today : fiscalYear.StartDate;
        }

        public DateTime GetFiscalYearEndDate(int year) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            return fiscalYear == null ? DateTime.Today : fiscalYear.EndDate;
        }

        /// <summary>
        /// Falls back to today when either the year or the named period is missing; the end-date
        /// variant below follows the same rule.
        /// </summary>
        public DateTime GetFiscalPeriodStartDate(int year, string periodName) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            if (fiscalYear != null) {
                FiscalPeriod fiscalPeriod = GetFiscalPeriod(fiscalYear, periodName);
                if (fiscalPeriod != null) {
                    return fiscalPeriod.StartDate;
                }
            }

            return DateTime.Today;
        }

        public DateTime GetFiscalPeriodEndDate(int year, string periodName) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            if (fiscalYear != null) {
                FiscalPeriod fiscalPeriod = GetFiscalPeriod(fiscalYear, periodName);
                if (fiscalPeriod != null) {
                    return fiscalPeriod.EndDate;
                }
            }

            return DateTime.Today;
        }

        public short GetNumberOfPeriods(int year) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            // Returns 0 for a year that was not loaded.
            return (short)(fiscalYear == null ? 0 : fiscalYear.NumberOfPeriods);
        }

        public void FillFiscalPeriodsCombobox(int year, ComboBoxEdit combobox) {
            // The items are cleared before the year is looked up. An unknown year then throws at
            // FiscalPeriods and leaves the box empty.
            combobox.Properties.Items.Clear();
            FiscalYear fiscalYear = GetFiscalYear(year);
            foreach (FiscalPeriod fiscalPeriod in fiscalYear.FiscalPeriods) {
                // FiscalPeriod objects, not strings, are stored, so
                // GetFiscalPeriodNumberFromCombobox can cast the selection back.
                combobox.Properties.Items.Add(fiscalPeriod);
            }
        }

        public List<string> GetFiscalPeriodsList(int year) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            // Throws a NullReferenceException for a year that was not loaded.
            return fiscalYear.FiscalPeriods.Select(period => period.PeriodName).ToList();
        }

        public short GetFiscalPeriodNumberFromCombobox(ComboBoxEdit combobox) {
            // With nothing selected the cast yields null, and reading PeriodNumber throws.
            FiscalPeriod fiscalPeriod = (FiscalPeriod)combobox.SelectedItem;
            return fiscalPeriod.PeriodNumber;
        }

        public string GetFiscalPeriodName(int year, short periodNumber) {
            FiscalYear fiscalYear = GetFiscalYear(year);
            if (fiscalYear == null) {
                return string.Empty;
            }
            // Returns the name of the first period with that number; an empty string when the year
            // or the period is missing.
            foreach (FiscalPeriod fiscalPeriod in fiscalYear.FiscalPeriods.Where(fiscalperiod => fiscalperiod.PeriodNumber == periodNumber)) {
                return fiscalPeriod.PeriodName;
            }
            return string.Empty;
        }

        #region Smart List columns
        /// <summary>
        /// The new column's Index is the list count before insertion, so it always equals its
        /// position in _columns. The direct-index getters below rely on that. Loaded is true for
        /// non-list fields and, for list fields, only when the column is selected. Default needs
        /// the column to be selected with favoriteNumber 0.
        /// </summary>
        public int AddColumn(int smartlistIndex, string columnName, string sqlScript, string format,
                              string summaryMethod, short fieldType, short tableNumber, int fieldNumber, short productId, int columnNumber, short sortColumn, short sortOrder, bool columnSelected, int favoriteNumber, int listId) {
            int index = _columns.Count;
            Column newColumn = new Column(index, columnName, sqlScript, fieldType, format) { ColumnNumber = columnNumber, FieldNumber = fieldNumber, SortColumn = sortColumn, SortOrder = sortOrder, TableNumber = tableNumber, SummaryMethod = summaryMethod, ProductId = productId, ListId = listId, Loaded = (columnSelected && fieldType == Constants.FieldTypeList) || fieldType != Constants.FieldTypeList, Default = (columnSelected && favoriteNumber == 0) };
            _columns.Add(newColumn);

            // Selected list-type columns in a SmartListBuilder list have their SQL wrapped in a
            // CASE that maps stored item numbers to text. For example, script X with rows (1,
            // Open) and (2, Closed) becomes "case X when 1 then … when 2 then … end", with each
            // text passed through SqlHelper.FormatString. A number with no row yields NULL because
            // there is no else branch.
            if (columnSelected && fieldType == Constants.FieldTypeList && _smartLists[smartlistIndex].Connector == Enums.ConnectorType.SmartListBuilder) {
                string sql = GetListItemSql(smartlistIndex, index);
                // An empty item query or an empty result leaves the column's script unchanged.
                if (!string.IsNullOrWhiteSpace(sql)) {
                    DataTable dt = new DataTable();
                    using (SqlDataAdapter da = new SqlDataAdapter(sql, _dataConnection)) {
                        da.Fill(dt);
                    }
                    if (dt.Rows.Count > 0) {
                        string newSql = "case " + _columns[index].SqlScript;
                        foreach (DataRow dr in dt.Rows) {
                            int id = int.Parse(dr["List_Item"].ToString());
                            string value = dr["List_Value"].ToString();
                            newSql += string.Format(" when {0} then {1}", id, SqlHelper.FormatString(value));
                        }
                        newSql += " end";
                        _columns[index].SqlScript = newSql;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Real and any unknown code both map to the literal field type 5.
        /// </summary>
        public short GetFieldTypeFromCalcType(short calcType) {
            switch (calcType) {
                case 0:		//Currency
                    return Constants.FieldTypeCurrency;
                case 1:		//Date
                    return Constants.FieldTypeDate;
                case 2:		//Percent
                    return Constants.FieldTypePercentage;
                case 3:		//Quantity
                    return Constants.FieldTypeQuantity;
                case 4:		//Real
                    return 5;
                case 5:		//Time
                    return Constants.FieldTypeTime;
                default:
                    return 5;
            }
        }

        public void ClearColumns() {
            _columns.Clear();
        }

        public int GetColumnCount() {
            return _columns.Count;
        }

        public int GetIndexFromColumnName(string columnName) {
            // Returns -1 when no column has that name, or the first match's index if several do.
            return (from column in _columns where column.ColumnName == columnName select column.Index).DefaultIfEmpty(-1).First();
        }

        public int GetIndexFromSortedColumnName(string columnName) {
            // Searches the sort items and compares names through GetColumnName. A sort item whose
            // index lies outside _columns therefore throws. The result is a column index, or -1.
            return (from item in _sortItems where GetColumnName(item.Index) == columnName select item.Index).DefaultIfEmpty(-1).First();
        }

        public int GetIndexFromColumnNumber(int columnNumber) {
            return (from column in _columns where column.ColumnNumber == columnNumber select column.Index).DefaultIfEmpty(-1).First();
        }

        public Column GetColumnFromIndex(int index) {
            // Returns null when no column has that index.
            return _columns.FirstOrDefault(column => column.Index == index);
        }

        public int GetIndexFromTableFieldNumber(short tableNumber, int fieldNumber) {
            // Needs both the table and field numbers to match; returns -1 otherwise.
            return (from column in _columns where column.TableNumber == tableNumber && column.FieldNumber == fieldNumber select column.Index).DefaultIfEmpty(-1).First();
        }

        public string GetFieldSqlScript(int index) {
            // Indexes _columns directly, so an index of -1 or one past the end throws
            // ArgumentOutOfRangeException; the same holds for the getters below.
            return _columns[index].SqlScript;
        }

        public string GetFormat(int index) {
            return _columns[index].Format;
        }

        public string GetColumnName(int index) {
            return _columns[index].ColumnName;
        }

        public int GetFieldType(int index) {
            return _columns[index].FieldType;
        }

        public int GetFieldType(string fieldName) {
            // An unknown name gives index -1, which throws ArgumentOutOfRangeException.
            return _columns[GetIndexFromColumnName(fieldName)].FieldType;
        }

        public string GetSummaryMethod(int index) {
            return _columns[index].SummaryMethod;
        }
        #endregion

        #region Summary items
        public void ClearSummaryItems() {
            _summaryItems.Clear();
        }

        public void AddSummaryItem(string columnName, short summaryMethod, string displayFormat) {
            // Duplicates are not checked, so the same column can hold several summary items.
            _summaryItems.Add(new SummaryItem(columnName, summaryMethod, displayFormat));
        }

        public int GetSummaryItemCount() {
            return _summaryItems.Count;
        }

        public bool IsSummaryMissing(string columnName) {
            // True when no item uses the column name, which includes an empty list.
            return _summaryItems.All(summaryItem => summaryItem.ColumnName != columnName);
        }

        public short GetSummaryItemMethod(int index) {
            // Indexes into the summary list by position, so valid indexes run from 0 to
            // GetSummaryItemCount() - 1.
            return _summaryItems[index].Method;
        }

        public string GetSummaryItemColumn(int index) {
            return _summaryItems[index].ColumnName;
        }

        public string GetSummaryItemDisplayFormat(int index) {
            return _summaryItems[index].DisplayFormat;
        }
        #endregion

        #region Sort Items
        public void ClearSortItems() {
            _sortItems.Clear();
        }

        public void RemoveSortItem(int columnIndex) {
            // Removes only the first sort item with that column index; nothing happens if none
            // matches.
            foreach (SortItem item in _sortItems.Where(item => item.Index == columnIndex)) {
                _sortItems.Remove(item);
                // Returning right after Remove also stops the enumeration. Continuing the Where
                // over a list just modified would throw InvalidOperationException.
                return;
            }
        }
        #endregion
    }
}
