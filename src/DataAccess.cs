/*
 * Connects to the SmartView and company databases on SQL Server and loads the session state that
 * the rest of this partial class reads. Initialise stores the server, login and config settings,
 * and CreateDataConnection supplies the shared _dataConnection used by most queries here.
 * LoadConnectors drives GetDynamicsGpSettings, which fills install flags, account separator,
 * security role, companies, version, segments, fiscal years, budgets and number formats in a fixed
 * order. Other methods test connectivity, change a SQL login password, encrypt and decrypt strings
 * with TripleDES, and check registration from E1REG. The rest resolve security roles and count the
 * keys needed to open extender and SmartList builder reports.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using SmartView.Classes;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace SmartView
{
    public partial class DataAccess
    {
        #region WORK VARIABLES
        /// <summary>
        /// Shared connection for the setup queries; null until CreateDataConnection runs, so those
        /// methods throw if called first. SqlDataAdapter.Fill opens a closed connection and closes
        /// it again, so the connection is never left open between calls here.
        /// </summary>
        private SqlConnection _dataConnection = null;
        /// <summary>
        /// Login name saved by Initialise; it is the USERID filter for the SV10000, SV10200 and
        /// SV10300 role lookups.
        /// </summary>
        private string _userId = null;
        #endregion

        #region PUBLIC VARIABLES

        /// <summary>
        /// Both masks stay null until Initialise reads them from config.
        /// </summary>
        public string MaskPhoneNumber = null;
        public string MaskSsn = null;

        /// <summary>
        /// Set equal to SmartViewDatabase by Initialise; the key-count queries use it as the
        /// database holding the EXT extender tables.
        /// </summary>
        public string DatabaseName = null;
        public string Server = null;

        /// <summary>
        /// Left at User when SV10000 has no row for the login; GetUserSecuritySettings overwrites
        /// it, and IsPowerUser branches on it.
        /// </summary>
        public Enums.SecurityType UserSecurityType = Enums.SecurityType.User;
        /// <summary>
        /// Filled from SV10000 for Role users, then overwritten by a device role and then by a
        /// company role, so a non-blank company role wins.
        /// </summary>
        public string SecurityRole = null;
        /// <summary>
        /// For linked users this holds the SECURITYROLEID column value, later used as the USERID in
        /// the SY10500 power-user check.
        /// </summary>
        public string LinkedUserId = null;

        // Dynamics GP Settings
        public string AccountSeparator = Constants.DefaultAccountSeparator;
        /// <summary>
        /// Reset to 2 by GetDynamicsGpSettings before currency settings are read.
        /// </summary>
        public short DefaultDecimals = 2;
        /// <summary>
        /// Company number used as CMPANYID in the SY10500 and SV10300 queries.
        /// </summary>
        public short CurrentCompanyNumber = 1;
        /// <summary>
        /// Used as the database name in the instance GetNumberOfExtenderKeys query.
        /// </summary>
        public string CurrentCompanyId = String.Empty;
        public string CurrentCompanyName = String.Empty;
        // 0 - not retrieved yet
        // 8 - 2008
        // 9 - 2009
        // 10 - 2010
        // 11 - 2011
        // 12 - 2013
        // 13 - 2014
        // 14 - 2015
        public int GpVersion = 0;
        /// <summary>
        /// True when the setup table's AGEBY is 0; receivables and payables both write it, so
        /// whichever settings method ran last decides.
        /// </summary>
        private bool _useDueDateForAging = true;
        /// <summary>
        /// Read from config in Initialise.
        /// </summary>
        public bool Debug = false;

        // product registrations
        public bool SmartListBuilderInstalled = false;
        public bool FieldServiceInstalled = false;
        public bool ProjectAccountingInstalled = false;
        public bool ExtenderInstalled = false;
        public bool FixedAssetsInstalled = false;
        public bool HumanResourcesInstalled = false;
        public bool AnalyticalAccountingInstalled = false;
        public bool ManufacturingInstalled = false;
        public bool CanadianPayrollInstalled = false;

        // Web Service User
        public string SmartViewUser = null;
        /// <summary>
        /// Stores the password exactly as passed to Initialise, alongside SmartViewUser.
        /// </summary>
        public string SmartViewPassword = null;

        // Where SmartView was installed
        public string SmartViewDatabase = null;

        // Using Windows or SQL authentication
        public bool UseWindowsAuthentication = false;

        // Dynamics object prefix
        private const string DynamicsPrefix = ".";
        #endregion

        /// <summary>
        /// Only records settings and credentials; no connection is opened. Call it before anything
        /// that needs SmartViewDatabase, Server or _userId.
        /// </summary>
        public void Initialise(string server, string user, string password)
        {
            // Debug and the database come from config, so the database name is fixed for the
            // session unless reassigned.
            Debug = ConfigSettings.GetBooleanSetting("Debug");
            // Where is SmartView installed?
            SmartViewDatabase = ConfigSettings.ReadSetting("Database");
            // DatabaseName starts as the same database; the extender key queries read
            // DatabaseName, so changing it redirects them.
            DatabaseName = SmartViewDatabase;
            
            Server = server;
            _userId = user;

            // A blank CommandTimeout setting leaves _commandTimeout at its existing value.
            var timeoutString = ConfigSettings.ReadSetting("CommandTimeout");
            if (!string.IsNullOrWhiteSpace(timeoutString))
            {
                // int.Parse throws FormatException on a non-numeric setting, which escapes
                // Initialise.
                _commandTimeout = int.Parse(timeoutString);
            }

            // Login used to connect to SQL Server
            SmartViewUser = user;
            SmartViewPassword = password;

            // Masks for phone numbers and social security numbers
            MaskPhoneNumber = ConfigSettings.ReadSetting("PhoneNumberFormat");
            // Null when the setting is absent, as for the phone mask above.
            MaskSsn = ConfigSettings.ReadSetting("SocialSecurityNumberFormat");
        }

        /// <summary>
        /// Verify SmartView is installed.
        /// </summary>
        /// <returns></returns>
        public bool IsSmartViewInstalled()
        {
            // A fresh connection from GetConnectionString is handed to DoesSqlObjectExist with
            // object type code U and the name SV00100 in the SmartView database.
            var connection = new SqlConnection(GetConnectionString());
            return DoesSqlObjectExist("SV00100", "U", SmartViewDatabase, connection);
        }

        // Create the data connection
        public void CreateDataConnection(string connectionString)
        {
            // Only constructs the connection; it is not opened here, since each adapter opens and
            // closes it on demand.
            _dataConnection = new SqlConnection(connectionString);
        }

        // Load all of the connectors (types) a user has access to
        public void LoadConnectors()
        {
            // Clearing first keeps repeated calls from adding duplicate connector entries.
            _connectors.Clear();

            // Dynamics is the only connector type that is always available
            _connectors.Add(Enums.ConnectorType.DynamicsGp);

            // The install flags tested below are read after GetDynamicsGpSettings, which starts
            // with SetProductInstallStatus, so this call has to come first.
            GetDynamicsGpSettings();

            if (SmartListBuilderInstalled)
                _connectors.Add(Enums.ConnectorType.SmartListBuilder);

            if (ExtenderInstalled)
                _connectors.Add(Enums.ConnectorType.Extender);
        }

        /// <summary>
        /// Get Dynamics GP Settings
        /// </summary>
        public void GetDynamicsGpSettings()
        {
            // The steps run in a fixed order: LoadCompanies precedes GetDefaultCompany, and the
            // returned company is passed to both SetGpVersion and LoadAccountSegmentsForCompany;
            // any exception stops the remaining steps.
            SetProductInstallStatus();

            // Get the account separator from GP
            AccountSeparator = GetAccountSeparator();

            // Get the security settings for the user
            GetUserSecuritySettings();

            // Load the list of companies
            LoadCompanies();

            // Get the default company
            var company = GetDefaultCompany();

            // Used for the intercompany reporting
            SetGpVersion(company);

            // Load the account segment descriptions
            LoadAccountSegmentsForCompany(company);

            // Load fiscal years
            LoadFiscalYears();

            // Load Budget Names
            LoadBudgets();

            // Default decimals - set here so if we fail to get the settings they are set
            DefaultDecimals = 2;

            // Get the currency settings
            // use overloaded function and get all extra info to ensure consistency

            string currencySymbol;
            // These locals receive the eight out values from GetCurrencySettings and are passed
            // straight to GenerateNumberFormats.
            short currencySymbolPlacement;
            bool includeSpace;
            short negativeSymbol;
            short negativeSymbolPlacement;
            short negativeSymbolAmountPlacement;
            short decimalSymbol;
            short thousandsSymbol;

            // The currency values come back through out parameters, then GenerateNumberFormats
            // fills the six currency, quantity and percent format fields by ref.
            GetCurrencySettings(Enums.ConnectorType.DynamicsGp, out currencySymbol, out currencySymbolPlacement, out includeSpace,
                out negativeSymbol, out negativeSymbolPlacement, out negativeSymbolAmountPlacement, out decimalSymbol, out thousandsSymbol);

            // Number Formats

            NumberFormats.GenerateNumberFormats(currencySymbol, currencySymbolPlacement, includeSpace, negativeSymbol, negativeSymbolPlacement,
                negativeSymbolAmountPlacement, decimalSymbol, thousandsSymbol, ref CurrencyFormats, ref CurrencyThousandsFormats,
                ref QuantityFormats, ref QuantityThousandsFormats, ref PercentFormats, ref PercentThousandsFormats);
        }

        /// <summary>
        /// Save the GP version for intercompany reporting
        /// </summary>
        /// <param name="company"></param>
        public void SetGpVersion(Company company)
        {
            // 0 - not retrieved yet
            // 8 - 2008
            // 9 - 2009
            // 10 - 2010
            // 11 - 2011
            // 12 - 2013
            // 13 - 2014
            // 14 - 2015

            var sql = string.Format("select versionMajor from {0}..DU000020 where companyID = {1} and PRODID = 0", SmartViewDatabase, company.Number);

            // The query reads DU000020 in the SmartView database for this company's number and
            // PRODID 0; a null company throws when the SQL string is built.
            var dataTable = new DataTable();
            using (var dataAdapter = new SqlDataAdapter(sql, _dataConnection))
            {
                dataAdapter.Fill(dataTable);
                // Only the first row counts; with versionMajor 14 GpVersion becomes 14, and with
                // no row it falls back to 0.
                GpVersion = dataTable.Rows.Count > 0 ? int.Parse(dataTable.Rows[0]["versionMajor"].ToString()) : 0;
            }
        }

        /// <summary>
        /// Get Receivables Settings
        /// </summary>
        public void GetReceivablesSettings()
        {
            // get RM set-up options
            DataTable dataTable = new DataTable();
            // RM40101 is read unqualified, so it resolves in whatever database _dataConnection
            // points to; the four prompt columns fill indices 0 to 3 in select order.
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter("select AGEBY, USRDFPR1, USRDRPR2, USRDRPR3, USRDRPR4 from RM40101",_dataConnection))
            {
                dataAdapter.Fill(dataTable);
            }

            // With no setup row, aging mode and prompts keep their earlier values.
            if (dataTable.Rows.Count > 0)
            {
                // AGEBY 0 sets due-date aging; any other value, for example 1, sets it false. A
                // non-numeric value makes short.Parse throw.
                _useDueDateForAging = (short.Parse(dataTable.Rows[0]["AGEBY"].ToString()) == 0);

                _receivablesUserDefinedPrompts[0] = dataTable.Rows[0]["USRDFPR1"].ToString();
                _receivablesUserDefinedPrompts[1] = dataTable.Rows[0]["USRDRPR2"].ToString();
                _receivablesUserDefinedPrompts[2] = dataTable.Rows[0]["USRDRPR3"].ToString();
                _receivablesUserDefinedPrompts[3] = dataTable.Rows[0]["USRDRPR4"].ToString();
            }
        }

        /// <summary>
        /// Get Payables Settings
        /// </summary>
        public void GetPayablesSettings()
        {
            // get PM set-up options
            DataTable dataTable = new DataTable();
            // Same pattern as receivables, but PM40100 carries only two prompts.
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter("select AGEBY, USRDFPR1, USRDRPR2 from PM40100", _dataConnection))
            {
                dataAdapter.Fill(dataTable);
            }

            // No row leaves previous values in place.
            if (dataTable.Rows.Count > 0)
            {
                // Overwrites the same flag the receivables settings set, so the last call decides.
                _useDueDateForAging = (short.Parse(dataTable.Rows[0]["AGEBY"].ToString()) == 0);

                // Prompts go to indices 0 and 1 of the payables array.
                _payablesUserDefinedPrompts[0] = dataTable.Rows[0]["USRDFPR1"].ToString();
                _payablesUserDefinedPrompts[1] = dataTable.Rows[0]["USRDRPR2"].ToString();
            }
        }

        /// <summary>
        /// Check that we can make a SQL connection.  
        /// 
        /// </summary>
        /// <param name="displayError">Reporting a SQL error</param>
        /// <returns></returns>
        public bool IsSqlConnectionValid(bool displayError)
        {
            // Opens a throwaway connection built by GetConnectionString; the using block disposes
            // it on every path.
            try
            {
                using (var connection = new SqlConnection(GetConnectionString()))
                {
                    // Open throws on a bad server, database or login; the catch turns that into
                    // false.
                    connection.Open();

                    // True only when the state is Open after Open returns.
                    if (connection.State == ConnectionState.Open)
                        return true;
                }

                // Reached only when Open returned without reaching the Open state.
                if (displayError)
                    MessageBox.Show("Could not open connection to SQL Server");

                return false;
            }
            catch (Exception ex)
            {
                // The SQL error text is shown only when the caller asks for it.
                if (displayError)
                    MessageBox.Show(ex.Message);

                return false;
            }
        }

        /// <summary>
        /// Change the SQL login password of a user registered to use SmartView
        /// </summary>
        /// <param name="userID">User Account ID that is logging in to SQL</param>
        /// <param name="new_password">New Password</param>
        /// <param name="old_password">Old Password</param>
        /// <returns></returns>
        public bool ChangeUserPasswordInSQL(string userID, string new_password, string old_password)
        {
            // Stays true unless an exception is thrown; the unregistered case returns false
            // directly.
            bool result = true;

            var connection = new SqlConnection(GetConnectionString());
            try
            {
                // Switching to the SmartView database lets the unqualified SV10000 name resolve.
                connection.Open();
                connection.ChangeDatabase(SmartViewDatabase);

                // Make sure the user is registered to use SmartView
                string sql = string.Format("select count(*) as UserCount from SV10000 where USERID = {0}", SqlHelper.FormatString(userID));
                // The same command object is reused for the ALTER LOGIN step below.
                var command = new SqlCommand(sql, connection) {CommandType = CommandType.Text};

                // count(*) comes back as an int; 0 means the login is not a SmartView user, and
                // the finally block still closes the connection.
                if ((int)command.ExecuteScalar() == 0)
                    return false;

                // Change to the master database to perform the ALTER LOGIN command
                connection.ChangeDatabase("master");

                // The login name is bracket-quoted with any ] doubled, so a]b becomes [a]]b];
                // supplying OLD_PASSWORD makes the server reject a wrong old password, which
                // raises an exception and gives false.
                sql = string.Format("alter login {0} with password= {1} OLD_PASSWORD = {2}", "[" + userID.Replace("]", "]]") + "]", SqlHelper.FormatString(new_password), SqlHelper.FormatString(old_password));
                command.CommandText = sql;
                // Any server rejection, such as a password policy failure, surfaces here as a
                // SqlException.
                command.ExecuteNonQuery();
            }
            catch
            {
                // Every failure, including open or database-switch errors, is reduced to false
                // without detail.
                result = false;
            }
            finally
            {
                // Runs on every path, including the early return for an unregistered user.
                connection.Close();
                connection = null;
            }

            return result;
        }

        /// <summary>
        /// Encrypt a string
        /// </summary>
        /// <param name="toEncrypt">The string to encrypt</param>
        /// <returns>The encrypted string</returns>
        public static string Encrypt(string toEncrypt)
        {
            // Text is UTF-8 encoded, then TripleDES-encrypted in ECB mode with PKCS7 padding and
            // returned as base64. A 5-byte input pads to one 8-byte block, giving 12 base64
            // characters; an 8-byte input gains a full padding block and gives 16 bytes, or 24
            // characters.
            byte[] keyArray;
            // A null input makes GetBytes throw ArgumentNullException.
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

            // The key text must stay identical to Decrypt's, or earlier output can no longer be
            // read.
            string key = "PLACEHOLDER_KEY!";

            keyArray = Encoding.UTF8.GetBytes(key);
            // Setting Key throws if the key bytes are not a valid TripleDES key length.
            var tdes = new TripleDESCryptoServiceProvider{Key = keyArray, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7};

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // Clear releases the provider's key material once the block is transformed.
            tdes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// Decrypt a string
        /// </summary>
        /// <param name="cipherString">The string to decrypt</param>
        /// <returns>The decrypted string</returns>
        public static string Decrypt(string cipherString)
        {
            byte[] keyArray;
            // Reverses Encrypt: non-base64 input makes FromBase64String throw FormatException.
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);

            string key = "PLACEHOLDER_KEY!";

            keyArray = Encoding.UTF8.GetBytes(key);
            // Mode, padding and key must match Encrypt exactly; a mismatch usually fails the PKCS7
            // padding check with a CryptographicException.
            var tdes = new TripleDESCryptoServiceProvider{Key = keyArray, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7};

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            // Bytes are read back as UTF-8, matching how Encrypt produced them.
            return Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Returns true only when E1REG holds a valid key for PRODID 4700. Standard keys go to
        /// Registration.IsRegKeyValid; hosted keys are decoded and checked for version, type and
        /// subscription date. Every refusal except an unknown key type shows a message first.
        /// </summary>
        public bool IsRegistrationValid()
        {
            // Hosted registration key: GPVERSION|TYPE|DATE|CUSTOMER|DAYS
            // 
            // Types
            //         1 = Official Registration Key
            //         2 = Trial Registration Key
            //         3 = Test Registration Key
            var connection = new SqlConnection(GetConnectionString());

            // Get the lanleRaGUID (registration key)
            var dataTable = new DataTable();

            // If E1REG has a lanleRaGUID column, the query returns the literal marker WebService
            // with blank keys, which sends the code down the hosted path below; otherwise it
            // returns the trimmed REGNKEYS columns.
            var sql = "use {0} " +
                      "if (select count(*) from sys.columns where Name = N'lanleRaGUID' and Object_ID = Object_ID(N'E1REG')) > 0 " +
                      "begin " +
                      "    select 'WebService' as REGNKEYS_1, '' as REGNKEYS_3 ,'' as REGNKEYS_4 from E1REG where PRODID = 4700 " +
                      "end " +
                      "else " +
                      "begin " +
                      "    select rtrim(REGNKEYS_1) as REGNKEYS_1, rtrim(REGNKEYS_3) as REGNKEYS_3, rtrim(REGNKEYS_4) as REGNKEYS_4 from E1REG where PRODID = 4700 " +
                      "end ";
            
            // The only placeholder is the database named in the use statement.
            sql = string.Format(sql, SmartViewDatabase);

            using (var dataAdapter = new SqlDataAdapter(sql, connection))
            {
                dataAdapter.Fill(dataTable);
            }

            // No E1REG row for that product id means the product is not registered.
            if (dataTable.Rows.Count == 0)
            {
                MessageBox.Show(
                    "SmartView is not registered.  To register SmartView, please contact your Microsoft Dynamics GP Administrator.");
                return false;
            }

            var lanleRaGUID = dataTable.Rows[0]["REGNKEYS_1"].ToString();

            // A blank first key is treated the same as a missing row.
            if (String.IsNullOrWhiteSpace(lanleRaGUID))
            {
                MessageBox.Show(
                    "SmartView is not registered.  To register SmartView, please contact your Microsoft Dynamics GP Administrator.");
                return false;
            }

            // Any value other than the marker is a standard key, checked by Registration.
            if (lanleRaGUID != "WebService")
            {
                var regKey = dataTable.Rows[0]["REGNKEYS_3"].ToString();
                string regExtension = dataTable.Rows[0]["REGNKEYS_4"].ToString();

                // Both numeric parts must be present before parsing.
                if (string.IsNullOrWhiteSpace(regKey) || string.IsNullOrWhiteSpace(regExtension))
                {
                    MessageBox.Show(
                        "SmartView is not registered.  To register SmartView, please contact your Microsoft Dynamics GP Administrator.");
                    return false;
                }

                // int.Parse and short.Parse throw on non-numeric key parts; nothing here catches
                // that.
                var key = int.Parse(regKey);
                var ext = short.Parse(regExtension);

                // Get the company name
                string companyName = GetSqlStringValue(string.Format("select rtrim(SITENAME) as SITENAME from {0}..SY03500", SmartViewDatabase), "SITENAME", string.Empty, connection);

                // The check combines the key text, both numbers, the SY03500 site name (empty if
                // missing) and the fixed product name.
                if (!Registration.IsRegKeyValid(lanleRaGUID, key, companyName, "smartview", ext))
                {
                    MessageBox.Show(
                        "Registration key is invalid and SmartView is not registered.  To register SmartView, please contact your Microsoft Dynamics GP Administrator.");
                    return false;
                }

                return true;
            }

            // Hosted Registration Processing
            bool retValue = false;

            // Today's date at midnight; the trial and test date arithmetic below is measured
            // against it.
            DateTime installed = DateTime.Now.Date;

            int daysUsed = 0;

            // The decoded hosted key, expected in the pipe-delimited
            // GPVERSION|TYPE|DATE|CUSTOMER|DAYS form described above.
            string regKeyEx = DecodeeOneGUID();

            if (string.IsNullOrWhiteSpace(regKeyEx))
            {
                MessageBox.Show(
                    "SmartView is not registered.  To register SmartView, please contact your Microsoft Dynamics GP Administrator.");
                return false;
            }

            // Field 0 is the version, 1 the type, 2 the date, 3 the customer and 4 the allowed
            // days; official keys need four fields, trial and test keys need five, or indexing
            // throws.
            var regKeyStringArray = regKeyEx.Split('|');

            try
            {
                // The first five characters form the version, for example 14.00 from 14.00.1234.
                GPMajorMinorVersion = regKeyStringArray[0].Substring(0, 5);
            }
            catch (Exception)
            {
                // A version field shorter than five characters falls back to 00.00, which fails
                // the comparison below unless the installed version is also 00.00.
                GPMajorMinorVersion = "00.00";
            }

            // Compare the GP version in the lanleRaGUID to the installed GP version
            // Overall assumption is that the GP version in the lanleRaGUID may be the same as the GP version as the customer is allowed
            // to upgrade GP without upgrading SmartView (GP version here does not include service packs or hot fixes)
            // actions upon comparison

            // A key for a version older than the installed version is not registered

            var messageString = "SmartView is not registered.  To register SmartView, please contact your Microsoft Dynamics GP Administrator.";
            var installedVersionString = "00.00"; // a case of no row - set to a real low value so the comparison below works

            // Builds a zero-padded MM.mm string from DU000020: versionMajor 14 and versionMinor 0
            // give 14.00; if the row is missing, the variable keeps 00.00.
            var currentInstalledVersionSql =
                "use {0} " +
                "declare @installedVersion varchar(5) = '00.00' " +
                "if exists(select 1 from DU000020 where companyID = -32767 and PRODID = 4700)" +
                "begin " +
                    "select @installedVersion = right('00' + ltrim(str(versionMajor)), 2) + '.' + right('00' + ltrim(str(versionMinor)), 2) from DU000020 where companyID = -32767 and PRODID = 4700 " +
                "end " +
                "select @installedVersion as installedVersion";

            // Only the use statement takes the database name.
            currentInstalledVersionSql = string.Format(currentInstalledVersionSql, SmartViewDatabase);

            dataTable = new DataTable();
            using (var dataAdapter = new SqlDataAdapter(currentInstalledVersionSql, connection))
            {
                dataAdapter.Fill(dataTable);
            }

            // The batch always ends by selecting the variable, so a row normally comes back.
            if (dataTable.Rows.Count > 0)
            {
                installedVersionString = dataTable.Rows[0]["installedVersion"].ToString();
            }

            // An ordinal comparison works because both strings are fixed-width and zero-padded:
            // key 12.00 against installed 14.00 is negative and refused, while 18.00 against 14.00
            // passes, as does 09.00 against 09.00.
            if (String.Compare(GPMajorMinorVersion.ToString(), installedVersionString, StringComparison.Ordinal) < 0)
            {
                MessageBox.Show(messageString);
                return false;
            }

            // Registration type
            var type = regKeyStringArray[1];

            // The type field decides the remaining checks; unknown types fall to default.
            switch (type)
            {
                case "1": // Official Registration
                    // A customer field equal to SmartView Internal is refused for official keys.
                    if (regKeyStringArray[3] == "SmartView Internal")
                    {
                        MessageBox.Show(messageString);
                        return false;
                    }

                    // Official keys carry no date limit.
                    retValue = true;
                    break;
                case "2": // Trial Registration
                case "3": // Test/Dev Registration
                    // The same customer exclusion applies to trial and test keys.
                    if (regKeyStringArray[3] == "SmartView Internal")
                    {
                        MessageBox.Show(messageString);
                        return false;
                    }

                    // The date field is read as four digits of year, then two of month and two of
                    // day; a short field throws from Substring, and impossible values throw from
                    // the DateTime constructor.
                    var year = int.Parse(regKeyStringArray[2].Substring(0, 4));
                    var month = int.Parse(regKeyStringArray[2].Substring(4, 2));
                    var day = int.Parse(regKeyStringArray[2].Substring(6, 2));

                    var d = new DateTime(year, month, day);

                    // Positive while the key date is still ahead: a date 3 days ahead gives 3, and
                    // a date 5 days behind gives -5.
                    daysUsed = (d - installed).Days;
                    // Field 4 holds the allowed days, added to the key date to set the grace
                    // limit.
                    var allowedDays = int.Parse(regKeyStringArray[4]);

                    
                    // Handle server time differences:
                    // if daysUsed >= 0 the subscription is current
                    // if daysUsed -10 to -1 the subscription is past due - allowed with a warning within the grace period
                    // if daysUsed < -10 the subscription has expired - allowed with a warning within the grace period

                    if (daysUsed >= 0)
                    {
                        // Still within the subscription date, so no message is shown.
                        retValue = true;
                    }
                    else
                    {
                        // More than 10 days overdue: for example daysUsed -15 with allowedDays 30
                        // puts the limit 15 days ahead, so access is allowed with a warning; with
                        // allowedDays 10 the limit is 5 days behind, so access is refused.
                        if (daysUsed < -10)
                        {
                            // The grace limit is the key date plus allowedDays, compared with
                            // today.
                            if (d.AddDays(allowedDays) >= installed)
                            {
                                // Allow 'grace period' subscription with a warning.
                                retValue = true;
                                MessageBox.Show(
                                    "Your SmartView monthly subscription has expired.  Please contact your GP Administrator or renewals@licensing.example to renew the subscription.");
                            }
                            else
                            {
                                // out of grace period
                                MessageBox.Show(
                                    "Your SmartView monthly subscription has expired.  Please contact your GP Administrator or renewals@licensing.example to renew the subscription.");
                            }
                        }
                        else
                        {
                            // This branch covers daysUsed from -10 to -1; with daysUsed -1 and
                            // allowedDays 0 the limit is yesterday, so the expired message shows
                            // and access is refused.
                            if (daysUsed >= -10 && daysUsed <= -1)
                            {
                                // Within the grace limit, only the past-due warning is shown.
                                if (d.AddDays(allowedDays) >= installed)
                                {
                                    // Allow 'grace period' subscription with a warning.
                                    retValue = true;
                                    MessageBox.Show(
                                        "Your SmartView monthly subscription is past due.  Please contact your GP Administrator or renewals@licensing.example to renew the subscription.");
                                }
                                else
                                {
                                    // out of grace period
                                    MessageBox.Show(
                                        "Your SmartView monthly subscription has expired.  Please contact your GP Administrator or renewals@licensing.example to renew the subscription.");
                                }
                            }
                        }

                    }

                    // retValue is false here only after an expiry message.
                    break;

                default:
                    // Unknown type values refuse registration without any message.
                    return false;
            }

            return retValue;
        }

        /// <summary>
        /// Runs one SQL batch that reads the lanleRaGUID varbinary from E1REG, turns it into
        /// uppercase hex text, and walks it two characters at a time. Each pair is mapped through
        /// the fixed CASE table to one character; pairs not listed in the table, and the 0x prefix,
        /// add nothing. An empty column returns an empty string.
        /// </summary>
        public string DecodeeOneGUID()
        {
            var connection = new SqlConnection(GetConnectionString());
            var dataTable = new DataTable();

            // Only the first 100 hex characters are kept, including the 0x prefix. The loop runs
            // @len passes but consumes two characters each pass, so later passes see an empty
            // string, which the ELSE branch maps to nothing.
            var sql = "DECLARE @Password VARBINARY(100)  " +
                      "SELECT @Password = lanleRaGUID  FROM   {0}..E1REG WHERE  PRODID = 4700  " +
                      "SET TRANSACTION isolation level  " +
                      "READ uncommitted " +
                      "IF len(@Password) = 0    " +
                      "  BEGIN    " +
                      "      SELECT ''  AS Password   " +
                      "      RETURN   " +
                      "  END     " +
                      "DECLARE @passChars VARCHAR(100) = UPPER(substring(master.dbo.fn_varbintohexstr(@Password), 1, 100)) " +
                      "DECLARE @out VARCHAR(100) = '' " +
                      "DECLARE @chr VARCHAR(2)  " +
                      "DECLARE @len INT = len(@passChars)    " +
                      "DECLARE @a INT = 0    " +
                      "WHILE @a < @len  " +
                      "  BEGIN    " +
                      "      SET @chr = LEFT(@passChars, 2)   " +
                      "      SET @passChars = SUBSTRING(@passChars, 3, 99)   " +
                      "      SET @out = @out + CASE WHEN @chr = '0x' THEN '' WHEN @chr = 'DE' THEN '0' WHEN @chr = 'DF' THEN '1' WHEN @chr = 'DC' THEN '2' WHEN @chr = 'DD' THEN '3' WHEN @chr = 'DA' THEN '4' WHEN @chr = 'DB' THEN '5' WHEN @chr = 'D8' THEN '6' WHEN @chr = 'D9' THEN '7' WHEN @chr = 'D6' THEN '8' WHEN @chr = 'D7' THEN '9' WHEN @chr = 'AF' THEN 'A' WHEN @chr = 'AC' THEN 'B' WHEN @chr = 'AD' THEN 'C' WHEN @chr = 'AA' THEN 'D' WHEN @chr = 'AB' THEN 'E' WHEN @chr = 'A8' THEN 'F' WHEN @chr = 'A9' THEN 'G' WHEN @chr = 'A6' THEN 'H' WHEN @chr = 'A7' THEN 'I' WHEN @chr = 'A4' THEN 'J' WHEN @chr = 'A5' THEN 'K' WHEN @chr = 'A2' THEN 'L' WHEN @chr = 'A3' THEN 'M' WHEN @chr = 'A0' THEN 'N' WHEN @chr = 'A1' THEN 'O' WHEN @chr = 'BE' THEN 'P' WHEN @chr = 'BF' THEN 'Q' WHEN @chr = 'BC' THEN 'R' WHEN @chr = 'BD' THEN 'S' WHEN @chr = 'BA' THEN 'T' WHEN @chr = 'BB' THEN 'U' WHEN @chr = 'B8' THEN 'V' WHEN @chr = 'B9' THEN 'W' WHEN @chr = 'B6' THEN 'X' WHEN @chr = 'B7' THEN 'Y' WHEN @chr = 'B4' THEN 'Z' WHEN @chr= '8F' THEN 'a' " +
                      "WHEN @chr = '8C' THEN 'b' WHEN @chr = '8D' THEN 'c' WHEN @chr = '8A' THEN 'd' WHEN @chr = '8B' THEN 'e' WHEN @chr = '88' THEN 'f' WHEN @chr = '89' THEN 'g' WHEN @chr = '86' THEN 'h' WHEN @chr = '87' THEN 'i' WHEN @chr = '84' THEN 'j' WHEN @chr = '85' THEN 'k' WHEN @chr = '82' THEN 'l' WHEN @chr = '83' THEN 'm' WHEN @chr = '80' THEN 'n' WHEN @chr = '81' THEN 'o' WHEN @chr = '9E' THEN 'p' WHEN @chr = '9F' THEN 'q' WHEN @chr = '9C' THEN 'r' WHEN @chr = '9D' THEN 's'	WHEN @chr = '9A' THEN 't' WHEN @chr = '9B' THEN 'u' WHEN @chr = '98' THEN 'v' WHEN @chr = '99' THEN 'w' WHEN @chr = '96' THEN 'x' WHEN @chr = '97' THEN 'y' WHEN @chr = '94' THEN 'z' WHEN @chr = 'CF' THEN '!' WHEN @chr = 'AE' THEN '@'	WHEN @chr = 'CD' THEN '#' WHEN @chr = 'CA' THEN '$'	WHEN @chr = 'CB' THEN '%' WHEN @chr = 'B0' THEN '^' WHEN @chr = 'C8' THEN '&'	WHEN @chr = 'C4' THEN '*' WHEN @chr = 'C6' THEN '('	WHEN @chr = 'C7' THEN ')' WHEN @chr = 'CE' THEN ' ' WHEN @chr = '20' THEN '' WHEN @chr = '00' THEN '' " +
                      "WHEN @chr = 'C3' THEN '-' WHEN @chr = 'B1' THEN '_'	WHEN @chr = 'D3' THEN '=' WHEN @chr = 'C5' THEN '+'	WHEN @chr = 'B5' THEN '[' WHEN @chr = 'B3' THEN ']'	WHEN @chr = '95' THEN '{' WHEN @chr = '93' THEN '}'	WHEN @chr = 'B2' THEN '='	WHEN @chr = '92' THEN '|'	WHEN @chr = 'D5' THEN ';' WHEN @chr = 'D4' THEN ':'	WHEN @chr = 'C9' THEN ''  WHEN @chr = 'C2' THEN '='	WHEN @chr = 'D2' THEN '<' WHEN @chr = 'C0' THEN '.'	WHEN @chr = 'D0' THEN '>' WHEN @chr = 'C1' THEN '/'	WHEN @chr = 'D1' THEN '?'	WHEN @chr = '8E' THEN '`'	WHEN @chr = '90' THEN '~'  " +
                      "ELSE '' END   " +
                      "SET @a = @a + 1   " +
                      "END   " +
                      "SELECT @out AS Password   ";
            // Replace is used instead of string.Format because the CASE table contains literal {
            // and } characters that Format would treat as placeholders.
            sql = sql.Replace("{0}", SmartViewDatabase);

            using (var dataAdapter = new SqlDataAdapter(sql, connection))
            {
                dataAdapter.Fill(dataTable);
            }

            var registrationKey = "";
            // With no row the method returns an empty string, which IsRegistrationValid treats as
            // unregistered.
            if (dataTable.Rows.Count > 0)
            {
                registrationKey = dataTable.Rows[0]["Password"].ToString();
            }
            return registrationKey;
        }

        /// <summary>
        /// Is a user id a SmartView user (is registered to use SmartView)
        /// </summary>
        /// <param name="checkUserId">The user account to check</param>
        /// <returns></returns>
        public bool IsSmartViewUser(string checkUserId)
        {
            // Uses its own connection rather than _dataConnection, so it works before
            // CreateDataConnection.
            var connection = new SqlConnection(GetConnectionString());

            // GetSqlShortValue falls back to 0 when nothing is returned, which reads as not
            // registered.
            var count = GetSqlShortValue(string.Format("select count(*) as UserCount from {0}..SV10000 where USERID = {1}",
                SmartViewDatabase, SqlHelper.FormatString(checkUserId)), "UserCount", 0, connection);

            return count > 0;
        }

        /// <summary>
        /// Check if a user is a PowerUser
        /// </summary>
        /// <returns>true - is PowerUser, false - not PowerUser</returns>
        public bool IsPowerUser()
        {
            // Non-linked users are judged by the cached role alone, with an exact case-sensitive
            // match on POWERUSER; the SV10000 role was already right-trimmed.
            if (UserSecurityType != Enums.SecurityType.LinkedUser)
                return SecurityRole == "POWERUSER";

            var sql = "select count(*) as RoleCount from {0}..SY10500 where USERID = {1} and CMPANYID = {2} and SECURITYROLEID = 'POWERUSER'";
            // For linked users the company role table is checked with the linked id and the
            // current company number.
            sql = string.Format(sql, SmartViewDatabase, SqlHelper.FormatString(LinkedUserId), CurrentCompanyNumber);

            // Exactly one matching role row is required; 0, or any other count, means not a power
            // user.
            return GetSqlIntegerValue(sql, "RoleCount", 0) == 1;
        }

        /// <summary>
        /// Looks up an override role for Interface_Type 1; a missing or blank result leaves
        /// SecurityRole unchanged.
        /// </summary>
        public void GetDeviceSecurityRole()
        {
            var sql = "select SECURITYROLEID from {0}..SV10200 where Interface_Type = 1 and USERID = {1}";
            sql = string.Format(sql, SmartViewDatabase, SqlHelper.FormatString(_userId));
            string deviceSecurityRole = GetSqlStringValue(sql, "SECURITYROLEID", string.Empty).Trim();
            if (deviceSecurityRole != string.Empty)
                SecurityRole = deviceSecurityRole;
        }
        /// <summary>
        /// Company-level override for the current company; called after the device override, so a
        /// non-blank value here replaces it.
        /// </summary>
        public void GetCompanySecurityRole()
        {
            var sql = "select SECURITYROLEID from {0}..SV10300 where Interface_Type = 1 and USERID = {1} and CMPANYID = {2}";
            sql = string.Format(sql, SmartViewDatabase, SqlHelper.FormatString(_userId), CurrentCompanyNumber);
            string companySecurityrole = GetSqlStringValue(sql, "SECURITYROLEID", string.Empty).Trim();
            if (companySecurityrole != string.Empty)
                SecurityRole = companySecurityrole;
        }
        /// <summary>
        /// Determine the security type of the user
        /// </summary>
        public void GetUserSecuritySettings()
        {
            // Only SqlException is caught and shown; a non-numeric security type still throws to
            // the caller.
            try
            {
                var sql = string.Format("select External_Security_Type, rtrim(SECURITYROLEID) as SECURITYROLEID from {0}..SV10000 where USERID = {1}", SmartViewDatabase, SqlHelper.FormatString(_userId));

                var dataTable = new DataTable();
                using (var dataAdapter = new SqlDataAdapter(sql,_dataConnection))
                {
                    dataAdapter.Fill(dataTable);
                }

                // With no SV10000 row, the User default and existing role stay in effect.
                if (dataTable.Rows.Count == 0)
                    return;

                // The stored integer is cast straight to the enum; a value matching no case below
                // changes neither LinkedUserId nor SecurityRole.
                UserSecurityType = (Enums.SecurityType) int.Parse(dataTable.Rows[0]["External_Security_Type"].ToString());
                var securityRoleId = dataTable.Rows[0]["SECURITYROLEID"].ToString();

                switch (UserSecurityType)
                {
                    case Enums.SecurityType.LinkedUser:
                        // For linked users the SECURITYROLEID column holds the linked user id, not
                        // a role.
                        LinkedUserId = securityRoleId;
                        break;
                    case Enums.SecurityType.Role:
                        SecurityRole = securityRoleId;
                        // Allow for user and role overrides
                        GetDeviceSecurityRole();
                        // Device then company overrides, so the most specific non-blank role is
                        // the one kept.
                        GetCompanySecurityRole();
                        break;
                        // User Security type doesn't need to be set
                        // default is User Security Type
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
        }

        public short GetNumberOfExtenderKeys(string extender_form_id)
        {
            // Get Number of Keys
            var sql = "select Use_Secondary_Key from {0}..EXT20200 where Extender_Form_ID = {1}";
            // The extender table is read from the database named by CurrentCompanyId.
            sql = string.Format(sql, CurrentCompanyId, SqlHelper.FormatString(extender_form_id));

            // Use_Secondary_Key 0, or no row (the fallback 0), means one key; any other value
            // means two.
            return (short) ((GetSqlIntegerValue(sql, "Use_Secondary_Key", 0) == 0) ? 1 : 2);
        }

        /// <summary>
        /// Determin the number of keys for a Dynamics form using this extender
        /// </summary>
        /// <param name="extender_form_id">The extender form</param>
        /// <param name="intercompanyId">The current company</param>
        /// <param name="overrideConnection">The connection</param>
        /// <returns>Number of form keys</returns>
        public static short GetNumberOfExtenderKeys(string extender_form_id, string intercompanyId, SqlConnection overrideConnection)
        {
            // Get Number of Keys
            var sql =
                $"select Use_Secondary_Key from {intercompanyId}..EXT20200 where Extender_Form_ID = {SqlHelper.FormatString(extender_form_id)}";

            // Same rule as the instance overload, but the company database and connection are
            // supplied by the caller.
            return (short) ((GetSqlIntegerValue(sql, "Use_Secondary_Key", 0, overrideConnection) == 0) ? 1 : 2);
        }

        /// <summary>
        /// Get Number of Keys Need to launch SLB SmartView Report
        /// </summary>
        /// <param name="smartlist_id">SmartList ID of the report to get the key count</param>
        /// <returns></returns>
        public short GetNumberOfSmartListBuilderReportKeys(string smartlist_id)
        {
            string sql = string.Empty;
            // In one batch, the report type and extender id are read from SLB10100. Type 0 counts
            // SLB10600 rows, type 1 counts the non-blank Extender_Key_Fields_1 to 5 in EXT20100,
            // and type 2 gives Use_Secondary_Key plus 1 from EXT20200, or 0 when it is null. Other
            // types leave 0.
            sql += "declare @smartlist_id varchar(20) = {2}, @extender_id varchar(20) = '', @RptType int = 0, @keys int = 0 ";
            sql += "select @RptType = isnull(Extender_Type,0), @extender_id = Extender_ID  from {0}..SLB10100 where Table_Number = 1 and SmartList_ID = @smartlist_id ";
            sql += "if @RptType = 0 ";
            sql += "    select @keys= count(*) from {0}..SLB10600 where SmartList_ID = @smartlist_id	 ";
            sql += "if @RptType = 1  ";
            sql += "begin ";
            // For example, only key fields 1 and 2 filled gives 2 keys.
            sql += "select @keys = case when rtrim(Extender_Key_Fields_1) = '' then 0 else 1 end + ";
            sql += "               case when rtrim(Extender_Key_Fields_2) = '' then 0 else 1 end + ";
            sql += "               case when rtrim(Extender_Key_Fields_3) = '' then 0 else 1 end + ";
            sql += "               case when rtrim(Extender_Key_Fields_4) = '' then 0 else 1 end + ";
            sql += "               case when rtrim(Extender_Key_Fields_5) = '' then 0 else 1 end  ";
            sql += "    from {1}..EXT20100	where Extender_Window_ID = @extender_id ";
            sql += "end ";
            sql += "if @RptType = 2 ";
            sql += "    select @keys = isnull(Use_Secondary_Key,-1) + 1 from {1}..EXT20200 where Extender_Form_ID = @extender_id ";
            sql += "select @keys as Key_Count ";
            // {0} is the SmartView database for the SLB tables, {1} is DatabaseName for the EXT
            // tables, and {2} is the quoted SmartList id.
            sql = string.Format(sql, SmartViewDatabase, DatabaseName, SqlHelper.FormatString(smartlist_id));
            
            // The batch always returns one row, with 0 when nothing matched.
            return (short) GetSqlIntegerValue(sql, "Key_Count", 0);
        }


        /// <summary>
        /// Get Number of Keys Need to launch SLB SmartView Report
        /// </summary>
        /// <param name="smartlist_id">SmartList ID of the report to get the key count</param>
        /// <param name="System_Database">SmartView installation database name</param>
        /// <param name="overrideConnection">The connection</param>
        /// <returns></returns>
        public static short GetNumberOfSmartListBuilderReportKeys(string smartlist_id, string System_Database, SqlConnection overrideConnection)
        {
            // Get Number of Keys
            var sql = string.Empty + 
                      "declare @smartlist_id varchar(20) = {2}, @extender_id varchar(20) = '', @RptType int = 0, @keys int = 0 " +
                      "select @RptType = isnull(Extender_Type,0), @extender_id = Extender_ID  from {0}..SLB10100 where Table_Number = 1 and SmartList_ID = @smartlist_id " +
                      "if @RptType = 0 " +
                      "    select @keys= count(*) from {0}..SLB10600 where SmartList_ID = @smartlist_id	 " +
                      "if @RptType = 1  " +
                      "begin " +
                      "select @keys = case when rtrim(Extender_Key_Fields_1) = '' then 0 else 1 end + " +
                      "               case when rtrim(Extender_Key_Fields_2) = '' then 0 else 1 end + " +
                      "               case when rtrim(Extender_Key_Fields_3) = '' then 0 else 1 end + " +
                      "               case when rtrim(Extender_Key_Fields_4) = '' then 0 else 1 end + " +
                      "               case when rtrim(Extender_Key_Fields_5) = '' then 0 else 1 end  " +
                      "    from {1}..EXT20100	where Extender_Window_ID = @extender_id " +
                      "end " +
                      "if @RptType = 2 " +
                      "    select @keys = isnull(Use_Secondary_Key,-1) + 1 from {1}..EXT20200 where Extender_Form_ID = @extender_id " +
                      "select @keys as Key_Count ";
            // The system database is taken from the parameter, but the extender database comes
            // from the shared StaticVar.DataObject instance, so that instance must already have
            // DatabaseName set.
            sql = string.Format(sql, System_Database, StaticVar.DataObject.DatabaseName, SqlHelper.FormatString(smartlist_id));

            // Runs on the caller's connection instead of the instance connection.
            return (short) GetSqlIntegerValue(sql, "Key_Count", 0, overrideConnection);
        }

        public void LoadAccountSegmentsForCompany(short companyNumber)
        {
            // Resolves the number through GetCompany and hands the result to the Company overload,
            // which does the loading.
            var company = GetCompany(companyNumber);

            LoadAccountSegmentsForCompany(company);
        }
    }
}
