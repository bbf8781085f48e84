/*
 * Holds a report's configuration collections and a profit-and-loss model. ProfitAndLossData owns a
 * shared column layout and years; each year owns categories, each category owns subcategories and
 * account rows, and each row keeps month entries plus quarter entries derived from them. The Add
 * methods set the Data and Year back-pointers that NumberOfColumns and every Node need.
 * UpdateTotals on a year rolls rows and child categories up into each category's Totals row. Node
 * flattens a row or category into an object array: description slots, then per visible period the
 * visible period-value columns, then the visible year-level value columns.
 */
using System.Linq;

namespace SmartView
{
    public partial class DataAccess
    {
        #region Private Readonly Fields

        /// <summary>
        /// Each collection is created empty with the instance and is readonly, so the list
        /// reference never changes though its contents can.
        /// </summary>
        private readonly System.Collections.Generic.List<Enums.ConnectorType> _connectors = new System.Collections.Generic.List<Enums.ConnectorType>();
        private readonly System.Collections.Generic.List<ParentGroup> _parentGroups = new System.Collections.Generic.List<ParentGroup>();
        private readonly System.Collections.Generic.List<SmartList> _smartLists = new System.Collections.Generic.List<SmartList>();
        private readonly System.Collections.Generic.List<Column> _columns = new System.Collections.Generic.List<Column>();
        private readonly System.Collections.Generic.List<SortItem> _sortItems = new System.Collections.Generic.List<SortItem>();
        private readonly System.Collections.Generic.List<GroupItem> _groupItems = new System.Collections.Generic.List<GroupItem>();
        private readonly System.Collections.Generic.List<SummaryItem> _summaryItems = new System.Collections.Generic.List<SummaryItem>();
        private readonly System.Collections.Generic.List<FiscalYear> _fiscalYears = new System.Collections.Generic.List<FiscalYear>();
        private readonly System.Collections.Generic.List<Company> _companies = new System.Collections.Generic.List<Company>();
        private readonly System.Collections.Generic.List<CalculatedField> _calculatedFields = new System.Collections.Generic.List<CalculatedField>();

        /// <summary>
        /// One profit-and-loss model per DataAccess instance; its constructor already supplies the
        /// default column layout, so it is usable before any columns are set.
        /// </summary>
        private readonly ProfitAndLossData _gpProfitAndLossData = new ProfitAndLossData();

        private readonly System.Collections.Generic.List<Note> _notes = new System.Collections.Generic.List<Note>();
        /// <summary>
        /// Receivables and payables keep separate aging bucket lists, each bucket pairing a name
        /// with an end value stored as a short.
        /// </summary>
        private readonly System.Collections.Generic.List<AgingBucket> _receivablesAgingBuckets = new System.Collections.Generic.List<AgingBucket>();
        private readonly System.Collections.Generic.List<AgingBucket> _payablesAgingBuckets = new System.Collections.Generic.List<AgingBucket>();

        /// <summary>
        /// Fixed-length arrays: four receivables slots and two payables slots, every slot null
        /// until assigned.
        /// </summary>
        private readonly string[] _receivablesUserDefinedPrompts = new string[4];
        private readonly string[] _payablesUserDefinedPrompts = new string[2];
        #endregion

        #region Public Fields

        public string GPMajorMinorVersion = "10.00";

        /// <summary>
        /// Each of the six format arrays has six slots, all null at construction.
        /// </summary>
        public string[] CurrencyFormats = new string[6];
        public string[] PercentFormats = new string[6];
        public string[] QuantityFormats = new string[6];
        public string[] CurrencyThousandsFormats = new string[6];
        public string[] PercentThousandsFormats = new string[6];
        public string[] QuantityThousandsFormats = new string[6];
        public int VariancePercentageDecimals = 2;

        #endregion

        #region Protected Classes

        /// <summary>
        /// Pairs a bucket name with its end value; the parameterless constructor leaves Name null
        /// and End zero.
        /// </summary>
        protected class AgingBucket
        {
            public AgingBucket()
            {
            }
            public AgingBucket(string name, short end)
            {
                Name = name;
                End = end;
            }
            public string Name { get; set; }
            public short End { get; set; }
        }

        /// <summary>
        /// Ties a text to a column name and an account; the constructor's argument order is text,
        /// column name, account.
        /// </summary>
        protected class Note
        {
            public Note()
            {
            }

