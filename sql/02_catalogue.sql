-- 02_catalogue.sql
-- The program's own database objects: the catalogue of the accounting system's lists (product 0) with their
-- fields and list-value texts. Field_Physical_Name is a column expression valid in the list's FROM clause
-- (DynamicsGpConnector.GetDynamicsTableSql); FIELDTYPE is one of Constants.FieldType* (2 long integer, 3 date,
-- 4 currency, 5 string, 6 yes/no, 7 list, 8 account index, 9 account number segments, 10 phone,
-- 13 account category, 14 percentage, 15 quantity); List_ID points to SV90200 for list fields.
USE SYSTEMDB
GO

INSERT INTO SV90000 (SmartList_ID, SmartList_Name, PRODID, Series_Number, SmartList_Number, SmartList_Enabled, SmartViewDefault_Records) VALUES
('.1', 'Accounts', 0, 1, 1, 1, 1000),
('.12', 'Account Transactions', 0, 1, 12, 1, 1000),
('.2', 'Customers', 0, 2, 2, 1, 1000),
('.8', 'Receivables Transactions', 0, 2, 8, 1, 1000),
('.3', 'Vendors', 0, 3, 3, 1, 1000),
('.9', 'Payables Transactions', 0, 3, 9, 1, 1000)
GO

-- List 1 Accounts: from GL00100 inner join GL00105
INSERT INTO SV90100 (SmartList_ID, Field_Number, Field_Display_Name, Default_Field, FIELDTYPE, Field_Physical_Name, List_ID, PRODID, Field_Enabled) VALUES
('.1', 1, 'Account Number', 1, 9, 'GL00100.ACTNUMBR', 0, 0, 1),
('.1', 2, 'Account Description', 1, 5, 'rtrim(GL00100.ACTDESCR)', 0, 0, 1),
('.1', 3, 'Account Alias', 0, 5, 'rtrim(GL00100.ACTALIAS)', 0, 0, 1),
('.1', 4, 'Account Category', 1, 13, 'GL00100.ACCATNUM', 0, 0, 1),
('.1', 5, 'Posting Type', 1, 7, 'GL00100.PSTNGTYP', 1, 0, 1),
('.1', 6, 'Typical Balance', 0, 7, 'GL00100.TPCLBLNC', 2, 0, 1),
('.1', 7, 'Account Type', 0, 7, 'GL00100.ACCTTYPE', 3, 0, 1),
('.1', 8, 'Active', 1, 6, 'GL00100.ACTIVE', 0, 0, 1),
('.1', 9, 'Account Index', 0, 2, 'GL00100.ACTINDX', 0, 0, 1),
('.1', 10, 'Account Number String', 0, 5, 'rtrim(GL00105.ACTNUMST)', 0, 0, 1),
('.1', 11, 'Created Date', 0, 3, 'GL00100.CREATDDT', 0, 0, 1),
('.1', 12, 'User-Defined 1', 0, 5, 'rtrim(GL00100.USERDEF1)', 0, 0, 1)
GO

-- List 12 Account Transactions: from svGLTrx(_status view) svGLTrx inner join GL00100, left join MC40200, GL10000, GL10001, GL30000
INSERT INTO SV90100 (SmartList_ID, Field_Number, Field_Display_Name, Default_Field, FIELDTYPE, Field_Physical_Name, List_ID, PRODID, Field_Enabled) VALUES
('.12', 1, 'Journal Entry', 1, 2, 'svGLTrx.JRNENTRY', 0, 0, 1),
('.12', 2, 'Account Number', 1, 9, 'GL00100.ACTNUMBR', 0, 0, 1),
('.12', 3, 'Account Description', 1, 5, 'rtrim(GL00100.ACTDESCR)', 0, 0, 1),
('.12', 4, 'Transaction Date', 1, 3, 'svGLTrx.TRXDATE', 0, 0, 1),
('.12', 5, 'Debit Amount', 1, 4, 'svGLTrx.DEBITAMT', 0, 0, 1),
('.12', 6, 'Credit Amount', 1, 4, 'svGLTrx.CRDTAMNT', 0, 0, 1),
('.12', 7, 'Reference', 1, 5, 'rtrim(svGLTrx.REFRENCE)', 0, 0, 1),
('.12', 8, 'Document Status', 1, 7, 'svGLTrx.ASI_Document_Status', 8, 0, 1),
('.12', 9, 'Source Document', 0, 5, 'rtrim(svGLTrx.SOURCDOC)', 0, 0, 1),
('.12', 10, 'Batch Source', 0, 5, 'rtrim(svGLTrx.BCHSOURC)', 0, 0, 1),
('.12', 11, 'Year', 0, 5, 'svGLTrx.OPENYEAR', 0, 0, 1),
('.12', 12, 'Series', 0, 7, 'svGLTrx.SERIES', 10, 0, 1),
('.12', 13, 'Description', 0, 5, 'rtrim(svGLTrx.DSCRIPTN)', 0, 0, 1),
('.12', 14, 'Originating Document Number', 0, 5, 'rtrim(svGLTrx.ORDOCNUM)', 0, 0, 1),
('.12', 15, 'Originating Master ID', 0, 5, 'rtrim(svGLTrx.ORMSTRID)', 0, 0, 1),
('.12', 16, 'Originating Master Name', 0, 5, 'rtrim(svGLTrx.ORMSTRNM)', 0, 0, 1),
('.12', 17, 'Currency ID', 0, 5, 'rtrim(svGLTrx.CURNCYID)', 0, 0, 1),
('.12', 18, 'Currency Description', 0, 5, 'rtrim(MC40200.CRNCYDSC)', 0, 0, 1),
('.12', 19, 'Account Category', 0, 13, 'GL00100.ACCATNUM', 0, 0, 1),
('.12', 20, 'Account Index Number', 0, 8, 'svGLTrx.ACTINDX', 0, 0, 1)
GO

