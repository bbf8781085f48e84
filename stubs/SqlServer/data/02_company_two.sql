-- 02_company_two.sql
-- Sample data for the stand-in of the accounting system's databases: company database TWO (Fabrikam, Inc.).
-- Dates lie in and around fiscal year 2026; every journal balances (debits = credits).
CREATE DATABASE TWO
GO
USE TWO
GO

-- General ledger
CREATE TABLE SY00300 (SGMTNUMB smallint, SGMTNAME char(15), LOFSGMNT smallint, MNSEGIND tinyint)
CREATE TABLE GL40200 (SGMTNUMB smallint, SGMNTID char(67), DSCRIPTN char(31))
CREATE TABLE SY40101 (YEAR1 smallint, FSTFSCDY datetime, LSTFSCDY datetime, NUMOFPER smallint, HISTORYR tinyint)
CREATE TABLE SY40100 (SERIES smallint, YEAR1 smallint, PERIODID smallint, PERNAME char(21), PERIODDT datetime, PERDENDT datetime, CLOSED tinyint)
CREATE TABLE GL00102 (ACCATNUM smallint, ACCATDSC char(51))
CREATE TABLE GL00100 (ACTINDX int, ACTNUMBR_1 char(9), ACTNUMBR_2 char(9), ACTNUMBR_3 char(9), ACTALIAS char(21), MNACSGMT char(67), ACCTTYPE smallint, ACTDESCR char(51), PSTNGTYP smallint, ACCATNUM smallint, ACTIVE tinyint, TPCLBLNC smallint, DECPLACS smallint, USERDEF1 char(21), CREATDDT datetime, MODIFDT datetime, NOTEINDX numeric(19,5))
CREATE TABLE GL00105 (ACTINDX int, ACTNUMBR_1 char(9), ACTNUMBR_2 char(9), ACTNUMBR_3 char(9), ACTNUMST char(129))
CREATE TABLE GL00200 (BUDGETID char(15), YEAR1 smallint, BUDCOMNT char(51), Based_On smallint, CREATDDT datetime)
CREATE TABLE GL00201 (ACTINDX int, BUDGETID char(15), YEAR1 smallint, PERIODID smallint, PERIODDT datetime, BUDGETAMT numeric(19,5))
CREATE TABLE GL10000 (JRNENTRY int, BACHNUMB char(15), BCHSOURC char(15), SOURCDOC char(11), REFRENCE char(31), TRXDATE datetime, OPENYEAR smallint, CURNCYID char(15), SERIES smallint, TRXTYPE smallint, LASTUSER char(15))
CREATE TABLE GL10001 (JRNENTRY int, SQNCLINE numeric(19,5), ACTINDX int, DEBITAMT numeric(19,5), CRDTAMNT numeric(19,5), DSCRIPTN char(31), ORGNATYP smallint, ORDOCNUM char(21), ORMSTRID char(31), ORMSTRNM char(65))
CREATE TABLE GL20000 (OPENYEAR smallint, JRNENTRY int, SEQNUMBR int, ACTINDX int, TRXDATE datetime, SOURCDOC char(11), REFRENCE char(31), DSCRIPTN char(31), DEBITAMT numeric(19,5), CRDTAMNT numeric(19,5), CURNCYID char(15), SERIES smallint, ORGNTSRC char(15), ORGNATYP smallint, ORDOCNUM char(21), ORMSTRID char(31), ORMSTRNM char(65), USWHPSTD char(15), POSTEDDT datetime)
CREATE TABLE GL30000 (HSTYEAR smallint, JRNENTRY int, SEQNUMBR int, ACTINDX int, TRXDATE datetime, SOURCDOC char(11), REFRENCE char(31), DSCRIPTN char(31), DEBITAMT numeric(19,5), CRDTAMNT numeric(19,5), CURNCYID char(15), SERIES smallint, ORGNTSRC char(15), ORGNATYP smallint, ORDOCNUM char(21), ORMSTRID char(31), ORMSTRNM char(65), USWHPSTD char(15), POSTEDDT datetime)
GO
-- Currency
CREATE TABLE MC40000 (FUNLCURR char(15), FUNCRIDX smallint, RPTGCURR char(15))
CREATE TABLE MC020102 (RMDTYPAL smallint, DOCNUMBR char(21), CURNCYID char(15), XCHGRATE numeric(19,7), ORORGTRX numeric(19,5))
CREATE TABLE MC020103 (VCHRNMBR char(21), DOCTYPE smallint, CURNCYID char(15), XCHGRATE numeric(19,7), ORDOCAMT numeric(19,5))
GO
-- Receivables
CREATE TABLE RM00101 (CUSTNMBR char(15), CUSTNAME char(65), CUSTCLAS char(15), CNTCPRSN char(61), ADDRESS1 char(61), CITY char(35), STATE char(29), ZIP char(11), COUNTRY char(61), PHONE1 char(21), PHONE2 char(21), PHONE3 char(21), FAX char(21), SLPRSNID char(15), SALSTERR char(15), PYMTRMID char(21), CURNCYID char(15), CRLMTTYP smallint, CRLMTAMT numeric(19,5), FNCHPCNT smallint, INACTIVE tinyint, HOLD tinyint, USERDEF1 char(21), USERDEF2 char(21), CREATDDT datetime, NOTEINDX numeric(19,5))
CREATE TABLE RM00103 (CUSTNMBR char(15), CUSTBLNC numeric(19,5), TTLSLYTD numeric(19,5), TTLSLLYR numeric(19,5), NUMOFINV int, LASTPYDT datetime, LPYMTAMT numeric(19,5))
CREATE TABLE RM00301 (SLPRSNID char(15), SLPRSNFN char(21), SPRSNSLN char(21), SALSTERR char(15))
CREATE TABLE RM00303 (SALSTERR char(15), SLTERDSC char(31))
CREATE TABLE RM10301 (RMDTYPAL smallint, DOCNUMBR char(21), CUSTNMBR char(15), DOCDATE datetime, DUEDATE datetime, GLPOSTDT datetime, BACHNUMB char(15), DOCDESCR char(31), CURNCYID char(15), DOCAMNT numeric(19,5), SLSAMNT numeric(19,5), FRTAMNT numeric(19,5), MISCAMNT numeric(19,5), TAXAMNT numeric(19,5), SLPRSNID char(15), SALSTERR char(15), CSTPONBR char(21))
CREATE TABLE RM20101 (RMDTYPAL smallint, DOCNUMBR char(21), CUSTNMBR char(15), DOCDATE datetime, DUEDATE datetime, GLPOSTDT datetime, POSTDATE datetime, BACHNUMB char(15), TRXDSCRN char(31), CURNCYID char(15), ORTRXAMT numeric(19,5), CURTRXAM numeric(19,5), SLSAMNT numeric(19,5), FRTAMNT numeric(19,5), MISCAMNT numeric(19,5), TAXAMNT numeric(19,5), DISAVAMT numeric(19,5), WROFAMNT numeric(19,5), SLPRSNID char(15), SLSTERCD char(15), CSPORNBR char(21), VOIDSTTS smallint, DINVPDOF datetime)
CREATE TABLE RM30101 (RMDTYPAL smallint, DOCNUMBR char(21), CUSTNMBR char(15), DOCDATE datetime, DUEDATE datetime, GLPOSTDT datetime, POSTDATE datetime, BACHNUMB char(15), TRXDSCRN char(31), CURNCYID char(15), ORTRXAMT numeric(19,5), CURTRXAM numeric(19,5), SLSAMNT numeric(19,5), FRTAMNT numeric(19,5), MISCAMNT numeric(19,5), TAXAMNT numeric(19,5), DISAVAMT numeric(19,5), WROFAMNT numeric(19,5), SLPRSNID char(15), SLSTERCD char(15), CSPORNBR char(21), VOIDSTTS smallint, DINVPDOF datetime)
CREATE TABLE RM20201 (CUSTNMBR char(15), APTODCTY smallint, APTODCNM char(21), APTODCDT datetime, APFRDCTY smallint, APFRDCNM char(21), APFRDCDT datetime, APPTOAMT numeric(19,5), DISTKNAM numeric(19,5), WROFAMNT numeric(19,5), DATE1 datetime, GLPOSTDT datetime, POSTED tinyint)
CREATE TABLE RM30201 (CUSTNMBR char(15), APTODCTY smallint, APTODCNM char(21), APTODCDT datetime, APFRDCTY smallint, APFRDCNM char(21), APFRDCDT datetime, APPTOAMT numeric(19,5), DISTKNAM numeric(19,5), WROFAMNT numeric(19,5), DATE1 datetime, GLPOSTDT datetime, POSTED tinyint)
CREATE TABLE RM40101 (AGEBY smallint, USRDFPR1 char(21), USRDRPR2 char(21), USRDRPR3 char(21), USRDRPR4 char(21))
CREATE TABLE RM40201 (INDEX1 smallint, RMPERDSC char(21), RMPEREND smallint)
GO
-- Payables
CREATE TABLE PM00200 (VENDORID char(15), VENDNAME char(65), VNDCHKNM char(65), VNDCLSID char(11), VNDCNTCT char(61), ADDRESS1 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), COUNTRY char(61), PHNUMBR1 char(21), PHNUMBR2 char(21), FAXNUMBR char(21), VENDSTTS smallint, HOLD tinyint, PYMTRMID char(21), CURNCYID char(15), TEN99TYPE smallint, USERDEF1 char(21), USERDEF2 char(21), CREATDDT datetime)
CREATE TABLE PM00201 (VENDORID char(15), CURRBLNC numeric(19,5), AMBLDLIF numeric(19,5), AMTPDLIF numeric(19,5), LSTPURDT datetime, LSTPYDT datetime)
CREATE TABLE PM10000 (VCHRNMBR char(21), VENDORID char(15), DOCTYPE smallint, DOCNUMBR char(21), DOCDATE datetime, DUEDATE datetime, DISCDATE datetime, PSTGDATE datetime, BACHNUMB char(15), TRXDSCRN char(31), CURNCYID char(15), DOCAMNT numeric(19,5), PRCHAMNT numeric(19,5), DISCAMNT numeric(19,5))
CREATE TABLE PM20000 (VCHRNMBR char(21), VENDORID char(15), DOCTYPE smallint, DOCNUMBR char(21), DOCDATE datetime, DUEDATE datetime, DISCDATE datetime, PSTGDATE datetime, BACHNUMB char(15), TRXDSCRN char(31), CURNCYID char(15), DOCAMNT numeric(19,5), CURTRXAM numeric(19,5), DISCAMNT numeric(19,5), DISTKNAM numeric(19,5), WROFAMNT numeric(19,5), VOIDED tinyint)
CREATE TABLE PM30200 (VCHRNMBR char(21), VENDORID char(15), DOCTYPE smallint, DOCNUMBR char(21), DOCDATE datetime, DUEDATE datetime, DISCDATE datetime, PSTGDATE datetime, BACHNUMB char(15), TRXDSCRN char(31), CURNCYID char(15), DOCAMNT numeric(19,5), CURTRXAM numeric(19,5), DISCAMNT numeric(19,5), DISTKNAM numeric(19,5), WROFAMNT numeric(19,5), VOIDED tinyint)
CREATE TABLE PM10200 (VENDORID char(15), APTVCHNM char(21), APTODCTY smallint, APTODCNM char(21), APTODCDT datetime, VCHRNMBR char(21), DOCTYPE smallint, DOCNUMBR char(21), DOCDATE datetime, APPLDAMT numeric(19,5), DISTKNAM numeric(19,5), WROFAMNT numeric(19,5), DATE1 datetime, GLPOSTDT datetime, POSTED tinyint)
CREATE TABLE PM30300 (VENDORID char(15), APTVCHNM char(21), APTODCTY smallint, APTODCNM char(21), APTODCDT datetime, VCHRNMBR char(21), DOCTYPE smallint, DOCNUMBR char(21), DOCDATE datetime, APPLDAMT numeric(19,5), DISTKNAM numeric(19,5), WROFAMNT numeric(19,5), DATE1 datetime, GLPOSTDT datetime, POSTED tinyint)
CREATE TABLE PM40100 (AGEBY smallint, USRDFPR1 char(21), USRDRPR2 char(21))
CREATE TABLE PM40101 (INDEX1 smallint, DSCRIPTN char(21), ENDGPDYS smallint)
GO