            public Note(string text, string columnName, string account)
            {
                Text = text;
                Account = account;
                ColumnName = columnName;
            }

            public string Text { get; set; }
            public string ColumnName { get; set; }
            public string Account { get; set; }
        }
        #endregion

        #region Private Fields
        private int _commandTimeout = 60;
        #endregion

        #region Public Classes

        public partial class CalculatedField
        {
            /// <summary>
            /// The full constructor sets name, calculation text, DevExpress unbound column type,
            /// decimal places and format in one step; the parameterless one leaves them at their
            /// defaults.
            /// </summary>
            public CalculatedField()
            {
            }
            public CalculatedField(string name, string calc, DevExpress.Data.UnboundColumnType type, short decimalPlaces, string format)
            {
                Name = name;
                Calc = calc;
                Type = type;
                DecimalPlaces = decimalPlaces;
                Format = format;
            }
            public string Name { get; set; }
        }

        /// <summary>
        /// Root of the model: SQL-backed fields, the column layout shared by every year, and the
        /// years. Columns are read live by the count properties, so changing a column's Visible
        /// flag changes every year's layout at once.
        /// </summary>
        public class ProfitAndLossData
        {
            public ProfitAndLossData()
            {
                Fields = new System.Collections.Generic.List<ProfitAndLossField>();
                Years = new System.Collections.Generic.List<ProfitAndLossYear>();
                // Of these fourteen defaults only AccountName, NetChange and the Value-type
                // Balance start visible, so each visible period contributes one slot. "Balance"
                // appears twice, as a per-period value and as a year value; Node tells them apart
                // because each loop filters by field type before switching on the name.
                Columns = new System.Collections.Generic.List<ProfitAndLossColumn>
                {
                    new ProfitAndLossColumn("AccountName", Enums.ProfitAndLossFieldType.Description, true),
                    new ProfitAndLossColumn("AccountNumber", Enums.ProfitAndLossFieldType.Description, false),
                    new ProfitAndLossColumn("NetChange", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.NetChange, true, false),
                    new ProfitAndLossColumn("BudgetNetChange", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.NetChange, false, true),
                    new ProfitAndLossColumn("VarianceNetChange", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.Variance, false, true),
                    new ProfitAndLossColumn("VarianceNetChangePercentage", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.VariancePercentage, false, true),
                    new ProfitAndLossColumn("Balance", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.Balance, false, false),
                    new ProfitAndLossColumn("BudgetBalance", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.Balance, false, true),
                    new ProfitAndLossColumn("VarianceBalance", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.Variance, false, true),
                    new ProfitAndLossColumn("VarianceBalancePercentage", Enums.ProfitAndLossFieldType.PeriodValue, Enums.ProfitAndLossValueType.VariancePercentage, false, true),
                    new ProfitAndLossColumn("Balance", Enums.ProfitAndLossFieldType.Value, Enums.ProfitAndLossValueType.Balance, true, false),
                    new ProfitAndLossColumn("Budget", Enums.ProfitAndLossFieldType.Value, Enums.ProfitAndLossValueType.Balance, false, true),
                    new ProfitAndLossColumn("Variance", Enums.ProfitAndLossFieldType.Value, Enums.ProfitAndLossValueType.Variance, false, true),
                    new ProfitAndLossColumn("VariancePercentage", Enums.ProfitAndLossFieldType.Value, Enums.ProfitAndLossValueType.VariancePercentage, false, true)
                };
            }

            public System.Collections.Generic.List<ProfitAndLossField> Fields { get; set; }

            public System.Collections.Generic.List<ProfitAndLossColumn> Columns { get; set; }

            public System.Collections.Generic.List<ProfitAndLossYear> Years { get; set; }

            /// <summary>
            /// These three counts include only visible columns and are recomputed on every read,
            /// which is what NumberOfColumns multiplies and adds.
            /// </summary>
            public int PeriodColumns
            {
                get { return Columns.Count(column => column.FieldType == Enums.ProfitAndLossFieldType.PeriodValue && column.Visible); }
            }

            public int DescriptionColumns
            {
                get { return Columns.Count(column => column.FieldType == Enums.ProfitAndLossFieldType.Description && column.Visible); }
            }

            public int ValueColumns
            {
                get { return Columns.Count(column => column.FieldType == Enums.ProfitAndLossFieldType.Value && column.Visible); }
            }