-- List 2 Customers: from RM00101 inner join RM00103
INSERT INTO SV90100 (SmartList_ID, Field_Number, Field_Display_Name, Default_Field, FIELDTYPE, Field_Physical_Name, List_ID, PRODID, Field_Enabled) VALUES
('.2', 1, 'Customer Number', 1, 5, 'rtrim(RM00101.CUSTNMBR)', 0, 0, 1),
('.2', 2, 'Customer Name', 1, 5, 'rtrim(RM00101.CUSTNAME)', 0, 0, 1),
('.2', 3, 'Customer Class', 1, 5, 'rtrim(RM00101.CUSTCLAS)', 0, 0, 1),
('.2', 4, 'Contact Person', 0, 5, 'rtrim(RM00101.CNTCPRSN)', 0, 0, 1),
('.2', 5, 'Phone 1', 1, 10, 'RM00101.PHONE1', 0, 0, 1),
('.2', 6, 'Phone 2', 0, 10, 'RM00101.PHONE2', 0, 0, 1),
('.2', 7, 'City', 0, 5, 'rtrim(RM00101.CITY)', 0, 0, 1),
('.2', 8, 'State', 0, 5, 'rtrim(RM00101.STATE)', 0, 0, 1),
('.2', 9, 'Salesperson ID', 0, 5, 'rtrim(RM00101.SLPRSNID)', 0, 0, 1),
('.2', 10, 'Sales Territory', 0, 5, 'rtrim(RM00101.SALSTERR)', 0, 0, 1),
('.2', 11, 'Payment Terms', 0, 5, 'rtrim(RM00101.PYMTRMID)', 0, 0, 1),
('.2', 12, 'Credit Limit Type', 0, 7, 'RM00101.CRLMTTYP', 4, 0, 1),
('.2', 13, 'Credit Limit Amount', 0, 4, 'RM00101.CRLMTAMT', 0, 0, 1),
('.2', 14, 'Finance Charge Percent', 0, 14, 'RM00101.FNCHPCNT', 0, 0, 1),
('.2', 15, 'Inactive', 0, 6, 'RM00101.INACTIVE', 0, 0, 1),
('.2', 16, 'On Hold', 0, 6, 'RM00101.HOLD', 0, 0, 1),
('.2', 17, 'Customer Balance', 1, 4, 'RM00103.CUSTBLNC', 0, 0, 1),
('.2', 18, 'Total Sales YTD', 0, 4, 'RM00103.TTLSLYTD', 0, 0, 1),
('.2', 19, 'Total Sales LYR', 0, 4, 'RM00103.TTLSLLYR', 0, 0, 1),
('.2', 20, 'Number of Invoices', 0, 15, 'RM00103.NUMOFINV', 0, 0, 1),
('.2', 21, 'Last Payment Date', 0, 3, 'RM00103.LASTPYDT', 0, 0, 1),
('.2', 22, 'Last Payment Amount', 0, 4, 'RM00103.LPYMTAMT', 0, 0, 1),
('.2', 23, 'Created Date', 0, 3, 'RM00101.CREATDDT', 0, 0, 1),
('.2', 24, 'User-Defined 1', 0, 5, 'rtrim(RM00101.USERDEF1)', 0, 0, 1)
GO