-- Extender add-on (product 3107): definitions
CREATE TABLE EXT20010 (Field_ID int, FIELDNAM char(31), FIELDTYPE smallint, Extender_List_ID int, DECPLCUR smallint, String_Mask char(31), Hide_Field tinyint)
CREATE TABLE EXT20021 (Extender_List_ID int, Extender_List_Item_ID int, STRNG132 char(133))
CREATE TABLE EXT20100 (Extender_Window_ID char(15), Extender_Field_IDs_1 int, Extender_Field_IDs_2 int, Extender_Field_IDs_3 int, Extender_Field_IDs_4 int, Extender_Field_IDs_5 int, Extender_Field_IDs_6 int, Extender_Field_IDs_7 int, Extender_Field_IDs_8 int, Extender_Field_IDs_9 int, Extender_Field_IDs_10 int, Extender_Field_IDs_11 int, Extender_Field_IDs_12 int, Extender_Field_IDs_13 int, Extender_Field_IDs_14 int, Extender_Field_IDs_15 int, Extender_Key_Fields_1 char(31), Extender_Key_Fields_2 char(31), Extender_Key_Fields_3 char(31), Extender_Key_Fields_4 char(31), Extender_Key_Fields_5 char(31))
CREATE TABLE EXT20130 (Extender_Window_ID char(15), Extender_SmartList_Num smallint, Extender_SmartList_Keys_1 int, Extender_SmartList_Keys_2 int, Extender_SmartList_Keys_3 int, Extender_SmartList_Keys_4 int, Extender_SmartList_Keys_5 int)
CREATE TABLE EXT20200 (Extender_Form_ID char(15), Extender_Form_Name char(61), Use_Secondary_Key tinyint, Extender_Form_ID_Prompt char(31), Extender_Second_Prompt char(31), Extender_Description_Pro char(31),
    Extender_Field_IDs_1 int, Extender_Field_IDs_2 int, Extender_Field_IDs_3 int, Extender_Field_IDs_4 int, Extender_Field_IDs_5 int, Extender_Field_IDs_6 int, Extender_Field_IDs_7 int, Extender_Field_IDs_8 int, Extender_Field_IDs_9 int, Extender_Field_IDs_10 int, Extender_Field_IDs_11 int, Extender_Field_IDs_12 int, Extender_Field_IDs_13 int, Extender_Field_IDs_14 int, Extender_Field_IDs_15 int,
    Extender_Field_IDs_2_1 int, Extender_Field_IDs_2_2 int, Extender_Field_IDs_2_3 int, Extender_Field_IDs_2_4 int, Extender_Field_IDs_2_5 int, Extender_Field_IDs_2_6 int, Extender_Field_IDs_2_7 int, Extender_Field_IDs_2_8 int, Extender_Field_IDs_2_9 int, Extender_Field_IDs_2_10 int, Extender_Field_IDs_2_11 int, Extender_Field_IDs_2_12 int, Extender_Field_IDs_2_13 int, Extender_Field_IDs_2_14 int, Extender_Field_IDs_2_15 int,
    Detail_Field_IDs_1 int, Detail_Field_IDs_2 int, Detail_Field_IDs_3 int, Detail_Field_IDs_4 int, Detail_Field_IDs_5 int,
    Detail_Field_IDs_2_1 int, Detail_Field_IDs_2_2 int, Detail_Field_IDs_2_3 int, Detail_Field_IDs_2_4 int, Detail_Field_IDs_2_5 int)