            /// <summary>
            /// Same as the three-argument overload with hidden false.
            /// </summary>
            public void AddField(string name, string sqlScript)
            {
                Fields.Add(new ProfitAndLossField(name, sqlScript));
            }

            public void AddField(string name, string sqlScript, bool hidden)
            {
                Fields.Add(new ProfitAndLossField(name, sqlScript, hidden));
            }

            /// <summary>
            /// The new year is found again by number to set its Data back-pointer. If a calendar
            /// year with that number already exists, the lookup returns the earlier one, which then
            /// gets Data and is returned, while the new entry keeps Data null.
            /// </summary>
            public ProfitAndLossYear AddYear(int calendarYear)
            {
                Years.Add(new ProfitAndLossYear(calendarYear));
                Year(calendarYear).Data = this;
                return Year(calendarYear);
            }

            /// <summary>
            /// Same pattern as the calendar overload, but the lookup matches the FiscalYear
            /// instance by reference, so the instance passed here is the one that finds the new
            /// entry.
            /// </summary>
            public ProfitAndLossYear AddYear(FiscalYear fiscalYear)
            {
                Years.Add(new ProfitAndLossYear(fiscalYear));
                Year(fiscalYear).Data = this;
                return Year(fiscalYear);
            }

            /// <summary>
            /// Only calendar-year entries are searched, so a fiscal year never matches by number;
            /// returns null when none matches.
            /// </summary>
            public ProfitAndLossYear Year(int calendarYear)
            {
                return Years.Where(year => year.Type == Enums.ManagementReportDateType.CalendarYear).FirstOrDefault(year => year.CalendarYear == calendarYear);
            }

            public ProfitAndLossYear Year(FiscalYear fiscalYear)
            {
                // FiscalYear instances are matched by reference, so only
                // the same instance passed to AddYear finds its year; an equal but separate
                // FiscalYear object returns null.
                return Years.Where(year => year.Type == Enums.ManagementReportDateType.FiscalYear).FirstOrDefault(year => year.FiscalYear == fiscalYear);
            }
        }

        /// <summary>
        /// One report year of either kind; Type says whether CalendarYear or FiscalYear is the
        /// meaningful field. Data must be set, as AddYear does, before NumberOfColumns or any Node
        /// is read.
        /// </summary>
        public class ProfitAndLossYear
        {
            public Enums.ManagementReportDateType Type;
            public int CalendarYear;
            public FiscalYear FiscalYear;

            public ProfitAndLossYear(int calendarYear)
            {
                Type = Enums.ManagementReportDateType.CalendarYear;
                CalendarYear = calendarYear;

                Categories = new System.Collections.Generic.List<ProfitAndLossCategory>();

                // All twelve periods start visible; removing entries from this list drops those
                // periods from NumberOfColumns and from every Node.
                VisiblePeriods = new System.Collections.Generic.List<short>();
                for (short period = 1; period <= 12; period++)
                    VisiblePeriods.Add(period);
            }

            public ProfitAndLossYear(FiscalYear fiscalYear)
            {
                Type = Enums.ManagementReportDateType.FiscalYear;
                FiscalYear = fiscalYear;

                Categories = new System.Collections.Generic.List<ProfitAndLossCategory>();

                VisiblePeriods = new System.Collections.Generic.List<short>();
                // Visible periods run from 1 to the fiscal year's own period count, so fiscalYear
                // must not be null here.
                for (short period = 1; period <= FiscalYear.NumberOfPeriods; period++)
                    VisiblePeriods.Add(period);
            }

            public System.Collections.Generic.List<ProfitAndLossCategory> Categories { get; set; }
            public System.Collections.Generic.List<short> VisiblePeriods { get; set; }

            public ProfitAndLossData Data { get; set; }

            public int NumberOfColumns
            {
                // Example with the default columns and all 12 calendar periods visible: 12 * 1 + 1
                // + 1 = 14 slots.
                get { return (VisiblePeriods.Count * Data.PeriodColumns) + Data.DescriptionColumns + Data.ValueColumns; }
            }

            /// <summary>
            /// A year built from a calendar number reports 12 periods; a fiscal year leaves
            /// CalendarYear at 0 and falls through to the fiscal year's period count.
            /// </summary>
            public short NumberOfPeriods
            {
                get 
                { 
                    if (CalendarYear != 0) 
                        return 12; 
                    else
                        return FiscalYear.NumberOfPeriods;
                }
            }