-- List 8 Receivables Transactions: from svRMTrx(_status view) svRMTrx inner join RM00101, left join RM00103, MC020102, RM30101, RM20101, RM10301
INSERT INTO SV90100 (SmartList_ID, Field_Number, Field_Display_Name, Default_Field, FIELDTYPE, Field_Physical_Name, List_ID, PRODID, Field_Enabled) VALUES
('.8', 1, 'Customer Number', 1, 5, 'rtrim(svRMTrx.CUSTNMBR)', 0, 0, 1),
('.8', 2, 'Customer Name', 1, 5, 'rtrim(RM00101.CUSTNAME)', 0, 0, 1),
('.8', 3, 'Document Type', 1, 7, 'svRMTrx.RMDTYPAL', 7, 0, 1),
('.8', 4, 'Document Number', 1, 5, 'rtrim(svRMTrx.DOCNUMBR)', 0, 0, 1),
('.8', 5, 'Document Date', 1, 3, 'svRMTrx.DOCDATE', 0, 0, 1),
('.8', 6, 'Due Date', 0, 3, 'svRMTrx.DUEDATE', 0, 0, 1),
('.8', 7, 'Document Amount', 1, 4, 'svRMTrx.ORTRXAMT', 0, 0, 1),
('.8', 8, 'Current Trx Amount', 1, 4, 'svRMTrx.CURTRXAM', 0, 0, 1),
('.8', 9, 'Document Status', 1, 7, 'svRMTrx.ASI_Document_Status', 8, 0, 1),
('.8', 10, 'Batch Number', 0, 5, 'rtrim(svRMTrx.BACHNUMB)', 0, 0, 1),
('.8', 11, 'Description', 0, 5, 'rtrim(svRMTrx.TRXDSCRN)', 0, 0, 1),
('.8', 12, 'Sales Amount', 0, 4, 'svRMTrx.SLSAMNT', 0, 0, 1),
('.8', 13, 'Salesperson ID', 0, 5, 'rtrim(svRMTrx.SLPRSNID)', 0, 0, 1),
('.8', 14, 'Posting Date', 0, 3, 'svRMTrx.GLPOSTDT', 0, 0, 1),
('.8', 15, 'Void Status', 0, 6, 'svRMTrx.VOIDSTTS', 0, 0, 1),
('.8', 16, 'Currency ID', 0, 5, 'rtrim(svRMTrx.CURNCYID)', 0, 0, 1),
('.8', 17, 'Customer Balance', 0, 4, 'RM00103.CUSTBLNC', 0, 0, 1),
('.8', 18, 'Customer Phone 1', 0, 10, 'RM00101.PHONE1', 0, 0, 1)
GO

-- List 3 Vendors: from PM00200 left join PM00201
INSERT INTO SV90100 (SmartList_ID, Field_Number, Field_Display_Name, Default_Field, FIELDTYPE, Field_Physical_Name, List_ID, PRODID, Field_Enabled) VALUES
('.3', 1, 'Vendor ID', 1, 5, 'rtrim(PM00200.VENDORID)', 0, 0, 1),
('.3', 2, 'Vendor Name', 1, 5, 'rtrim(PM00200.VENDNAME)', 0, 0, 1),
('.3', 3, 'Vendor Class ID', 1, 5, 'rtrim(PM00200.VNDCLSID)', 0, 0, 1),
('.3', 4, 'Vendor Contact', 0, 5, 'rtrim(PM00200.VNDCNTCT)', 0, 0, 1),
('.3', 5, 'Phone 1', 1, 10, 'PM00200.PHNUMBR1', 0, 0, 1),
('.3', 6, 'City', 0, 5, 'rtrim(PM00200.CITY)', 0, 0, 1),
('.3', 7, 'State', 0, 5, 'rtrim(PM00200.STATE)', 0, 0, 1),
('.3', 8, 'Vendor Status', 1, 7, 'PM00200.VENDSTTS', 5, 0, 1),
('.3', 9, 'Hold', 0, 6, 'PM00200.HOLD', 0, 0, 1),
('.3', 10, '1099 Type', 0, 7, 'PM00200.TEN99TYPE', 6, 0, 1),
('.3', 11, 'Payment Terms', 0, 5, 'rtrim(PM00200.PYMTRMID)', 0, 0, 1),
('.3', 12, 'Current Balance', 1, 4, 'PM00201.CURRBLNC', 0, 0, 1),
('.3', 13, 'Amount Billed LTD', 0, 4, 'PM00201.AMBLDLIF', 0, 0, 1),
('.3', 14, 'Amount Paid LTD', 0, 4, 'PM00201.AMTPDLIF', 0, 0, 1),
('.3', 15, 'Last Purchase Date', 0, 3, 'PM00201.LSTPURDT', 0, 0, 1),
('.3', 16, 'Last Payment Date', 0, 3, 'PM00201.LSTPYDT', 0, 0, 1),
('.3', 17, 'Created Date', 0, 3, 'PM00200.CREATDDT', 0, 0, 1)
GO