CREATE TABLE EXT20201 (Extender_Form_ID char(15), Window_Number smallint, Extra_Window_Type smallint, Extender_Field_IDs_1 int, Extender_Field_IDs_2 int, Extender_Field_IDs_3 int, Extender_Field_IDs_4 int, Extender_Field_IDs_5 int, Extender_Field_IDs_6 int, Extender_Field_IDs_7 int, Extender_Field_IDs_8 int, Extender_Field_IDs_9 int, Extender_Field_IDs_10 int, Extender_Field_IDs_11 int, Extender_Field_IDs_12 int, Extender_Field_IDs_13 int, Extender_Field_IDs_14 int, Extender_Field_IDs_15 int)
CREATE TABLE EXT20210 (Extender_Form_ID char(15), Extender_SmartList_Name char(81), Extender_SmartList_Num smallint, Series_Number smallint, PRODID smallint, LNITMSEQ int)
GO
-- Extender add-on: records and values (window records EXT011xx, form records EXT012xx; value tables end in 1 string, 2 date, 3 number, 4 time)
CREATE TABLE EXT01100 (Extender_Record_ID int, Extender_Window_ID char(15), Extender_Key_Values_1 char(31), Extender_Key_Values_2 char(31), Extender_Key_Values_3 char(31), Extender_Key_Values_4 char(31), Extender_Key_Values_5 char(31))
CREATE TABLE EXT01101 (Extender_Record_ID int, Field_ID int, STRGA255 char(255))
CREATE TABLE EXT01102 (Extender_Record_ID int, Field_ID int, DATE1 datetime)
CREATE TABLE EXT01103 (Extender_Record_ID int, Field_ID int, TOTAL numeric(19,5))
CREATE TABLE EXT01104 (Extender_Record_ID int, Field_ID int, TIME1 datetime)
CREATE TABLE EXT01200 (Extender_Record_ID int, Extender_Form_ID char(15), UD_Form_Field_ID char(31), UD_Form_Field_ID_2 char(31), UD_Form_Field_Desc char(61))
CREATE TABLE EXT01201 (Extender_Record_ID int, Field_ID int, STRGA255 char(255))
CREATE TABLE EXT01202 (Extender_Record_ID int, Field_ID int, DATE1 datetime)
CREATE TABLE EXT01203 (Extender_Record_ID int, Field_ID int, TOTAL numeric(19,5))
CREATE TABLE EXT01204 (Extender_Record_ID int, Field_ID int, TIME1 datetime)
CREATE TABLE EXT01210 (Extender_Record_ID int, LNITMSEQ int)
CREATE TABLE EXT01211 (Extender_Record_ID int, LNITMSEQ int, Field_ID int, STRGA255 char(255))
CREATE TABLE EXT01212 (Extender_Record_ID int, LNITMSEQ int, Field_ID int, DATE1 datetime)
CREATE TABLE EXT01213 (Extender_Record_ID int, LNITMSEQ int, Field_ID int, TOTAL numeric(19,5))
CREATE TABLE EXT01214 (Extender_Record_ID int, LNITMSEQ int, Field_ID int, TIME1 datetime)
GO
-- Account framework: 3 segments, format 999-9999-99
INSERT INTO SY00300 (SGMTNUMB, SGMTNAME, LOFSGMNT, MNSEGIND) VALUES
(1, 'Division', 3, 0),
(2, 'Account', 4, 1),
(3, 'Department', 2, 0)
GO
INSERT INTO GL40200 (SGMTNUMB, SGMNTID, DSCRIPTN) VALUES
(1, '000', 'Corporate'),
(1, '100', 'Sales Division'),
(2, '1100', 'Cash'),
(2, '1110', 'Petty Cash'),
(2, '1200', 'Receivables'),
(2, '1300', 'Inventory'),
(2, '1500', 'Equipment'),
(2, '1900', 'Suspense'),
(2, '2100', 'Payables'),
(2, '2200', 'Accrued Payroll'),
(2, '2300', 'Sales Tax'),
(2, '2700', 'Loans'),
(2, '3000', 'Common Stock'),
(2, '3100', 'Retained Earnings'),
(2, '4100', 'Product Sales'),
(2, '4200', 'Service Sales'),
(2, '4500', 'Returns and Discounts'),
(2, '5100', 'Cost of Sales'),
(2, '6100', 'Salaries'),
(2, '6200', 'Rent'),
(2, '6300', 'Utilities'),
(2, '6400', 'Office Supplies'),
(2, '6500', 'Depreciation'),
(3, '00', 'Administration'),
(3, '01', 'Sales'),
(3, '02', 'Service')
GO
-- Fiscal years: 2025 (history year) and 2026 (open year), 12 monthly periods each
INSERT INTO SY40101 (YEAR1, FSTFSCDY, LSTFSCDY, NUMOFPER, HISTORYR) VALUES
(2025, '20250101', '20251231', 12, 1),
(2026, '20260101', '20261231', 12, 0)
GO
INSERT INTO SY40100 (SERIES, YEAR1, PERIODID, PERNAME, PERIODDT, PERDENDT, CLOSED) VALUES
(0, 2025, 1, 'January', '20250101', '20250131', 1),
(0, 2025, 2, 'February', '20250201', '20250228', 1),
(0, 2025, 3, 'March', '20250301', '20250331', 1),
(0, 2025, 4, 'April', '20250401', '20250430', 1),
(0, 2025, 5, 'May', '20250501', '20250531', 1),
(0, 2025, 6, 'June', '20250601', '20250630', 1),
(0, 2025, 7, 'July', '20250701', '20250731', 1),
(0, 2025, 8, 'August', '20250801', '20250831', 1),
(0, 2025, 9, 'September', '20250901', '20250930', 1),
(0, 2025, 10, 'October', '20251001', '20251031', 1),
(0, 2025, 11, 'November', '20251101', '20251130', 1),
(0, 2025, 12, 'December', '20251201', '20251231', 1),
(0, 2026, 1, 'January', '20260101', '20260131', 0),
(0, 2026, 2, 'February', '20260201', '20260228', 0),
(0, 2026, 3, 'March', '20260301', '20260331', 0),
(0, 2026, 4, 'April', '20260401', '20260430', 0),
(0, 2026, 5, 'May', '20260501', '20260531', 0),
(0, 2026, 6, 'June', '20260601', '20260630', 0),
(0, 2026, 7, 'July', '20260701', '20260731', 0),
(0, 2026, 8, 'August', '20260801', '20260831', 0),
(0, 2026, 9, 'September', '20260901', '20260930', 0),
(0, 2026, 10, 'October', '20261001', '20261031', 0),
(0, 2026, 11, 'November', '20261101', '20261130', 0),
(0, 2026, 12, 'December', '20261201', '20261231', 0)
GO
-- Chart of accounts
INSERT INTO GL00102 (ACCATNUM, ACCATDSC) VALUES
(1, 'Cash'),
(2, 'Accounts Receivable'),
(3, 'Inventory'),
(4, 'Property, Plant and Equipment'),
(5, 'Accounts Payable'),
(6, 'Accrued Liabilities'),
(7, 'Long-Term Debt'),
(8, 'Common Stock'),
(9, 'Retained Earnings'),
(10, 'Sales'),
(11, 'Sales Returns and Discounts'),
(12, 'Cost of Goods Sold'),
(13, 'Salaries Expense'),
(14, 'Rent Expense'),
(15, 'Utilities Expense'),
(16, 'Other Expenses')
GO
INSERT INTO GL00100 (ACTINDX, ACTNUMBR_1, ACTNUMBR_2, ACTNUMBR_3, ACTALIAS, MNACSGMT, ACCTTYPE, ACTDESCR, PSTNGTYP, ACCATNUM, ACTIVE, TPCLBLNC, DECPLACS, USERDEF1, CREATDDT, MODIFDT, NOTEINDX) VALUES
(1, '000', '1100', '00', 'CASH', '1100', 1, 'Cash - Operating Account', 0, 1, 1, 0, 3, 'Audit', '20240101', '20251231', 0),
(2, '000', '1110', '00', '', '1110', 1, 'Petty Cash', 0, 1, 1, 0, 3, '', '20240101', '20251231', 0),
(3, '000', '1200', '00', 'AR', '1200', 1, 'Accounts Receivable', 0, 2, 1, 0, 3, 'Audit', '20240101', '20251231', 0),
(4, '000', '1300', '00', '', '1300', 1, 'Inventory', 0, 3, 1, 0, 3, '', '20240101', '20251231', 0),
(5, '000', '1500', '00', '', '1500', 1, 'Office Equipment', 0, 4, 1, 0, 3, '', '20240101', '20251231', 0),
(6, '000', '2100', '00', 'AP', '2100', 1, 'Accounts Payable', 0, 5, 1, 1, 3, 'Audit', '20240101', '20251231', 0),
(7, '000', '2200', '00', '', '2200', 1, 'Accrued Payroll', 0, 6, 1, 1, 3, '', '20240101', '20251231', 0),
(8, '000', '2300', '00', '', '2300', 1, 'Sales Tax Payable', 0, 6, 1, 1, 3, '', '20240101', '20251231', 0),
(9, '000', '2700', '00', '', '2700', 1, 'Bank Loan', 0, 7, 1, 1, 3, '', '20240101', '20251231', 0),
(10, '000', '3000', '00', '', '3000', 1, 'Common Stock', 0, 8, 1, 1, 3, '', '20240101', '20251231', 0),
(11, '000', '3100', '00', '', '3100', 1, 'Retained Earnings', 0, 9, 1, 1, 3, '', '20240101', '20251231', 0),
(12, '100', '4100', '01', 'SALES', '4100', 1, 'Sales - Products', 1, 10, 1, 1, 3, '', '20240101', '20251231', 0),
(13, '100', '4200', '02', '', '4200', 1, 'Sales - Service', 1, 10, 1, 1, 3, '', '20240101', '20251231', 0),
(14, '100', '4500', '01', '', '4500', 1, 'Sales Returns and Discounts', 1, 11, 1, 0, 3, '', '20240101', '20251231', 0),
(15, '100', '5100', '01', '', '5100', 1, 'Cost of Goods Sold', 1, 12, 1, 0, 3, '', '20240101', '20251231', 0),
(16, '000', '6100', '00', '', '6100', 1, 'Salaries - Administration', 1, 13, 1, 0, 3, '', '20240101', '20251231', 0),
(17, '100', '6100', '01', '', '6100', 1, 'Salaries - Sales', 1, 13, 1, 0, 3, '', '20240101', '20251231', 0),
(18, '000', '6200', '00', 'RENT', '6200', 1, 'Rent Expense', 1, 14, 1, 0, 3, '', '20240101', '20251231', 0),
(19, '000', '6300', '00', '', '6300', 1, 'Utilities Expense', 1, 15, 1, 0, 3, '', '20240101', '20251231', 0),
(20, '000', '6400', '00', '', '6400', 1, 'Office Supplies', 1, 16, 1, 0, 3, '', '20240101', '20251231', 0),
(21, '000', '6500', '00', '', '6500', 1, 'Depreciation Expense', 1, 16, 1, 0, 3, '', '20240101', '20251231', 0),
(22, '000', '1900', '00', '', '1900', 1, 'Suspense (closed)', 0, 1, 0, 0, 3, '', '20240101', '20251231', 0)
GO
INSERT INTO GL00105 (ACTINDX, ACTNUMBR_1, ACTNUMBR_2, ACTNUMBR_3, ACTNUMST) VALUES
(1, '000', '1100', '00', '000-1100-00'),
(2, '000', '1110', '00', '000-1110-00'),
(3, '000', '1200', '00', '000-1200-00'),
(4, '000', '1300', '00', '000-1300-00'),
(5, '000', '1500', '00', '000-1500-00'),
(6, '000', '2100', '00', '000-2100-00'),
(7, '000', '2200', '00', '000-2200-00'),
(8, '000', '2300', '00', '000-2300-00'),
(9, '000', '2700', '00', '000-2700-00'),
(10, '000', '3000', '00', '000-3000-00'),
(11, '000', '3100', '00', '000-3100-00'),
(12, '100', '4100', '01', '100-4100-01'),
(13, '100', '4200', '02', '100-4200-02'),
(14, '100', '4500', '01', '100-4500-01'),
(15, '100', '5100', '01', '100-5100-01'),
(16, '000', '6100', '00', '000-6100-00'),
(17, '100', '6100', '01', '100-6100-01'),
(18, '000', '6200', '00', '000-6200-00'),
(19, '000', '6300', '00', '000-6300-00'),
(20, '000', '6400', '00', '000-6400-00'),
(21, '000', '6500', '00', '000-6500-00'),
(22, '000', '1900', '00', '000-1900-00')
GO
-- Functional currency
INSERT INTO MC40000 (FUNLCURR, FUNCRIDX, RPTGCURR) VALUES
('Z-US$', 1007, '')
GO
-- Budget for fiscal year 2026 (Based_On 1 = the budgets the reports offer)
INSERT INTO GL00200 (BUDGETID, YEAR1, BUDCOMNT, Based_On, CREATDDT) VALUES
('BUDGET 2026', 2026, 'Operating budget 2026', 1, '20251115'),
('FORECAST 2026', 2026, 'Rolling forecast (not a report budget)', 2, '20260701')
GO
INSERT INTO GL00201 (ACTINDX, BUDGETID, YEAR1, PERIODID, PERIODDT, BUDGETAMT) VALUES
(12, 'BUDGET 2026', 2026, 1, '20260101', -11000),
(12, 'BUDGET 2026', 2026, 2, '20260201', -11000),
(12, 'BUDGET 2026', 2026, 3, '20260301', -11000),
(12, 'BUDGET 2026', 2026, 4, '20260401', -11000),
(12, 'BUDGET 2026', 2026, 5, '20260501', -11000),
(12, 'BUDGET 2026', 2026, 6, '20260601', -11000),
(12, 'BUDGET 2026', 2026, 7, '20260701', -11000),
(12, 'BUDGET 2026', 2026, 8, '20260801', -11000),
(12, 'BUDGET 2026', 2026, 9, '20260901', -11000),
(12, 'BUDGET 2026', 2026, 10, '20261001', -11000),
(12, 'BUDGET 2026', 2026, 11, '20261101', -11000),
(12, 'BUDGET 2026', 2026, 12, '20261201', -11000),
(13, 'BUDGET 2026', 2026, 1, '20260101', -1200),
(13, 'BUDGET 2026', 2026, 2, '20260201', -1200),
(13, 'BUDGET 2026', 2026, 3, '20260301', -1200),
(13, 'BUDGET 2026', 2026, 4, '20260401', -1200),
(13, 'BUDGET 2026', 2026, 5, '20260501', -1200),
(13, 'BUDGET 2026', 2026, 6, '20260601', -1200),
(13, 'BUDGET 2026', 2026, 7, '20260701', -1200),
(13, 'BUDGET 2026', 2026, 8, '20260801', -1200),
(13, 'BUDGET 2026', 2026, 9, '20260901', -1200),
(13, 'BUDGET 2026', 2026, 10, '20261001', -1200),
(13, 'BUDGET 2026', 2026, 11, '20261101', -1200),
(13, 'BUDGET 2026', 2026, 12, '20261201', -1200),
(14, 'BUDGET 2026', 2026, 1, '20260101', 50),
(14, 'BUDGET 2026', 2026, 2, '20260201', 50),
(14, 'BUDGET 2026', 2026, 3, '20260301', 50),
(14, 'BUDGET 2026', 2026, 4, '20260401', 50),
(14, 'BUDGET 2026', 2026, 5, '20260501', 50),
(14, 'BUDGET 2026', 2026, 6, '20260601', 50),
(14, 'BUDGET 2026', 2026, 7, '20260701', 50),
(14, 'BUDGET 2026', 2026, 8, '20260801', 50),
(14, 'BUDGET 2026', 2026, 9, '20260901', 50),
(14, 'BUDGET 2026', 2026, 10, '20261001', 50),
(14, 'BUDGET 2026', 2026, 11, '20261101', 50),
(14, 'BUDGET 2026', 2026, 12, '20261201', 50),
(15, 'BUDGET 2026', 2026, 1, '20260101', 4400),
(15, 'BUDGET 2026', 2026, 2, '20260201', 4400),
(15, 'BUDGET 2026', 2026, 3, '20260301', 4400),
(15, 'BUDGET 2026', 2026, 4, '20260401', 4400),
(15, 'BUDGET 2026', 2026, 5, '20260501', 4400),
(15, 'BUDGET 2026', 2026, 6, '20260601', 4400),
(15, 'BUDGET 2026', 2026, 7, '20260701', 4400),
(15, 'BUDGET 2026', 2026, 8, '20260801', 4400),
(15, 'BUDGET 2026', 2026, 9, '20260901', 4400),
(15, 'BUDGET 2026', 2026, 10, '20261001', 4400),
(15, 'BUDGET 2026', 2026, 11, '20261101', 4400),
(15, 'BUDGET 2026', 2026, 12, '20261201', 4400),
(16, 'BUDGET 2026', 2026, 1, '20260101', 2600),
(16, 'BUDGET 2026', 2026, 2, '20260201', 2600),
(16, 'BUDGET 2026', 2026, 3, '20260301', 2600),
(16, 'BUDGET 2026', 2026, 4, '20260401', 2600),
(16, 'BUDGET 2026', 2026, 5, '20260501', 2600),
(16, 'BUDGET 2026', 2026, 6, '20260601', 2600),
(16, 'BUDGET 2026', 2026, 7, '20260701', 2600),
(16, 'BUDGET 2026', 2026, 8, '20260801', 2600),
(16, 'BUDGET 2026', 2026, 9, '20260901', 2600),
(16, 'BUDGET 2026', 2026, 10, '20261001', 2600),
(16, 'BUDGET 2026', 2026, 11, '20261101', 2600),
(16, 'BUDGET 2026', 2026, 12, '20261201', 2600),
(17, 'BUDGET 2026', 2026, 1, '20260101', 2200),
(17, 'BUDGET 2026', 2026, 2, '20260201', 2200),
(17, 'BUDGET 2026', 2026, 3, '20260301', 2200),
(17, 'BUDGET 2026', 2026, 4, '20260401', 2200),
(17, 'BUDGET 2026', 2026, 5, '20260501', 2200),
(17, 'BUDGET 2026', 2026, 6, '20260601', 2200),
(17, 'BUDGET 2026', 2026, 7, '20260701', 2200),
(17, 'BUDGET 2026', 2026, 8, '20260801', 2200),
(17, 'BUDGET 2026', 2026, 9, '20260901', 2200),
(17, 'BUDGET 2026', 2026, 10, '20261001', 2200),
(17, 'BUDGET 2026', 2026, 11, '20261101', 2200),
(17, 'BUDGET 2026', 2026, 12, '20261201', 2200),
(18, 'BUDGET 2026', 2026, 1, '20260101', 1000),
(18, 'BUDGET 2026', 2026, 2, '20260201', 1000),
(18, 'BUDGET 2026', 2026, 3, '20260301', 1000),
(18, 'BUDGET 2026', 2026, 4, '20260401', 1000),
(18, 'BUDGET 2026', 2026, 5, '20260501', 1000),
(18, 'BUDGET 2026', 2026, 6, '20260601', 1000),
(18, 'BUDGET 2026', 2026, 7, '20260701', 1000),
(18, 'BUDGET 2026', 2026, 8, '20260801', 1000),
(18, 'BUDGET 2026', 2026, 9, '20260901', 1000),
(18, 'BUDGET 2026', 2026, 10, '20261001', 1000),
(18, 'BUDGET 2026', 2026, 11, '20261101', 1000),
(18, 'BUDGET 2026', 2026, 12, '20261201', 1000),
(19, 'BUDGET 2026', 2026, 1, '20260101', 450),
(19, 'BUDGET 2026', 2026, 2, '20260201', 450),
(19, 'BUDGET 2026', 2026, 3, '20260301', 450),
(19, 'BUDGET 2026', 2026, 4, '20260401', 450),
(19, 'BUDGET 2026', 2026, 5, '20260501', 450),
(19, 'BUDGET 2026', 2026, 6, '20260601', 450),
(19, 'BUDGET 2026', 2026, 7, '20260701', 450),
(19, 'BUDGET 2026', 2026, 8, '20260801', 450),
(19, 'BUDGET 2026', 2026, 9, '20260901', 450),
(19, 'BUDGET 2026', 2026, 10, '20261001', 450),
(19, 'BUDGET 2026', 2026, 11, '20261101', 450),
(19, 'BUDGET 2026', 2026, 12, '20261201', 450),
(20, 'BUDGET 2026', 2026, 1, '20260101', 200),
(20, 'BUDGET 2026', 2026, 2, '20260201', 200),
(20, 'BUDGET 2026', 2026, 3, '20260301', 200),
(20, 'BUDGET 2026', 2026, 4, '20260401', 200),
(20, 'BUDGET 2026', 2026, 5, '20260501', 200),
(20, 'BUDGET 2026', 2026, 6, '20260601', 200),
(20, 'BUDGET 2026', 2026, 7, '20260701', 200),
(20, 'BUDGET 2026', 2026, 8, '20260801', 200),
(20, 'BUDGET 2026', 2026, 9, '20260901', 200),
(20, 'BUDGET 2026', 2026, 10, '20261001', 200),
(20, 'BUDGET 2026', 2026, 11, '20261101', 200),
(20, 'BUDGET 2026', 2026, 12, '20261201', 200),
(21, 'BUDGET 2026', 2026, 1, '20260101', 400),
(21, 'BUDGET 2026', 2026, 2, '20260201', 400),
(21, 'BUDGET 2026', 2026, 3, '20260301', 400),
(21, 'BUDGET 2026', 2026, 4, '20260401', 400),
(21, 'BUDGET 2026', 2026, 5, '20260501', 400),
(21, 'BUDGET 2026', 2026, 6, '20260601', 400),
(21, 'BUDGET 2026', 2026, 7, '20260701', 400),
(21, 'BUDGET 2026', 2026, 8, '20260801', 400),
(21, 'BUDGET 2026', 2026, 9, '20260901', 400),
(21, 'BUDGET 2026', 2026, 10, '20261001', 400),
(21, 'BUDGET 2026', 2026, 11, '20261101', 400),
(21, 'BUDGET 2026', 2026, 12, '20261201', 400)
GO
-- General ledger history (closed year 2025)
INSERT INTO GL30000 (HSTYEAR, JRNENTRY, SEQNUMBR, ACTINDX, TRXDATE, SOURCDOC, REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC, ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM, USWHPSTD, POSTEDDT) VALUES
(2025, 1001, 16384, 1, '20250102', 'GJ', 'Initial capital', '', 100000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250102'),
(2025, 1001, 32768, 10, '20250102', 'GJ', 'Initial capital', '', 0, 100000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250102'),
(2025, 1002, 16384, 1, '20250115', 'GJ', 'Bank loan received', '', 50000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250115'),
(2025, 1002, 32768, 9, '20250115', 'GJ', 'Bank loan received', '', 0, 50000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250115'),
(2025, 1003, 16384, 5, '20250201', 'GJ', 'Office equipment purchase', '', 24000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250201'),
(2025, 1003, 32768, 1, '20250201', 'GJ', 'Office equipment purchase', '', 0, 24000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250201'),
(2025, 1004, 16384, 4, '20250331', 'PMTRX', 'Inventory purchases 2025', '', 60000, 0, 'Z-US$', 4, 'PM_Trxent', 0, '', '', '', 'sa', '20250331'),
(2025, 1004, 32768, 6, '20250331', 'PMTRX', 'Inventory purchases 2025', '', 0, 60000, 'Z-US$', 4, 'PM_Trxent', 0, '', '', '', 'sa', '20250331'),
(2025, 1005, 16384, 3, '20250630', 'SJ', 'Sales 2025', '', 150000, 0, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 1005, 32768, 12, '20250630', 'SJ', 'Sales 2025', '', 0, 110000, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 1005, 49152, 13, '20250630', 'SJ', 'Sales 2025', '', 0, 40000, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 1006, 16384, 15, '20250630', 'SJ', 'Cost of sales 2025', '', 45000, 0, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 1006, 32768, 4, '20250630', 'SJ', 'Cost of sales 2025', '', 0, 45000, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 1007, 16384, 1, '20250930', 'CRJ', 'Cash receipts 2025', '', 135000, 0, 'Z-US$', 3, 'RM_Cash', 0, '', '', '', 'sa', '20250930'),
(2025, 1007, 32768, 3, '20250930', 'CRJ', 'Cash receipts 2025', '', 0, 135000, 'Z-US$', 3, 'RM_Cash', 0, '', '', '', 'sa', '20250930'),
(2025, 1008, 16384, 6, '20251031', 'PMCHK', 'Vendor payments 2025', '', 55000, 0, 'Z-US$', 4, 'PM_Payment', 0, '', '', '', 'sa', '20251031'),
(2025, 1008, 32768, 1, '20251031', 'PMCHK', 'Vendor payments 2025', '', 0, 55000, 'Z-US$', 4, 'PM_Payment', 0, '', '', '', 'sa', '20251031'),
(2025, 1009, 16384, 14, '20251215', 'SJ', 'Sales discounts 2025', '', 1500, 0, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20251215'),
(2025, 1009, 32768, 3, '20251215', 'SJ', 'Sales discounts 2025', '', 0, 1500, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20251215'),
(2025, 1010, 16384, 16, '20251231', 'GJ', 'Salaries 2025', '', 30000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1010, 32768, 17, '20251231', 'GJ', 'Salaries 2025', '', 25000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1010, 49152, 1, '20251231', 'GJ', 'Salaries 2025', '', 0, 55000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1011, 16384, 18, '20251231', 'GJ', 'Rent, utilities, supplies 2025', '', 12000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1011, 32768, 19, '20251231', 'GJ', 'Rent, utilities, supplies 2025', '', 4800, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1011, 49152, 20, '20251231', 'GJ', 'Rent, utilities, supplies 2025', '', 1200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1011, 65536, 1, '20251231', 'GJ', 'Rent, utilities, supplies 2025', '', 0, 18000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1012, 16384, 21, '20251231', 'GJ', 'Depreciation 2025', '', 4800, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 1012, 32768, 5, '20251231', 'GJ', 'Depreciation 2025', '', 0, 4800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231')
GO
-- General ledger open year 2026 (posted), starting with the balance brought forward
INSERT INTO GL20000 (OPENYEAR, JRNENTRY, SEQNUMBR, ACTINDX, TRXDATE, SOURCDOC, REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC, ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM, USWHPSTD, POSTEDDT) VALUES
(2026, 2001, 16384, 1, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 133000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 32768, 3, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 13500, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 49152, 4, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 15000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 65536, 5, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 19200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 81920, 6, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 0, 5000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 98304, 9, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 0, 50000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 114688, 10, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 0, 100000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2001, 131072, 11, '20260101', 'BBF', 'Balance Brought Forward', 'Net income 2025', 0, 25700, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 2002, 16384, 16, '20260125', 'GJ', 'Payroll and rent January 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260125'),
(2026, 2002, 32768, 17, '20260125', 'GJ', 'Payroll and rent January 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260125'),
(2026, 2002, 49152, 18, '20260125', 'GJ', 'Payroll and rent January 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260125'),
(2026, 2002, 65536, 1, '20260125', 'GJ', 'Payroll and rent January 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260125'),
(2026, 2003, 16384, 16, '20260225', 'GJ', 'Payroll and rent February 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260225'),
(2026, 2003, 32768, 17, '20260225', 'GJ', 'Payroll and rent February 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260225'),
(2026, 2003, 49152, 18, '20260225', 'GJ', 'Payroll and rent February 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260225'),
(2026, 2003, 65536, 1, '20260225', 'GJ', 'Payroll and rent February 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260225'),
(2026, 2004, 16384, 16, '20260325', 'GJ', 'Payroll and rent March 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260325'),
(2026, 2004, 32768, 17, '20260325', 'GJ', 'Payroll and rent March 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260325'),
(2026, 2004, 49152, 18, '20260325', 'GJ', 'Payroll and rent March 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260325'),
(2026, 2004, 65536, 1, '20260325', 'GJ', 'Payroll and rent March 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260325'),
(2026, 2005, 16384, 16, '20260425', 'GJ', 'Payroll and rent April 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260425'),
(2026, 2005, 32768, 17, '20260425', 'GJ', 'Payroll and rent April 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260425'),
(2026, 2005, 49152, 18, '20260425', 'GJ', 'Payroll and rent April 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260425'),
(2026, 2005, 65536, 1, '20260425', 'GJ', 'Payroll and rent April 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260425'),
(2026, 2006, 16384, 16, '20260525', 'GJ', 'Payroll and rent May 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260525'),
(2026, 2006, 32768, 17, '20260525', 'GJ', 'Payroll and rent May 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260525'),
(2026, 2006, 49152, 18, '20260525', 'GJ', 'Payroll and rent May 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260525'),
(2026, 2006, 65536, 1, '20260525', 'GJ', 'Payroll and rent May 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260525'),
(2026, 2007, 16384, 16, '20260625', 'GJ', 'Payroll and rent June 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260625'),
(2026, 2007, 32768, 17, '20260625', 'GJ', 'Payroll and rent June 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260625'),
(2026, 2007, 49152, 18, '20260625', 'GJ', 'Payroll and rent June 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260625'),
(2026, 2007, 65536, 1, '20260625', 'GJ', 'Payroll and rent June 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260625'),
(2026, 2008, 16384, 16, '20260725', 'GJ', 'Payroll and rent July 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260725'),
(2026, 2008, 32768, 17, '20260725', 'GJ', 'Payroll and rent July 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260725'),
(2026, 2008, 49152, 18, '20260725', 'GJ', 'Payroll and rent July 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260725'),
(2026, 2008, 65536, 1, '20260725', 'GJ', 'Payroll and rent July 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260725'),
(2026, 2009, 16384, 16, '20260825', 'GJ', 'Payroll and rent August 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260825'),
(2026, 2009, 32768, 17, '20260825', 'GJ', 'Payroll and rent August 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260825'),
(2026, 2009, 49152, 18, '20260825', 'GJ', 'Payroll and rent August 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260825'),
(2026, 2009, 65536, 1, '20260825', 'GJ', 'Payroll and rent August 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260825'),
(2026, 2010, 16384, 16, '20260925', 'GJ', 'Payroll and rent September 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260925'),
(2026, 2010, 32768, 17, '20260925', 'GJ', 'Payroll and rent September 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260925'),
(2026, 2010, 49152, 18, '20260925', 'GJ', 'Payroll and rent September 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260925'),
(2026, 2010, 65536, 1, '20260925', 'GJ', 'Payroll and rent September 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260925'),
(2026, 2011, 16384, 16, '20261025', 'GJ', 'Payroll and rent October 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261025'),
(2026, 2011, 32768, 17, '20261025', 'GJ', 'Payroll and rent October 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261025'),
(2026, 2011, 49152, 18, '20261025', 'GJ', 'Payroll and rent October 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261025'),
(2026, 2011, 65536, 1, '20261025', 'GJ', 'Payroll and rent October 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261025'),
(2026, 2012, 16384, 16, '20261125', 'GJ', 'Payroll and rent November 2026', 'Salaries admin', 2600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261125'),
(2026, 2012, 32768, 17, '20261125', 'GJ', 'Payroll and rent November 2026', 'Salaries sales', 2200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261125'),
(2026, 2012, 49152, 18, '20261125', 'GJ', 'Payroll and rent November 2026', 'Office rent', 1000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261125'),
(2026, 2012, 65536, 1, '20261125', 'GJ', 'Payroll and rent November 2026', 'Payroll and rent', 0, 5800, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261125'),
(2026, 2013, 16384, 21, '20260331', 'GJ', 'Depreciation Q1 2026', '', 1200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260331'),
(2026, 2013, 32768, 5, '20260331', 'GJ', 'Depreciation Q1 2026', '', 0, 1200, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260331'),
(2026, 2014, 16384, 21, '20260630', 'GJ', 'Depreciation Q2 2026', '', 1200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 2014, 32768, 5, '20260630', 'GJ', 'Depreciation Q2 2026', '', 0, 1200, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 2015, 16384, 21, '20260930', 'GJ', 'Depreciation Q3 2026', '', 1200, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260930'),
(2026, 2015, 32768, 5, '20260930', 'GJ', 'Depreciation Q3 2026', '', 0, 1200, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260930'),
(2026, 2016, 16384, 1, '20260128', 'GJ', 'Cash sales January 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260128'),
(2026, 2016, 32768, 12, '20260128', 'GJ', 'Cash sales January 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260128'),
(2026, 2016, 49152, 15, '20260128', 'GJ', 'Cash sales January 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260128'),
(2026, 2016, 65536, 4, '20260128', 'GJ', 'Cash sales January 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260128'),
(2026, 2017, 16384, 1, '20260228', 'GJ', 'Cash sales February 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260228'),
(2026, 2017, 32768, 12, '20260228', 'GJ', 'Cash sales February 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260228'),
(2026, 2017, 49152, 15, '20260228', 'GJ', 'Cash sales February 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260228'),
(2026, 2017, 65536, 4, '20260228', 'GJ', 'Cash sales February 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260228'),
(2026, 2018, 16384, 1, '20260328', 'GJ', 'Cash sales March 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260328'),
(2026, 2018, 32768, 12, '20260328', 'GJ', 'Cash sales March 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260328'),
(2026, 2018, 49152, 15, '20260328', 'GJ', 'Cash sales March 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260328'),
(2026, 2018, 65536, 4, '20260328', 'GJ', 'Cash sales March 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260328'),
(2026, 2019, 16384, 1, '20260428', 'GJ', 'Cash sales April 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260428'),
(2026, 2019, 32768, 12, '20260428', 'GJ', 'Cash sales April 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260428'),
(2026, 2019, 49152, 15, '20260428', 'GJ', 'Cash sales April 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260428'),
(2026, 2019, 65536, 4, '20260428', 'GJ', 'Cash sales April 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260428'),
(2026, 2020, 16384, 1, '20260528', 'GJ', 'Cash sales May 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260528'),
(2026, 2020, 32768, 12, '20260528', 'GJ', 'Cash sales May 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260528'),
(2026, 2020, 49152, 15, '20260528', 'GJ', 'Cash sales May 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260528'),
(2026, 2020, 65536, 4, '20260528', 'GJ', 'Cash sales May 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260528'),
(2026, 2021, 16384, 1, '20260628', 'GJ', 'Cash sales June 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260628'),
(2026, 2021, 32768, 12, '20260628', 'GJ', 'Cash sales June 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260628'),
(2026, 2021, 49152, 15, '20260628', 'GJ', 'Cash sales June 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260628'),
(2026, 2021, 65536, 4, '20260628', 'GJ', 'Cash sales June 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260628'),
(2026, 2022, 16384, 1, '20260728', 'GJ', 'Cash sales July 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260728'),
(2026, 2022, 32768, 12, '20260728', 'GJ', 'Cash sales July 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260728'),
(2026, 2022, 49152, 15, '20260728', 'GJ', 'Cash sales July 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260728'),
(2026, 2022, 65536, 4, '20260728', 'GJ', 'Cash sales July 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260728'),
(2026, 2023, 16384, 1, '20260828', 'GJ', 'Cash sales August 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260828'),
(2026, 2023, 32768, 12, '20260828', 'GJ', 'Cash sales August 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260828'),
(2026, 2023, 49152, 15, '20260828', 'GJ', 'Cash sales August 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260828'),
(2026, 2023, 65536, 4, '20260828', 'GJ', 'Cash sales August 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260828'),
(2026, 2024, 16384, 1, '20260928', 'GJ', 'Cash sales September 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260928'),
(2026, 2024, 32768, 12, '20260928', 'GJ', 'Cash sales September 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260928'),
(2026, 2024, 49152, 15, '20260928', 'GJ', 'Cash sales September 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260928'),
(2026, 2024, 65536, 4, '20260928', 'GJ', 'Cash sales September 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260928'),
(2026, 2025, 16384, 1, '20261028', 'GJ', 'Cash sales October 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261028'),
(2026, 2025, 32768, 12, '20261028', 'GJ', 'Cash sales October 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261028'),
(2026, 2025, 49152, 15, '20261028', 'GJ', 'Cash sales October 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261028'),
(2026, 2025, 65536, 4, '20261028', 'GJ', 'Cash sales October 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261028'),
(2026, 2026, 16384, 1, '20261128', 'GJ', 'Cash sales November 2026', 'Counter sales', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261128'),
(2026, 2026, 32768, 12, '20261128', 'GJ', 'Cash sales November 2026', 'Counter sales', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261128'),
(2026, 2026, 49152, 15, '20261128', 'GJ', 'Cash sales November 2026', 'Cost of counter sales', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261128'),
(2026, 2026, 65536, 4, '20261128', 'GJ', 'Cash sales November 2026', 'Cost of counter sales', 0, 3600, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261128'),
(2026, 2027, 16384, 4, '20260205', 'GJ', 'Inventory purchase Feb 2026', '', 12000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260205'),
(2026, 2027, 32768, 1, '20260205', 'GJ', 'Inventory purchase Feb 2026', '', 0, 12000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260205'),
(2026, 2028, 16384, 4, '20260505', 'GJ', 'Inventory purchase May 2026', '', 12000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260505'),
(2026, 2028, 32768, 1, '20260505', 'GJ', 'Inventory purchase May 2026', '', 0, 12000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260505'),
(2026, 2029, 16384, 4, '20260805', 'GJ', 'Inventory purchase Aug 2026', '', 12000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260805'),
(2026, 2029, 32768, 1, '20260805', 'GJ', 'Inventory purchase Aug 2026', '', 0, 12000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260805'),
(2026, 2030, 16384, 4, '20261105', 'GJ', 'Inventory purchase Nov 2026', '', 12000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261105'),
(2026, 2030, 32768, 1, '20261105', 'GJ', 'Inventory purchase Nov 2026', '', 0, 12000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261105'),
(2026, 2031, 16384, 9, '20260630', 'GJ', 'Loan repayment', '', 10000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 2031, 32768, 1, '20260630', 'GJ', 'Loan repayment', '', 0, 10000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 2032, 16384, 2, '20260415', 'GJ', 'Petty cash fund', '', 250, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260415'),
(2026, 2032, 32768, 1, '20260415', 'GJ', 'Petty cash fund', '', 0, 250, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260415'),
(2026, 2033, 16384, 3, '20260115', 'SJ', 'Sales SLS10031', 'Switchgear order', 12000, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10031', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260115'),
(2026, 2033, 32768, 12, '20260115', 'SJ', 'Sales SLS10031', 'Switchgear order', 0, 12000, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10031', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260115'),
(2026, 2033, 49152, 15, '20260115', 'SJ', 'Sales SLS10031', 'Cost of sales', 4800, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10031', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260115'),
(2026, 2033, 65536, 4, '20260115', 'SJ', 'Sales SLS10031', 'Cost of sales', 0, 4800, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10031', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260115'),
(2026, 2034, 16384, 1, '20260210', 'CRJ', 'Cash receipt PYMNT00001', 'Check 5512', 8500, 0, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00001', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260210'),
(2026, 2034, 32768, 3, '20260210', 'CRJ', 'Cash receipt PYMNT00001', 'Check 5512', 0, 8500, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00001', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260210'),
(2026, 2035, 16384, 3, '20260320', 'SJ', 'Sales SLS10035', 'Annual service contract', 7250, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10035', 'ADAMPARK0001', 'Adam Park Resort', 'sa', '20260320'),
(2026, 2035, 32768, 13, '20260320', 'SJ', 'Sales SLS10035', 'Annual service contract', 0, 7250, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10035', 'ADAMPARK0001', 'Adam Park Resort', 'sa', '20260320'),
(2026, 2036, 16384, 1, '20260405', 'CRJ', 'Cash receipt PYMNT00002', 'Wire transfer', 4000, 0, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00002', 'ADAMPARK0001', 'Adam Park Resort', 'sa', '20260405'),
(2026, 2036, 32768, 3, '20260405', 'CRJ', 'Cash receipt PYMNT00002', 'Wire transfer', 0, 4000, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00002', 'ADAMPARK0001', 'Adam Park Resort', 'sa', '20260405'),
(2026, 2037, 16384, 1, '20260620', 'CRJ', 'Cash receipt PYMNT00005', 'Check 5619', 12000, 0, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00005', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260620'),
(2026, 2037, 32768, 3, '20260620', 'CRJ', 'Cash receipt PYMNT00005', 'Check 5619', 0, 12000, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00005', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20260620'),
(2026, 2038, 16384, 3, '20260918', 'SJ', 'Sales SLS10040', 'Office lighting upgrade', 3600, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10040', 'ASSOCIAT0001', 'Associated Insurance Co.', 'sa', '20260918'),
(2026, 2038, 32768, 12, '20260918', 'SJ', 'Sales SLS10040', 'Office lighting upgrade', 0, 3600, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10040', 'ASSOCIAT0001', 'Associated Insurance Co.', 'sa', '20260918'),
(2026, 2038, 49152, 15, '20260918', 'SJ', 'Sales SLS10040', 'Cost of sales', 1440, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10040', 'ASSOCIAT0001', 'Associated Insurance Co.', 'sa', '20260918'),
(2026, 2038, 65536, 4, '20260918', 'SJ', 'Sales SLS10040', 'Cost of sales', 0, 1440, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10040', 'ASSOCIAT0001', 'Associated Insurance Co.', 'sa', '20260918'),
(2026, 2039, 16384, 14, '20260925', 'SJ', 'Credit memo CRMEMO0001', 'Returned fixtures', 600, 0, 'Z-US$', 3, 'RM_Sales', 7, 'CRMEMO0001', 'ASSOCIAT0001', 'Associated Insurance Co.', 'sa', '20260925'),
(2026, 2039, 32768, 3, '20260925', 'SJ', 'Credit memo CRMEMO0001', 'Returned fixtures', 0, 600, 'Z-US$', 3, 'RM_Sales', 7, 'CRMEMO0001', 'ASSOCIAT0001', 'Associated Insurance Co.', 'sa', '20260925'),
(2026, 2040, 16384, 3, '20261102', 'SJ', 'Sales SLS10042', 'Shop lighting', 2150, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10042', 'BAKERSEM0001', 'Baker''s Emporium Inc.', 'sa', '20261102'),
(2026, 2040, 32768, 12, '20261102', 'SJ', 'Sales SLS10042', 'Shop lighting', 0, 2150, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10042', 'BAKERSEM0001', 'Baker''s Emporium Inc.', 'sa', '20261102'),
(2026, 2040, 49152, 15, '20261102', 'SJ', 'Sales SLS10042', 'Cost of sales', 860, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10042', 'BAKERSEM0001', 'Baker''s Emporium Inc.', 'sa', '20261102'),
(2026, 2040, 65536, 4, '20261102', 'SJ', 'Sales SLS10042', 'Cost of sales', 0, 860, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10042', 'BAKERSEM0001', 'Baker''s Emporium Inc.', 'sa', '20261102'),
(2026, 2041, 16384, 3, '20261201', 'SJ', 'Sales SLS10045', 'Maintenance visit', 4300, 0, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10045', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20261201'),
(2026, 2041, 32768, 13, '20261201', 'SJ', 'Sales SLS10045', 'Maintenance visit', 0, 4300, 'Z-US$', 3, 'RM_Sales', 1, 'SLS10045', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20261201'),
(2026, 2042, 16384, 1, '20261210', 'CRJ', 'Cash receipt PYMNT00006', 'Check 5701', 2000, 0, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00006', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20261210'),
(2026, 2042, 32768, 3, '20261210', 'CRJ', 'Cash receipt PYMNT00006', 'Check 5701', 0, 2000, 'Z-US$', 3, 'RM_Cash', 9, 'PYMNT00006', 'AARONFIT0001', 'Aaron Fitz Electrical', 'sa', '20261210'),
(2026, 2043, 16384, 20, '20260120', 'PMTRX', 'Invoice INV-P1001', 'Office supplies Q1', 2400, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000035', 'PRIMEOFF0001', 'Prime Office Supply', 'sa', '20260120'),
(2026, 2043, 32768, 6, '20260120', 'PMTRX', 'Invoice INV-P1001', 'Office supplies Q1', 0, 2400, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000035', 'PRIMEOFF0001', 'Prime Office Supply', 'sa', '20260120'),
(2026, 2044, 16384, 6, '20260125', 'PMCHK', 'Payment CHK-2001', 'Check payment', 3000, 0, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000036', 'ADVANCED0001', 'Advanced Office Systems', 'sa', '20260125'),
(2026, 2044, 32768, 1, '20260125', 'PMCHK', 'Payment CHK-2001', 'Check payment', 0, 3000, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000036', 'ADVANCED0001', 'Advanced Office Systems', 'sa', '20260125'),
(2026, 2045, 16384, 6, '20260215', 'PMCHK', 'Payment CHK-2002', 'Check payment', 2400, 0, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000037', 'PRIMEOFF0001', 'Prime Office Supply', 'sa', '20260215'),
(2026, 2045, 32768, 1, '20260215', 'PMCHK', 'Payment CHK-2002', 'Check payment', 0, 2400, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000037', 'PRIMEOFF0001', 'Prime Office Supply', 'sa', '20260215'),
(2026, 2046, 16384, 19, '20260630', 'PMTRX', 'Invoice UT-2026-06', 'Electricity June', 430, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000041', 'METROUTL0001', 'Metro Utilities', 'sa', '20260630'),
(2026, 2046, 32768, 6, '20260630', 'PMTRX', 'Invoice UT-2026-06', 'Electricity June', 0, 430, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000041', 'METROUTL0001', 'Metro Utilities', 'sa', '20260630'),
(2026, 2047, 16384, 6, '20260715', 'PMCHK', 'Payment CHK-2010', 'Check payment', 430, 0, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000042', 'METROUTL0001', 'Metro Utilities', 'sa', '20260715'),
(2026, 2047, 32768, 1, '20260715', 'PMCHK', 'Payment CHK-2010', 'Check payment', 0, 430, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000042', 'METROUTL0001', 'Metro Utilities', 'sa', '20260715'),
(2026, 2048, 16384, 4, '20260810', 'PMTRX', 'Invoice INV-9104', 'Inventory restock', 3200, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000045', 'ADVANCED0001', 'Advanced Office Systems', 'sa', '20260810'),
(2026, 2048, 32768, 6, '20260810', 'PMTRX', 'Invoice INV-9104', 'Inventory restock', 0, 3200, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000045', 'ADVANCED0001', 'Advanced Office Systems', 'sa', '20260810'),
(2026, 2049, 16384, 6, '20260820', 'PMTRX', 'Credit memo CR-77', 'Damaged goods credit', 200, 0, 'Z-US$', 4, 'PM_Trxent', 5, '00000000000000046', 'ADVANCED0001', 'Advanced Office Systems', 'sa', '20260820'),
(2026, 2049, 32768, 4, '20260820', 'PMTRX', 'Credit memo CR-77', 'Damaged goods credit', 0, 200, 'Z-US$', 4, 'PM_Trxent', 5, '00000000000000046', 'ADVANCED0001', 'Advanced Office Systems', 'sa', '20260820'),
(2026, 2050, 16384, 19, '20261031', 'PMTRX', 'Invoice UT-2026-10', 'Electricity October', 450, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000051', 'METROUTL0001', 'Metro Utilities', 'sa', '20261031'),
(2026, 2050, 32768, 6, '20261031', 'PMTRX', 'Invoice UT-2026-10', 'Electricity October', 0, 450, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000051', 'METROUTL0001', 'Metro Utilities', 'sa', '20261031'),
(2026, 2051, 16384, 19, '20261130', 'PMTRX', 'Invoice UT-2026-11', 'Electricity November', 470, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000052', 'METROUTL0001', 'Metro Utilities', 'sa', '20261130'),
(2026, 2051, 32768, 6, '20261130', 'PMTRX', 'Invoice UT-2026-11', 'Electricity November', 0, 470, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000052', 'METROUTL0001', 'Metro Utilities', 'sa', '20261130'),
(2026, 2052, 16384, 16, '20261015', 'PMTRX', 'Invoice STS-311', 'Temporary staff October', 1250, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000053', 'SHORTTER0001', 'Short Term Staffing', 'sa', '20261015'),
(2026, 2052, 32768, 6, '20261015', 'PMTRX', 'Invoice STS-311', 'Temporary staff October', 0, 1250, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000053', 'SHORTTER0001', 'Short Term Staffing', 'sa', '20261015')
GO
-- General ledger work (unposted) journals
INSERT INTO GL10000 (JRNENTRY, BACHNUMB, BCHSOURC, SOURCDOC, REFRENCE, TRXDATE, OPENYEAR, CURNCYID, SERIES, TRXTYPE, LASTUSER) VALUES
(2053, 'GLTRX202612', 'GL_Normal', 'GJ', 'Payroll and rent December 2026', '20261225', 2026, 'Z-US$', 2, 0, 'sa'),
(2054, 'GLTRX202612', 'GL_Normal', 'GJ', 'Depreciation Q4 2026', '20261231', 2026, 'Z-US$', 2, 0, 'sa'),
(2055, 'GLTRX202612', 'GL_Normal', 'GJ', 'Accrued bonus 2026', '20261231', 2026, 'Z-US$', 2, 0, 'sa')
GO
INSERT INTO GL10001 (JRNENTRY, SQNCLINE, ACTINDX, DEBITAMT, CRDTAMNT, DSCRIPTN, ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM) VALUES
(2053, 16384, 16, 2600, 0, 'Salaries admin', 0, '', '', ''),
(2053, 32768, 17, 2200, 0, 'Salaries sales', 0, '', '', ''),
(2053, 49152, 18, 1000, 0, 'Office rent', 0, '', '', ''),
(2053, 65536, 1, 0, 5800, 'Payroll and rent', 0, '', '', ''),
(2054, 16384, 21, 1200, 0, '', 0, '', '', ''),
(2054, 32768, 5, 0, 1200, '', 0, '', '', ''),
(2055, 16384, 17, 1500, 0, '', 0, '', '', ''),
(2055, 32768, 7, 0, 1500, '', 0, '', '', '')
GO
-- Receivables: customers, salespeople, territories
INSERT INTO RM00101 (CUSTNMBR, CUSTNAME, CUSTCLAS, CNTCPRSN, ADDRESS1, CITY, STATE, ZIP, COUNTRY, PHONE1, PHONE2, PHONE3, FAX, SLPRSNID, SALSTERR, PYMTRMID, CURNCYID, CRLMTTYP, CRLMTAMT, FNCHPCNT, INACTIVE, HOLD, USERDEF1, USERDEF2, CREATDDT, NOTEINDX) VALUES
('AARONFIT0001', 'Aaron Fitz Electrical', 'USA-ILMO-T1', 'Rob Young', '100 North Wacker Drive', 'Chicago', 'IL', '60603-0776', 'USA', '31255501010000', '31255501020000', '', '31255501030000', 'GREG E.', 'TERRITORY 2', 'Net 30', 'Z-US$', 2, 25000, 150, 0, 0, 'Midwest', 'Greg Earl', '20230315', 0),
('ADAMPARK0001', 'Adam Park Resort', 'USA-TNTX-T3', 'Ellen Adams', 'Val Cerrado 244', 'Nashville', 'TN', '37209', 'USA', '61555501310000', '', '', '', 'PAUL W.', 'TERRITORY 4', 'Net 30', 'Z-US$', 1, 0, 150, 0, 0, 'South', 'Paul Wood', '20230412', 0),
('ASSOCIAT0001', 'Associated Insurance Co.', 'USA-ILMO-T1', 'Harry Brown', '1520 Lakeshore Drive', 'Springfield', 'IL', '62701', 'USA', '21755501450000', '21755501460000', '', '', 'GREG E.', 'TERRITORY 2', '2% 10/Net 30', 'Z-US$', 2, 10000, 0, 0, 0, 'Midwest', 'Greg Earl', '20240110', 0),
('BAKERSEM0001', 'Baker''s Emporium Inc.', 'USA-COUT-T1', 'Anne O''Neil', '42 Market Street', 'Denver', 'CO', '80202', 'USA', '30355501770000', '', '', '30355501780000', 'SANDRA M.', 'TERRITORY 1', 'Net 30', 'Z-US$', 2, 5000, 100, 0, 1, 'West', 'Sandra Moss', '20240601', 0),
('COMPUTER0001', 'Computer World', 'USA-COUT-T1', 'Jo Berry', '808 Pine Avenue', 'Boulder', 'CO', '80301', 'USA', '30355501990000', '', '', '', 'SANDRA M.', 'TERRITORY 1', 'Net 30', 'Z-US$', 0, 0, 0, 1, 0, 'West', 'Sandra Moss', '20220105', 0)
GO
INSERT INTO RM00103 (CUSTNMBR, CUSTBLNC, TTLSLYTD, TTLSLLYR, NUMOFINV, LASTPYDT, LPYMTAMT) VALUES
('AARONFIT0001', 2300, 16300, 8500, 3, '20261210', 2000),
('ADAMPARK0001', 8250, 7250, 5000, 2, '20260405', 4000),
('ASSOCIAT0001', 3000, 3600, 0, 1, '19000101', 0),
('BAKERSEM0001', 2150, 2150, 4400, 2, '20250910', 4400),
('COMPUTER0001', 0, 0, 0, 0, '19000101', 0)
GO
INSERT INTO RM00301 (SLPRSNID, SLPRSNFN, SPRSNSLN, SALSTERR) VALUES
('GREG E.', 'Greg', 'Earl', 'TERRITORY 2'),
('PAUL W.', 'Paul', 'Wood', 'TERRITORY 4'),
('SANDRA M.', 'Sandra', 'Moss', 'TERRITORY 1')
GO
INSERT INTO RM00303 (SALSTERR, SLTERDSC) VALUES
('TERRITORY 1', 'Mountain'),
('TERRITORY 2', 'Midwest'),
('TERRITORY 4', 'South')
GO
-- Receivables setup: aging by document date (AGEBY 1), four aging periods
INSERT INTO RM40101 (AGEBY, USRDFPR1, USRDRPR2, USRDRPR3, USRDRPR4) VALUES
(1, 'Region', 'Account Manager', 'Industry', 'Rating')
GO
INSERT INTO RM40201 (INDEX1, RMPERDSC, RMPEREND) VALUES
(1, 'Current', 30),
(2, '31 - 60 Days', 60),
(3, '61 - 90 Days', 90),
(4, '91 and Over', 999)
GO
-- Receivables documents: open (posted, CURTRXAM = amount still open), history (paid and removed), work (unposted)
INSERT INTO RM20101 (RMDTYPAL, DOCNUMBR, CUSTNMBR, DOCDATE, DUEDATE, GLPOSTDT, POSTDATE, BACHNUMB, TRXDSCRN, CURNCYID, ORTRXAMT, CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, DISAVAMT, WROFAMNT, SLPRSNID, SLSTERCD, CSPORNBR, VOIDSTTS, DINVPDOF) VALUES
(1, 'SLS10021', 'AARONFIT0001', '20251120', '20251220', '20251120', '20251120', 'SLS20251120', 'Lighting fixtures', 'Z-US$', 8500, 0, 8500, 0, 0, 0, 0, 0, 'GREG E.', 'TERRITORY 2', 'PO-0021', 0, '20260210'),
(1, 'SLS10025', 'ADAMPARK0001', '20251210', '20260109', '20251210', '20251210', 'SLS20251210', 'Resort maintenance', 'Z-US$', 5000, 1000, 5000, 0, 0, 0, 0, 0, 'PAUL W.', 'TERRITORY 4', 'PO-0025', 0, '19000101'),
(1, 'SLS10031', 'AARONFIT0001', '20260115', '20260214', '20260115', '20260115', 'SLS20260115', 'Switchgear order', 'Z-US$', 12000, 0, 12000, 0, 0, 0, 0, 0, 'GREG E.', 'TERRITORY 2', 'PO-0031', 0, '20260620'),
(9, 'PYMNT00001', 'AARONFIT0001', '20260210', '20260210', '20260210', '20260210', 'CASH20260210', 'Check 5512', 'Z-US$', 8500, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20260210'),
(1, 'SLS10035', 'ADAMPARK0001', '20260320', '20260419', '20260320', '20260320', 'SLS20260320', 'Annual service contract', 'Z-US$', 7250, 7250, 7250, 0, 0, 0, 0, 0, 'PAUL W.', 'TERRITORY 4', 'PO-0035', 0, '19000101'),
(9, 'PYMNT00002', 'ADAMPARK0001', '20260405', '20260405', '20260405', '20260405', 'CASH20260405', 'Wire transfer', 'Z-US$', 4000, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20260405'),
(9, 'PYMNT00005', 'AARONFIT0001', '20260620', '20260620', '20260620', '20260620', 'CASH20260620', 'Check 5619', 'Z-US$', 12000, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20260620'),
(1, 'SLS10040', 'ASSOCIAT0001', '20260918', '20261018', '20260918', '20260918', 'SLS20260918', 'Office lighting upgrade', 'Z-US$', 3600, 3600, 3600, 0, 0, 0, 0, 0, 'GREG E.', 'TERRITORY 2', 'PO-0040', 0, '19000101'),
(7, 'CRMEMO0001', 'ASSOCIAT0001', '20260925', '20260925', '20260925', '20260925', 'SLS20260925', 'Returned fixtures', 'Z-US$', 600, 600, 0, 0, 0, 0, 0, 0, '', '', '', 0, '19000101'),
(1, 'SLS10042', 'BAKERSEM0001', '20261102', '20261202', '20261102', '20261102', 'SLS20261102', 'Shop lighting', 'Z-US$', 2150, 2150, 2150, 0, 0, 0, 0, 0, 'SANDRA M.', 'TERRITORY 1', 'PO-0042', 0, '19000101'),
(1, 'SLS10045', 'AARONFIT0001', '20261201', '20261231', '20261201', '20261201', 'SLS20261201', 'Maintenance visit', 'Z-US$', 4300, 2300, 4300, 0, 0, 0, 0, 0, 'GREG E.', 'TERRITORY 2', 'PO-0045', 0, '19000101'),
(9, 'PYMNT00006', 'AARONFIT0001', '20261210', '20261210', '20261210', '20261210', 'CASH20261210', 'Check 5701', 'Z-US$', 2000, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20261210')
GO
INSERT INTO RM30101 (RMDTYPAL, DOCNUMBR, CUSTNMBR, DOCDATE, DUEDATE, GLPOSTDT, POSTDATE, BACHNUMB, TRXDSCRN, CURNCYID, ORTRXAMT, CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, DISAVAMT, WROFAMNT, SLPRSNID, SLSTERCD, CSPORNBR, VOIDSTTS, DINVPDOF) VALUES
(1, 'SLS10012', 'BAKERSEM0001', '20250814', '20250913', '20250814', '20250814', 'SLS20250814', 'Display shelving', 'Z-US$', 4400, 0, 4400, 0, 0, 0, 0, 0, 'SANDRA M.', 'TERRITORY 1', 'PO-0012', 0, '20250910'),
(9, 'PYMNT00099', 'BAKERSEM0001', '20250910', '20250910', '20250910', '20250910', 'CASH20250910', 'Check 1187', 'Z-US$', 4400, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20250910')
GO
INSERT INTO RM10301 (RMDTYPAL, DOCNUMBR, CUSTNMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, DOCDESCR, CURNCYID, DOCAMNT, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SALSTERR, CSTPONBR) VALUES
(1, 'SLS10050', 'ASSOCIAT0001', '20261212', '20270111', '20261212', 'SLS20261212', 'Emergency lighting', 'Z-US$', 1980, 1980, 0, 0, 0, 'GREG E.', 'TERRITORY 2', '')
GO
-- Receivables applications (payments and credits applied to documents, DATE1 = apply date)
INSERT INTO RM20201 (CUSTNMBR, APTODCTY, APTODCNM, APTODCDT, APFRDCTY, APFRDCNM, APFRDCDT, APPTOAMT, DISTKNAM, WROFAMNT, DATE1, GLPOSTDT, POSTED) VALUES
('AARONFIT0001', 1, 'SLS10021', '20251120', 9, 'PYMNT00001', '20260210', 8500, 0, 0, '20260210', '20260210', 1),
('ADAMPARK0001', 1, 'SLS10025', '20251210', 9, 'PYMNT00002', '20260405', 4000, 0, 0, '20260405', '20260405', 1),
('AARONFIT0001', 1, 'SLS10031', '20260115', 9, 'PYMNT00005', '20260620', 12000, 0, 0, '20260620', '20260620', 1),
('AARONFIT0001', 1, 'SLS10045', '20261201', 9, 'PYMNT00006', '20261210', 2000, 0, 0, '20261210', '20261210', 1)
GO
INSERT INTO RM30201 (CUSTNMBR, APTODCTY, APTODCNM, APTODCDT, APFRDCTY, APFRDCNM, APFRDCDT, APPTOAMT, DISTKNAM, WROFAMNT, DATE1, GLPOSTDT, POSTED) VALUES
('BAKERSEM0001', 1, 'SLS10012', '20250814', 9, 'PYMNT00099', '20250910', 4400, 0, 0, '20250910', '20250910', 1)
GO
-- Payables: vendors
INSERT INTO PM00200 (VENDORID, VENDNAME, VNDCHKNM, VNDCLSID, VNDCNTCT, ADDRESS1, CITY, STATE, ZIPCODE, COUNTRY, PHNUMBR1, PHNUMBR2, FAXNUMBR, VENDSTTS, HOLD, PYMTRMID, CURNCYID, TEN99TYPE, USERDEF1, USERDEF2, CREATDDT) VALUES
('ADVANCED0001', 'Advanced Office Systems', 'Advanced Office Systems', 'USA-US-M', 'Sue Weber', '2500 Tech Park', 'Columbus', 'OH', '43215', 'USA', '61455501120000', '', '61455501130000', 1, 0, 'Net 30', 'Z-US$', 1, 'Dana Lee', 'Midwest', '20220301'),
('METROUTL0001', 'Metro Utilities', 'Metro Utilities Corp.', 'USA-US-U', 'Billing Office', '100 Power Road', 'Chicago', 'IL', '60601', 'USA', '31255509000000', '', '', 1, 0, 'Net 15', 'Z-US$', 1, 'Dana Lee', 'Midwest', '20220301'),
('PRIMEOFF0001', 'Prime Office Supply', 'Prime Office Supply', 'USA-US-M', 'Karl Kimmel', '77 Commerce Blvd', 'St. Louis', 'MO', '63101', 'USA', '31455504400000', '', '', 1, 0, 'Net 30', 'Z-US$', 4, 'Dana Lee', 'Midwest', '20230120'),
('SHORTTER0001', 'Short Term Staffing', 'Short Term Staffing LLC', 'USA-US-S', 'Mia Park', '9 River Street', 'Peoria', 'IL', '61602', 'USA', '30955507700000', '', '', 3, 1, 'Net 30', 'Z-US$', 4, '', 'Midwest', '20251001')
GO
INSERT INTO PM00201 (VENDORID, CURRBLNC, AMBLDLIF, AMTPDLIF, LSTPURDT, LSTPYDT) VALUES
('ADVANCED0001', 5000, 8200, 3000, '20260810', '20260125'),
('METROUTL0001', 920, 1350, 430, '20261130', '20260715'),
('PRIMEOFF0001', 0, 3500, 3500, '20260120', '20260215'),
('SHORTTER0001', 1250, 1250, 0, '20261015', '19000101')
GO
-- Payables setup: aging by document date (AGEBY 1), four aging periods
INSERT INTO PM40100 (AGEBY, USRDFPR1, USRDRPR2) VALUES
(1, 'Purchasing Contact', 'Region')
GO
INSERT INTO PM40101 (INDEX1, DSCRIPTN, ENDGPDYS) VALUES
(1, 'Current', 30),
(2, '31 - 60 Days', 60),
(3, '61 - 90 Days', 90),
(4, '91 and Over', 999)
GO
-- Payables documents: open (posted), history (paid and removed), work (unposted)
INSERT INTO PM20000 (VCHRNMBR, VENDORID, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID, DOCAMNT, CURTRXAM, DISCAMNT, DISTKNAM, WROFAMNT, VOIDED) VALUES
('00000000000000031', 'ADVANCED0001', 1, 'INV-8812', '20251205', '20260104', '19000101', '20251205', 'PMTRX20251205', 'Inventory restock', 'Z-US$', 5000, 2000, 0, 0, 0, 0),
('00000000000000035', 'PRIMEOFF0001', 1, 'INV-P1001', '20260120', '20260219', '19000101', '20260120', 'PMTRX20260120', 'Office supplies Q1', 'Z-US$', 2400, 0, 0, 0, 0, 0),
('00000000000000036', 'ADVANCED0001', 6, 'CHK-2001', '20260125', '20260125', '19000101', '20260125', 'PMCHK20260125', 'Check payment', 'Z-US$', 3000, 0, 0, 0, 0, 0),
('00000000000000037', 'PRIMEOFF0001', 6, 'CHK-2002', '20260215', '20260215', '19000101', '20260215', 'PMCHK20260215', 'Check payment', 'Z-US$', 2400, 0, 0, 0, 0, 0),
('00000000000000041', 'METROUTL0001', 1, 'UT-2026-06', '20260630', '20260715', '19000101', '20260630', 'PMTRX20260630', 'Electricity June', 'Z-US$', 430, 0, 0, 0, 0, 0),
('00000000000000042', 'METROUTL0001', 6, 'CHK-2010', '20260715', '20260715', '19000101', '20260715', 'PMCHK20260715', 'Check payment', 'Z-US$', 430, 0, 0, 0, 0, 0),
('00000000000000045', 'ADVANCED0001', 1, 'INV-9104', '20260810', '20260909', '20260820', '20260810', 'PMTRX20260810', 'Inventory restock', 'Z-US$', 3200, 3200, 64, 0, 0, 0),
('00000000000000046', 'ADVANCED0001', 5, 'CR-77', '20260820', '20260820', '19000101', '20260820', 'PMTRX20260820', 'Damaged goods credit', 'Z-US$', 200, 200, 0, 0, 0, 0),
('00000000000000051', 'METROUTL0001', 1, 'UT-2026-10', '20261031', '20261115', '19000101', '20261031', 'PMTRX20261031', 'Electricity October', 'Z-US$', 450, 450, 0, 0, 0, 0),
('00000000000000052', 'METROUTL0001', 1, 'UT-2026-11', '20261130', '20261215', '19000101', '20261130', 'PMTRX20261130', 'Electricity November', 'Z-US$', 470, 470, 0, 0, 0, 0),
('00000000000000053', 'SHORTTER0001', 1, 'STS-311', '20261015', '20261114', '19000101', '20261015', 'PMTRX20261015', 'Temporary staff October', 'Z-US$', 1250, 1250, 0, 0, 0, 0)
GO
INSERT INTO PM30200 (VCHRNMBR, VENDORID, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID, DOCAMNT, CURTRXAM, DISCAMNT, DISTKNAM, WROFAMNT, VOIDED) VALUES
('00000000000000012', 'PRIMEOFF0001', 1, 'INV-P0950', '20250610', '20250710', '19000101', '20250610', 'PMTRX20250610', 'Printer paper and toner', 'Z-US$', 1100, 0, 0, 0, 0, 0),
('00000000000000013', 'PRIMEOFF0001', 6, 'CHK-1042', '20250701', '20250701', '19000101', '20250701', 'PMCHK20250701', 'Check payment', 'Z-US$', 1100, 0, 0, 0, 0, 0)
GO
INSERT INTO PM10000 (VCHRNMBR, VENDORID, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID, DOCAMNT, PRCHAMNT, DISCAMNT) VALUES
('00000000000000055', 'METROUTL0001', 1, 'UT-2026-12', '20261212', '20261227', '19000101', '20261212', 'PMTRX20261212', 'Electricity December', 'Z-US$', 480, 480, 0)
GO
-- Payables applications (payments and credits applied to vouchers, DATE1 = apply date)
INSERT INTO PM10200 (VENDORID, APTVCHNM, APTODCTY, APTODCNM, APTODCDT, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, APPLDAMT, DISTKNAM, WROFAMNT, DATE1, GLPOSTDT, POSTED) VALUES
('ADVANCED0001', '00000000000000031', 1, 'INV-8812', '20251205', '00000000000000036', 6, 'CHK-2001', '20260125', 3000, 0, 0, '20260125', '20260125', 1),
('PRIMEOFF0001', '00000000000000035', 1, 'INV-P1001', '20260120', '00000000000000037', 6, 'CHK-2002', '20260215', 2400, 0, 0, '20260215', '20260215', 1),
('METROUTL0001', '00000000000000041', 1, 'UT-2026-06', '20260630', '00000000000000042', 6, 'CHK-2010', '20260715', 430, 0, 0, '20260715', '20260715', 1)
GO
INSERT INTO PM30300 (VENDORID, APTVCHNM, APTODCTY, APTODCNM, APTODCDT, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, APPLDAMT, DISTKNAM, WROFAMNT, DATE1, GLPOSTDT, POSTED) VALUES
('PRIMEOFF0001', '00000000000000012', 1, 'INV-P0950', '20250610', '00000000000000013', 6, 'CHK-1042', '20250701', 1100, 0, 0, '20250701', '20250701', 1)
GO
-- Extender: fields, one list of values, one form with its list entry (list id = 'F' + form id + '1', as the program parses it)
INSERT INTO EXT20010 (Field_ID, FIELDNAM, FIELDTYPE, Extender_List_ID, DECPLCUR, String_Mask, Hide_Field) VALUES
(1, 'Contact Email', 2, 0, 0, '', 0),
(2, 'Contract Start', 3, 0, 0, '', 0),
(3, 'Annual Value', 4, 0, 3, '', 0),
(4, 'Support Level', 6, 1, 0, '', 0),
(5, 'Auto Renew', 7, 0, 0, '', 0),
(6, 'Seats', 10, 0, 1, '', 0),
(7, 'Internal Note', 2, 0, 0, '', 1)
GO
INSERT INTO EXT20021 (Extender_List_ID, Extender_List_Item_ID, STRNG132) VALUES
(1, 1, 'Basic'),
(1, 2, 'Standard'),
(1, 3, 'Premium')
GO
INSERT INTO EXT20200 (Extender_Form_ID, Extender_Form_Name, Use_Secondary_Key, Extender_Form_ID_Prompt, Extender_Second_Prompt, Extender_Description_Pro, Extender_Field_IDs_1, Extender_Field_IDs_2, Extender_Field_IDs_3, Extender_Field_IDs_4, Extender_Field_IDs_5, Extender_Field_IDs_6, Extender_Field_IDs_7, Extender_Field_IDs_8, Extender_Field_IDs_9, Extender_Field_IDs_10, Extender_Field_IDs_11, Extender_Field_IDs_12, Extender_Field_IDs_13, Extender_Field_IDs_14, Extender_Field_IDs_15, Extender_Field_IDs_2_1, Extender_Field_IDs_2_2, Extender_Field_IDs_2_3, Extender_Field_IDs_2_4, Extender_Field_IDs_2_5, Extender_Field_IDs_2_6, Extender_Field_IDs_2_7, Extender_Field_IDs_2_8, Extender_Field_IDs_2_9, Extender_Field_IDs_2_10, Extender_Field_IDs_2_11, Extender_Field_IDs_2_12, Extender_Field_IDs_2_13, Extender_Field_IDs_2_14, Extender_Field_IDs_2_15, Detail_Field_IDs_1, Detail_Field_IDs_2, Detail_Field_IDs_3, Detail_Field_IDs_4, Detail_Field_IDs_5, Detail_Field_IDs_2_1, Detail_Field_IDs_2_2, Detail_Field_IDs_2_3, Detail_Field_IDs_2_4, Detail_Field_IDs_2_5) VALUES
('CONTRACTS', 'Service Contracts', 0, 'Contract ID', '', 'Description', 1, 2, 3, 4, 5, 6, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0)
GO
INSERT INTO EXT20210 (Extender_Form_ID, Extender_SmartList_Name, Extender_SmartList_Num, Series_Number, PRODID, LNITMSEQ) VALUES
('FCONTRACTS1', 'Service Contracts', 1, 2, 3107, 1)
GO
INSERT INTO EXT01200 (Extender_Record_ID, Extender_Form_ID, UD_Form_Field_ID, UD_Form_Field_ID_2, UD_Form_Field_Desc) VALUES
(1, 'CONTRACTS', 'CT-0001', '', 'Aaron Fitz annual support'),
(2, 'CONTRACTS', 'CT-0002', '', 'Adam Park resort maintenance'),
(3, 'CONTRACTS', 'CT-0003', '', 'Associated Insurance helpdesk')
GO
INSERT INTO EXT01201 (Extender_Record_ID, Field_ID, STRGA255) VALUES
(1, 1, 'rob.young@example.com'),
(2, 1, 'ellen.adams@example.com'),
(3, 1, 'harry.brown@example.com'),
(1, 7, 'Renewal under review')
GO
INSERT INTO EXT01202 (Extender_Record_ID, Field_ID, DATE1) VALUES
(1, 2, '20260101'),
(2, 2, '20260401'),
(3, 2, '20261001')
GO
INSERT INTO EXT01203 (Extender_Record_ID, Field_ID, TOTAL) VALUES
(1, 3, 12000),
(2, 3, 7250),
(3, 3, 3600),
(1, 4, 3),
(2, 4, 2),
(3, 4, 1),
(1, 5, 1),
(2, 5, 0),
(3, 5, 1),
(1, 6, 25),
(2, 6, 120),
(3, 6, 8)
GO