            /// <summary>
            /// Like AddYear, the new category is found again by name to set Year; a duplicate name
            /// returns the first category of that name.
            /// </summary>
            public ProfitAndLossCategory AddCategory(string name)
            {
                Categories.Add(new ProfitAndLossCategory(name));
                Category(name).Year = this;
                return Category(name);
            }

            public ProfitAndLossCategory Category(string name)
            {
                return Categories.FirstOrDefault(category => category.Name == name);
            }

            /// <summary>
            /// Rolls up each top-level category, which recurses into its own subcategories; call it
            /// after rows and their period balances are in place and before reading category nodes.
            /// </summary>
            public void UpdateTotals()
            {
                foreach (var category in Categories)
                {
                    category.UpdateTotals();
                }
            }
        }

        /// <summary>
        /// A grouping node holding subcategories and account rows. Totals is a rolled-up row
        /// rebuilt by UpdateTotals, and ShowChildren starts true.
        /// </summary>
        public class ProfitAndLossCategory
        {
            public ProfitAndLossCategory(string name)
            {
                Name = name;
                Categories = new System.Collections.Generic.List<ProfitAndLossCategory>();
                Rows = new System.Collections.Generic.List<ProfitAndLossRow>();
                Totals = new ProfitAndLossRow();
                ShowChildren = true;
            }

            public string Name { get; set; }
            public System.Collections.Generic.List<ProfitAndLossCategory> Categories { get; set; }
            public System.Collections.Generic.List<ProfitAndLossRow> Rows { get; set; }
            public ProfitAndLossRow Totals { get; set; }
            public ProfitAndLossYear Year { get; set; }
            public bool ShowChildren { get; set; }

            public object[] Node
            {
                get { return GetNode(); }
            }

            /// <summary>
            /// Builds the same layout as a row's Node but from Totals, then writes the category
            /// name into slot 0. Each visible period needs a non-quarter entry in Totals, or First
            /// throws InvalidOperationException; after UpdateTotals, Totals has an entry for each
            /// month any child row or category carried.
            /// </summary>
            public object[] GetNode()
            {
                var c = 0;
                var node = new object[Year.NumberOfColumns];

                foreach (var column in Year.Data.Columns)
                {
                    // Description slots get empty strings; a category has no account number or
                    // name of its own.
                    if (column.FieldType == Enums.ProfitAndLossFieldType.Description && column.Visible)
                    {
                        node[c] = ("");
                        c++;
                    }
                }

                // Periods are walked in VisiblePeriods order, and inside each period the visible
                // period-value columns in list order, so with two such columns visible the slots
                // alternate between them period by period.
                foreach (var period in Year.VisiblePeriods)
                {
                    // The month or period entry with this number; quarter entries are skipped.
                    var periodBalance = Totals.PeriodBalances.First(balance => balance.PeriodNumber == period && balance.PeriodType != Enums.ProfitAndLossPeriodType.Quarter);
                    foreach (var column in Year.Data.Columns)
                    {
                        if (column.FieldType == Enums.ProfitAndLossFieldType.PeriodValue && column.Visible)
                        {
                            // A visible column whose name matches no case leaves its slot null but
                            // still advances c, so later values keep their positions.
                            switch (column.Name)
                            {
                                case "Balance":
                                    node[c] = periodBalance.BalanceAmount;
                                    break;
                                case "NetChange":
                                    node[c] = periodBalance.NetChange;
                                    break;
                                case "BudgetBalance":
                                    node[c] = periodBalance.BudgetBalance;
                                    break;
                                case "BudgetNetChange":
                                    node[c] = periodBalance.BudgetNetChange;
                                    break;
                                case "VarianceBalance":
                                    node[c] = periodBalance.VarianceBalance;
                                    break;
                                case "VarianceBalancePercentage":
                                    node[c] = periodBalance.VarianceBalancePercentage;
                                    break;
                                case "VarianceNetChange":
                                    node[c] = periodBalance.VarianceNetChange;
                                    break;
                                case "VarianceNetChangePercentage":
                                    node[c] = periodBalance.VarianceNetChangePercentage;
                                    break;
                            }
                            c++;
                        }
                    }
                }