-- List 9 Payables Transactions: from svPMTrx(_status view) svPMTrx left join PM00200, PM00201, MC020103, PM10000, PM30200
INSERT INTO SV90100 (SmartList_ID, Field_Number, Field_Display_Name, Default_Field, FIELDTYPE, Field_Physical_Name, List_ID, PRODID, Field_Enabled) VALUES
('.9', 1, 'Vendor ID', 1, 5, 'rtrim(svPMTrx.VENDORID)', 0, 0, 1),
('.9', 2, 'Vendor Name', 1, 5, 'rtrim(PM00200.VENDNAME)', 0, 0, 1),
('.9', 3, 'Voucher Number', 1, 5, 'rtrim(svPMTrx.VCHRNMBR)', 0, 0, 1),
('.9', 4, 'Document Type', 1, 7, 'svPMTrx.DOCTYPE', 9, 0, 1),
('.9', 5, 'Document Number', 1, 5, 'rtrim(svPMTrx.DOCNUMBR)', 0, 0, 1),
('.9', 6, 'Document Date', 1, 3, 'svPMTrx.DOCDATE', 0, 0, 1),
('.9', 7, 'Due Date', 0, 3, 'svPMTrx.DUEDATE', 0, 0, 1),
('.9', 8, 'Document Amount', 1, 4, 'svPMTrx.DOCAMNT', 0, 0, 1),
('.9', 9, 'Current Trx Amount', 1, 4, 'svPMTrx.CURTRXAM', 0, 0, 1),
('.9', 10, 'Document Status', 1, 7, 'svPMTrx.ASI_Document_Status', 8, 0, 1),
('.9', 11, 'Batch Number', 0, 5, 'rtrim(svPMTrx.BACHNUMB)', 0, 0, 1),
('.9', 12, 'Description', 0, 5, 'rtrim(svPMTrx.TRXDSCRN)', 0, 0, 1),
('.9', 13, 'Discount Date', 0, 3, 'svPMTrx.DISCDATE', 0, 0, 1),
('.9', 14, 'Discount Available', 0, 4, 'svPMTrx.DISCAMNT', 0, 0, 1),
('.9', 15, 'Posting Date', 0, 3, 'svPMTrx.PSTGDATE', 0, 0, 1),
('.9', 16, 'Voided', 0, 6, 'svPMTrx.VOIDED', 0, 0, 1),
('.9', 17, 'Currency ID', 0, 5, 'rtrim(svPMTrx.CURNCYID)', 0, 0, 1),
('.9', 18, 'Vendor Phone 1', 0, 10, 'PM00200.PHNUMBR1', 0, 0, 1)
GO

-- Texts of list-type field values (List_ID, value, text)
INSERT INTO SV90200 (List_ID, LNITMSEQ, List_Value) VALUES
(1, 0, 'Balance Sheet'), (1, 1, 'Profit and Loss'),
(2, 0, 'Debit'), (2, 1, 'Credit'),
(3, 1, 'Posting Account'), (3, 2, 'Unit Account'), (3, 3, 'Posting Allocation Account'), (3, 4, 'Unit Allocation Account'),
(4, 0, 'No Credit'), (4, 1, 'Unlimited'), (4, 2, 'Amount'),
(5, 1, 'Active'), (5, 2, 'Inactive'), (5, 3, 'Temporary'),
(6, 1, 'Not a 1099 Vendor'), (6, 2, 'Dividend'), (6, 3, 'Interest'), (6, 4, 'Miscellaneous'),
(7, 1, 'Sales / Invoices'), (7, 2, 'Scheduled Payments'), (7, 3, 'Debit Memos'), (7, 4, 'Finance Charges'), (7, 5, 'Service / Repairs'),
(7, 6, 'Warranty'), (7, 7, 'Credit Memo'), (7, 8, 'Returns'), (7, 9, 'Payments'),
(8, 1, 'Work'), (8, 2, 'Open'), (8, 3, 'History'),
(9, 1, 'Invoice'), (9, 2, 'Finance Charge'), (9, 3, 'Misc Charge'), (9, 4, 'Return'), (9, 5, 'Credit Memo'), (9, 6, 'Payment'),
(10, 1, 'All'), (10, 2, 'Financial'), (10, 3, 'Sales'), (10, 4, 'Purchasing'), (10, 5, 'Inventory'), (10, 6, 'Payroll'), (10, 7, 'Project')
GO