                // Year-level values come last, after every period's slots, in column list order.
                foreach (var column in Year.Data.Columns)
                {
                    if (column.FieldType == Enums.ProfitAndLossFieldType.Value && column.Visible)
                    {
                        switch (column.Name)
                        {
                            case "Balance":
                                node[c] = Totals.Balance;
                                break;
                            case "Budget":
                                node[c] = Totals.BudgetAmount;
                                break;
                            case "Variance":
                                node[c] = Totals.Variance;
                                break;
                            case "VariancePercentage":
                                node[c] = Totals.VariancePercentage;
                                break;
                        }
                        c++;
                    }
                }

                // Slot 0 is written last, replacing the first description slot's empty string with
                // the category name; with the default layout that is the AccountName slot.
                node[0] = Name;

                return node;
            }

            /// <summary>
            /// Unlike the year's AddCategory this returns nothing. The child inherits this
            /// category's Year, so Year must already be set here for the child's Node to work.
            /// </summary>
            public void AddCategory(string name)
            {
                Categories.Add(new ProfitAndLossCategory(name));
                Category(name).Year = Year;
            }

            public ProfitAndLossCategory Category(string name)
            {
                return Categories.FirstOrDefault(category => category.Name == name);
            }

            /// <summary>
            /// The new row gets this category's Year; because lookup is by account number, a
            /// duplicate number returns and updates the earlier row.
            /// </summary>
            public ProfitAndLossRow AddRow(string accountNumber, string accountName)
            {
                Rows.Add(new ProfitAndLossRow(accountNumber, accountName));
                Row(accountNumber).Year = Year;
                return Row(accountNumber);
            }

            public ProfitAndLossRow Row(string accountNumber)
            {
                return Rows.FirstOrDefault(row => row.AccountNumber == accountNumber);
            }

            /// <summary>
            /// Adds a zero month entry for every period of the year, and through UpdateQuarter a
            /// zero quarter entry for each group of three months. UpdateTotals clears these, so
            /// they last only until the next roll-up.
            /// </summary>
            public void DefaultTotalPeriods()
            {
                for (short p = 1; p <= Year.NumberOfPeriods; p++)
                {
                    Totals.AddPeriodBalance(Enums.ProfitAndLossPeriodType.Month, p, 0, 0);
                }
            }

            /// <summary>
            /// Resets Balance, BudgetAmount and all period entries, then recomputes depth-first:
            /// each child category totals itself before being added in, then this category's own
            /// rows are added.
            /// </summary>
            public void UpdateTotals()
            {
                Totals.PeriodBalances.Clear();
                Totals.Balance = 0;
                Totals.BudgetAmount = 0;

                // An empty category returns here with cleared totals.
                if (Categories.Count <= 0 && Rows.Count <= 0)
                    return;

                // Period entries in Totals are created on first use, so their order follows the
                // order in which children present them.
                foreach (var category in Categories)
                {
                    category.UpdateTotals();
                    Totals.Balance += category.Totals.Balance;
                    Totals.BudgetAmount += category.Totals.BudgetAmount;
                    // Every child period entry, whether month or quarter, is added into the entry
                    // of the same type and number.
                    foreach (var balance in category.Totals.PeriodBalances)
                    {
                        var total = Totals.PeriodBalance(balance);
                        total.BalanceAmount += balance.BalanceAmount;
                        total.BudgetBalance += balance.BudgetBalance;
                        total.NetChange += balance.NetChange;
                        total.BudgetNetChange += balance.BudgetNetChange;
                    }
                }

                // Rows contribute their stored Balance and BudgetAmount as they stand; rows are
                // not recomputed here.
                foreach (var row in Rows)
                {
                    Totals.Balance += row.Balance;
                    Totals.BudgetAmount += row.BudgetAmount;
                    foreach (var balance in row.PeriodBalances)
                    {
                        var total = Totals.PeriodBalance(balance);
                        total.BalanceAmount += balance.BalanceAmount;
                        total.BudgetBalance += balance.BudgetBalance;
                        total.NetChange += balance.NetChange;
                        total.BudgetNetChange += balance.BudgetNetChange;
                    }
                }
                
            }
        }

        /// <summary>
        /// One account line, or a category's totals when made with the parameterless constructor.
        /// PeriodBalances holds month entries plus quarter entries kept in step by UpdateQuarter.
        /// </summary>
        public class ProfitAndLossRow
        {
            public ProfitAndLossRow()
            {
                FieldValues = new System.Collections.Generic.List<ProfitAndLossFieldValue>();
                PeriodBalances = new System.Collections.Generic.List<ProfitAndLossPeriodBalance>();
            }
            public ProfitAndLossRow(string accountNumber, string accountName)
            {
                AccountNumber = accountNumber;
                AccountName = accountName;

                FieldValues = new System.Collections.Generic.List<ProfitAndLossFieldValue>();
                PeriodBalances = new System.Collections.Generic.List<ProfitAndLossPeriodBalance>();
            }

            public string AccountNumber { get; set; }
            public string AccountName { get; set; }
            public decimal Balance { get; set; }
            public decimal BudgetAmount { get; set; }
            public decimal Variance { get; set; }
            public decimal VariancePercentage { get; set; }

            public ProfitAndLossYear Year { get; set; }

            public System.Collections.Generic.List<ProfitAndLossFieldValue> FieldValues { get; set; }
            public System.Collections.Generic.List<ProfitAndLossPeriodBalance> PeriodBalances { get; set; }

            /// <summary>
            /// Same layout as the category node: empty description slots, then per visible period
            /// the visible period-value columns, then the year-level values. No account text is
            /// written into the description slots here.
            /// </summary>
            public object[] Node
            {
                get
                {
                    var c = 0;
                    // Year must be set, as AddRow does, or reading Year.NumberOfColumns throws
                    // NullReferenceException.
                    var node = new object[Year.NumberOfColumns];

                    foreach (var column in Year.Data.Columns)
                    {
                        if (column.FieldType == Enums.ProfitAndLossFieldType.Description && column.Visible)
                        {
                            node[c] = ("");
                            c++;
                        }
                    }

                    foreach (var period in Year.VisiblePeriods)
                    {
                        // Read by period number, as the category node does.
                        var periodBalance = PeriodBalances.First(balance => balance.PeriodNumber == period && balance.PeriodType != Enums.ProfitAndLossPeriodType.Quarter);
                        foreach (var column in Year.Data.Columns)
                        {
                            if (column.FieldType == Enums.ProfitAndLossFieldType.PeriodValue && column.Visible)
                            {
                                switch (column.Name)
                                {
                                    case "Balance":
                                        node[c] = periodBalance.BalanceAmount;
                                        break;
                                    case "NetChange":
                                        node[c] = periodBalance.NetChange;
                                        break;
                                    case "BudgetBalance":
                                        node[c] = periodBalance.BudgetBalance;
                                        break;
                                    case "BudgetNetChange":
                                        node[c] = periodBalance.BudgetNetChange;
                                        break;
                                    case "VarianceBalance":
                                        node[c] = periodBalance.VarianceBalance;
                                        break;
                                    case "VarianceBalancePercentage":
                                        node[c] = periodBalance.VarianceBalancePercentage;
                                        break;
                                    case "VarianceNetChange":
                                        node[c] = periodBalance.VarianceNetChange;
                                        break;
                                    case "VarianceNetChangePercentage":
                                        node[c] = periodBalance.VarianceNetChangePercentage;
                                        break;
                                }
                                c++;
                            }
                        }
                    }

                    // Variance and VariancePercentage here are the stored properties, not derived
                    // from Balance and BudgetAmount.
                    foreach (var column in Year.Data.Columns)
                    {
                        if (column.FieldType == Enums.ProfitAndLossFieldType.Value && column.Visible)
                        {
                            switch (column.Name)
                            {
                                case "Balance":
                                    node[c] = Balance;
                                    break;
                                case "Budget":
                                    node[c] = BudgetAmount;
                                    break;
                                case "Variance":
                                    node[c] = Variance;
                                    break;
                                case "VariancePercentage":
                                    node[c] = VariancePercentage;
                                    break;
                            }
                            c++;
                        }
                    }

                    return node;
                }
            }
            /// <summary>
            /// The value is kept as a string next to its field definition; its note starts as an
            /// empty string.
            /// </summary>
            public void AddFieldValue(ProfitAndLossField field, string value)
            {
                FieldValues.Add(new ProfitAndLossFieldValue(field, value));
            }

            /// <summary>
            /// Budget amounts are stored as zero. A month entry also refreshes its quarter; a
            /// quarter entry is stored without further work.
            /// </summary>
            public void AddPeriodBalance(Enums.ProfitAndLossPeriodType periodType, short periodNumber, decimal netChange, decimal balance)
            {
                PeriodBalances.Add(new ProfitAndLossPeriodBalance(periodType, periodNumber, netChange, balance, 0, 0));

                if (periodType == Enums.ProfitAndLossPeriodType.Month)
                    UpdateQuarter(periodNumber, netChange, balance, 0, 0);
            }

            /// <summary>
            /// Quarter bounds come from the month number: period 5 gives (5 - 1) / 3 + 1 = 2, start
            /// (2 - 1) * 3 + 1 = 4, end 6. Numbers past 12 keep counting, so period 13 gives
            /// quarter 5 covering months 13 to 15.
            /// </summary>
            public void UpdateQuarter(short periodNumber, decimal netChange, decimal balance, decimal budgetNetChange, decimal budgetBalance)
            {
                var quarter = (short)(((periodNumber - 1) / 3) + 1);
                var start = (short)(((quarter - 1) * 3) + 1);
                var end = (short)(start + 2);
                decimal quarterlyNetChange = 0;
                decimal quarterlyBalance = 0;
                decimal quarterlyBudgetNetChange = 0;
                decimal quarterlyBudgetBalance = 0;

                // The quarter is recomputed from whichever of its months already exist, so adding
                // months one at a time leaves a running partial sum of net changes until the third
                // month arrives, and the balances are those of the latest month.
                // The amount arguments are not used for this; only stored month entries count.
                for (var month = start; month <= end; month++)
                {
                    // Example: months 4 (net 10, balance 110) and 5 (net 20, balance 130) present
                    // and 6 missing gives quarter 2 a net change of 30 and a balance of 130.
                    if (PeriodBalance(Enums.ProfitAndLossPeriodType.Month, month) != null)
                    {
                        quarterlyNetChange += PeriodBalance(Enums.ProfitAndLossPeriodType.Month, month).NetChange;
                        quarterlyBalance = PeriodBalance(Enums.ProfitAndLossPeriodType.Month, month).BalanceAmount;
                        quarterlyBudgetNetChange += PeriodBalance(Enums.ProfitAndLossPeriodType.Month, month).BudgetNetChange;
                        quarterlyBudgetBalance = PeriodBalance(Enums.ProfitAndLossPeriodType.Month, month).BudgetBalance;
                    }
                }

                // A new quarter entry goes through the six-argument AddPeriodBalance with type
                // Quarter, so UpdateQuarter is not entered again; an existing one is overwritten
                // in place.
                if (PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, quarter) == null)
                {
                    AddPeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, quarter, quarterlyNetChange, quarterlyBalance, quarterlyBudgetNetChange, quarterlyBudgetBalance);
                }
                else
                {
                    PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, quarter).NetChange = quarterlyNetChange;
                    PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, quarter).BalanceAmount = quarterlyBalance;
                    PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, quarter).BudgetNetChange = quarterlyBudgetNetChange;
                    PeriodBalance(Enums.ProfitAndLossPeriodType.Quarter, quarter).BudgetBalance = quarterlyBudgetBalance;
                }
            }

            /// <summary>
            /// The month entry is stored before its quarter is refreshed, so the quarter always
            /// includes it. Adding the same month twice stores two entries, but lookups and the
            /// quarter use only the first.
            /// </summary>
            public void AddPeriodBalance(Enums.ProfitAndLossPeriodType periodType, short periodNumber, decimal netChange, decimal balance, decimal budgetNetChange, decimal budgetBalance)
            {
                PeriodBalances.Add(new ProfitAndLossPeriodBalance(periodType, periodNumber, netChange, balance, budgetNetChange, budgetBalance));

                if (periodType == Enums.ProfitAndLossPeriodType.Month)
                    UpdateQuarter(periodNumber, netChange, balance, budgetNetChange, budgetBalance);
            }

            /// <summary>
            /// Returns null when no entry has both the type and the number.
            /// </summary>
            public ProfitAndLossPeriodBalance PeriodBalance(Enums.ProfitAndLossPeriodType periodType, short periodNumber)
            {
                return PeriodBalances.FirstOrDefault(balance => balance.PeriodType == periodType && balance.PeriodNumber == periodNumber);
            }

            /// <summary>
            /// This row's entry of the same type and number as balance, added at zero when missing.
            /// </summary>
            public ProfitAndLossPeriodBalance PeriodBalance(ProfitAndLossPeriodBalance balance)
            {
                var total = PeriodBalance(balance.PeriodType, balance.PeriodNumber);
                if (total == null)
                    PeriodBalances.Add(total = new ProfitAndLossPeriodBalance(balance.PeriodType, balance.PeriodNumber, 0, 0));
                return total;
            }
        }

        /// <summary>
        /// A named SQL script; Hidden defaults to false.
        /// </summary>
        public class ProfitAndLossField
        {
            public ProfitAndLossField(string name, string sqlScript, bool hidden = false)
            {
                Name = name;
                SqlScript = sqlScript;
                Hidden = hidden;
            }

            public string Name { get; set; }
            public string SqlScript { get; set; }
            public bool Hidden { get; set; }
        }

        /// <summary>
        /// The three-argument constructor leaves ValueType at the enum's default value and
        /// BudgetColumn false.
        /// </summary>
        public class ProfitAndLossColumn
        {
            public ProfitAndLossColumn()
            {

            }
            public ProfitAndLossColumn(string name, Enums.ProfitAndLossFieldType fieldType, bool visible)
            {
                Name = name;
                FieldType = fieldType;
                Visible = visible;
                BudgetColumn = false;
            }

            public ProfitAndLossColumn(string name, Enums.ProfitAndLossFieldType fieldType, Enums.ProfitAndLossValueType valueType, bool visible, bool budgetColumn = false)
            {
                Name = name;
                FieldType = fieldType;
                ValueType = valueType;
                Visible = visible;
                BudgetColumn = budgetColumn;
            }

            public string Name { get; set; }
            public Enums.ProfitAndLossFieldType FieldType { get; set; }
            public Enums.ProfitAndLossValueType ValueType { get; set; }
            public bool BudgetColumn { get; set; }
            public bool Visible { get; set; }
        }

        /// <summary>
        /// Value and NoteString are public fields rather than properties.
        /// </summary>
        public class ProfitAndLossFieldValue
        {
            public ProfitAndLossFieldValue(ProfitAndLossField field, string value)
            {
                Field = field;
                Value = value;
                NoteString = string.Empty;
            }

            public ProfitAndLossField Field { get; set; }
            public string Value;
            public string NoteString;
        }

        /// <summary>
        /// Stored amounts for one month or quarter; the four variance values are computed on every
        /// read and never stored.
        /// </summary>
        public class ProfitAndLossPeriodBalance
        {
            public ProfitAndLossPeriodBalance()
            { }
            public ProfitAndLossPeriodBalance(Enums.ProfitAndLossPeriodType periodType, short periodNumber, decimal netChange, decimal balanceAmount, decimal budgetNetChange = 0, decimal budgetBalance = 0)
            {
                PeriodType = periodType;
                PeriodNumber = periodNumber;
                NetChange = netChange;
                BalanceAmount = balanceAmount;
                BudgetNetChange = budgetNetChange;
                BudgetBalance = budgetBalance;
            }
            public Enums.ProfitAndLossPeriodType PeriodType { get; set; }
            public short PeriodNumber { get; set; }
            public decimal NetChange { get; set; }
            public decimal BalanceAmount { get; set; }
            public decimal BudgetNetChange { get; set; }
            public decimal BudgetBalance { get; set; }
            /// <summary>
            /// Actual minus budget, positive when the actual net change exceeds the budget.
            /// </summary>
            public decimal VarianceNetChange
            {
                get { return NetChange - BudgetNetChange; }
            }
            /// <summary>
            /// A ratio, not scaled by 100: net change 120 against a budget of 100 gives 20 / 100 =
            /// 0.2; a zero budget yields 0 instead of dividing by zero.
            /// </summary>
            public decimal VarianceNetChangePercentage
            {
                get
                {
                    return BudgetNetChange == 0
                        ? 0
                        : (NetChange - BudgetNetChange) / BudgetNetChange;
                }
            }
            public decimal VarianceBalance
            {
                get { return BalanceAmount - BudgetBalance; }
            }
            /// <summary>
            /// Same rule for balances: balance 90 against a budget of 120 gives -30 / 120 = -0.25,
            /// and a zero budget yields 0.
            /// </summary>
            public decimal VarianceBalancePercentage
            {
                get
                {
                    return BudgetBalance == 0
                        ? 0
                        : (BalanceAmount - BudgetBalance) / BudgetBalance;
                }
            }
        }

        #endregion
    }
}
