-- 03_company_three.sql
-- Sample data for the stand-in of the accounting system's databases: company database THREE (Contoso Ltd.).
-- Dates lie in and around fiscal year 2026; every journal balances (debits = credits).
CREATE DATABASE THREE
GO
USE THREE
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
(2, '1200', 'Receivables'),
(2, '1300', 'Inventory'),
(2, '1500', 'Equipment'),
(2, '2100', 'Payables'),
(2, '2700', 'Loans'),
(2, '3000', 'Common Stock'),
(2, '3100', 'Retained Earnings'),
(2, '4100', 'Product Sales'),
(2, '4200', 'Service Sales'),
(2, '5100', 'Cost of Sales'),
(2, '6100', 'Salaries'),
(2, '6200', 'Rent'),
(2, '6300', 'Utilities'),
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
(7, 'Long-Term Debt'),
(8, 'Common Stock'),
(9, 'Retained Earnings'),
(10, 'Sales'),
(12, 'Cost of Goods Sold'),
(13, 'Salaries Expense'),
(14, 'Rent Expense'),
(15, 'Utilities Expense')
GO
INSERT INTO GL00100 (ACTINDX, ACTNUMBR_1, ACTNUMBR_2, ACTNUMBR_3, ACTALIAS, MNACSGMT, ACCTTYPE, ACTDESCR, PSTNGTYP, ACCATNUM, ACTIVE, TPCLBLNC, DECPLACS, USERDEF1, CREATDDT, MODIFDT, NOTEINDX) VALUES
(1, '000', '1100', '00', 'CASH', '1100', 1, 'Cash - Operating Account', 0, 1, 1, 0, 3, 'Audit', '20240101', '20251231', 0),
(3, '000', '1200', '00', 'AR', '1200', 1, 'Accounts Receivable', 0, 2, 1, 0, 3, 'Audit', '20240101', '20251231', 0),
(4, '000', '1300', '00', '', '1300', 1, 'Inventory', 0, 3, 1, 0, 3, '', '20240101', '20251231', 0),
(5, '000', '1500', '00', '', '1500', 1, 'Office Equipment', 0, 4, 1, 0, 3, '', '20240101', '20251231', 0),
(6, '000', '2100', '00', 'AP', '2100', 1, 'Accounts Payable', 0, 5, 1, 1, 3, 'Audit', '20240101', '20251231', 0),
(9, '000', '2700', '00', '', '2700', 1, 'Bank Loan', 0, 7, 1, 1, 3, '', '20240101', '20251231', 0),
(10, '000', '3000', '00', '', '3000', 1, 'Common Stock', 0, 8, 1, 1, 3, '', '20240101', '20251231', 0),
(11, '000', '3100', '00', '', '3100', 1, 'Retained Earnings', 0, 9, 1, 1, 3, '', '20240101', '20251231', 0),
(12, '100', '4100', '01', 'SALES', '4100', 1, 'Sales - Products', 1, 10, 1, 1, 3, '', '20240101', '20251231', 0),
(13, '100', '4200', '02', '', '4200', 1, 'Sales - Service', 1, 10, 1, 1, 3, '', '20240101', '20251231', 0),
(15, '100', '5100', '01', '', '5100', 1, 'Cost of Goods Sold', 1, 12, 1, 0, 3, '', '20240101', '20251231', 0),
(16, '000', '6100', '00', '', '6100', 1, 'Salaries - Administration', 1, 13, 1, 0, 3, '', '20240101', '20251231', 0),
(18, '000', '6200', '00', 'RENT', '6200', 1, 'Rent Expense', 1, 14, 1, 0, 3, '', '20240101', '20251231', 0),
(19, '000', '6300', '00', '', '6300', 1, 'Utilities Expense', 1, 15, 1, 0, 3, '', '20240101', '20251231', 0)
GO
INSERT INTO GL00105 (ACTINDX, ACTNUMBR_1, ACTNUMBR_2, ACTNUMBR_3, ACTNUMST) VALUES
(1, '000', '1100', '00', '000-1100-00'),
(3, '000', '1200', '00', '000-1200-00'),
(4, '000', '1300', '00', '000-1300-00'),
(5, '000', '1500', '00', '000-1500-00'),
(6, '000', '2100', '00', '000-2100-00'),
(9, '000', '2700', '00', '000-2700-00'),
(10, '000', '3000', '00', '000-3000-00'),
(11, '000', '3100', '00', '000-3100-00'),
(12, '100', '4100', '01', '100-4100-01'),
(13, '100', '4200', '02', '100-4200-02'),
(15, '100', '5100', '01', '100-5100-01'),
(16, '000', '6100', '00', '000-6100-00'),
(18, '000', '6200', '00', '000-6200-00'),
(19, '000', '6300', '00', '000-6300-00')
GO
-- Functional currency
INSERT INTO MC40000 (FUNLCURR, FUNCRIDX, RPTGCURR) VALUES
('Z-US$', 1007, '')
GO
-- General ledger history (closed year 2025)
INSERT INTO GL30000 (HSTYEAR, JRNENTRY, SEQNUMBR, ACTINDX, TRXDATE, SOURCDOC, REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC, ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM, USWHPSTD, POSTEDDT) VALUES
(2025, 501, 16384, 1, '20250105', 'GJ', 'Initial capital', '', 40000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250105'),
(2025, 501, 32768, 10, '20250105', 'GJ', 'Initial capital', '', 0, 40000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250105'),
(2025, 502, 16384, 5, '20250301', 'GJ', 'Equipment purchase', '', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250301'),
(2025, 502, 32768, 1, '20250301', 'GJ', 'Equipment purchase', '', 0, 9000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20250301'),
(2025, 503, 16384, 4, '20250331', 'PMTRX', 'Inventory purchases 2025', '', 18000, 0, 'Z-US$', 4, 'PM_Trxent', 0, '', '', '', 'sa', '20250331'),
(2025, 503, 32768, 6, '20250331', 'PMTRX', 'Inventory purchases 2025', '', 0, 18000, 'Z-US$', 4, 'PM_Trxent', 0, '', '', '', 'sa', '20250331'),
(2025, 504, 16384, 3, '20250630', 'SJ', 'Sales 2025', '', 42000, 0, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 504, 32768, 12, '20250630', 'SJ', 'Sales 2025', '', 0, 36000, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 504, 49152, 13, '20250630', 'SJ', 'Sales 2025', '', 0, 6000, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 505, 16384, 15, '20250630', 'SJ', 'Cost of sales 2025', '', 14400, 0, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 505, 32768, 4, '20250630', 'SJ', 'Cost of sales 2025', '', 0, 14400, 'Z-US$', 3, 'RM_Sales', 0, '', '', '', 'sa', '20250630'),
(2025, 506, 16384, 1, '20250930', 'CRJ', 'Cash receipts 2025', '', 38000, 0, 'Z-US$', 3, 'RM_Cash', 0, '', '', '', 'sa', '20250930'),
(2025, 506, 32768, 3, '20250930', 'CRJ', 'Cash receipts 2025', '', 0, 38000, 'Z-US$', 3, 'RM_Cash', 0, '', '', '', 'sa', '20250930'),
(2025, 507, 16384, 6, '20251031', 'PMCHK', 'Vendor payments 2025', '', 16500, 0, 'Z-US$', 4, 'PM_Payment', 0, '', '', '', 'sa', '20251031'),
(2025, 507, 32768, 1, '20251031', 'PMCHK', 'Vendor payments 2025', '', 0, 16500, 'Z-US$', 4, 'PM_Payment', 0, '', '', '', 'sa', '20251031'),
(2025, 508, 16384, 16, '20251231', 'GJ', 'Salaries and rent 2025', '', 12000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 508, 32768, 18, '20251231', 'GJ', 'Salaries and rent 2025', '', 6000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 508, 49152, 19, '20251231', 'GJ', 'Salaries and rent 2025', '', 1400, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231'),
(2025, 508, 65536, 1, '20251231', 'GJ', 'Salaries and rent 2025', '', 0, 19400, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20251231')
GO
-- General ledger open year 2026 (posted), starting with the balance brought forward
INSERT INTO GL20000 (OPENYEAR, JRNENTRY, SEQNUMBR, ACTINDX, TRXDATE, SOURCDOC, REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC, ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM, USWHPSTD, POSTEDDT) VALUES
(2026, 3001, 16384, 1, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 33100, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3001, 32768, 3, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 4000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3001, 49152, 4, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 3600, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3001, 65536, 5, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 9000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3001, 81920, 6, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 0, 1500, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3001, 98304, 10, '20260101', 'BBF', 'Balance Brought Forward', 'Balance brought forward', 0, 40000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3001, 114688, 11, '20260101', 'BBF', 'Balance Brought Forward', 'Net income 2025', 0, 8200, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260101'),
(2026, 3002, 16384, 16, '20260331', 'GJ', 'Salaries and rent Q1 2026', '', 3000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260331'),
(2026, 3002, 32768, 18, '20260331', 'GJ', 'Salaries and rent Q1 2026', '', 1500, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260331'),
(2026, 3002, 49152, 1, '20260331', 'GJ', 'Salaries and rent Q1 2026', '', 0, 4500, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260331'),
(2026, 3003, 16384, 16, '20260630', 'GJ', 'Salaries and rent Q2 2026', '', 3000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 3003, 32768, 18, '20260630', 'GJ', 'Salaries and rent Q2 2026', '', 1500, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 3003, 49152, 1, '20260630', 'GJ', 'Salaries and rent Q2 2026', '', 0, 4500, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260630'),
(2026, 3004, 16384, 16, '20260930', 'GJ', 'Salaries and rent Q3 2026', '', 3000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260930'),
(2026, 3004, 32768, 18, '20260930', 'GJ', 'Salaries and rent Q3 2026', '', 1500, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260930'),
(2026, 3004, 49152, 1, '20260930', 'GJ', 'Salaries and rent Q3 2026', '', 0, 4500, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260930'),
(2026, 3005, 16384, 16, '20261231', 'GJ', 'Salaries and rent Q4 2026', '', 3000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261231'),
(2026, 3005, 32768, 18, '20261231', 'GJ', 'Salaries and rent Q4 2026', '', 1500, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261231'),
(2026, 3005, 49152, 1, '20261231', 'GJ', 'Salaries and rent Q4 2026', '', 0, 4500, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261231'),
(2026, 3006, 16384, 1, '20260320', 'GJ', 'Cash sales Q1 2026', '', 6000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260320'),
(2026, 3006, 32768, 12, '20260320', 'GJ', 'Cash sales Q1 2026', '', 0, 6000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260320'),
(2026, 3006, 49152, 15, '20260320', 'GJ', 'Cash sales Q1 2026', '', 2400, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260320'),
(2026, 3006, 65536, 4, '20260320', 'GJ', 'Cash sales Q1 2026', '', 0, 2400, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260320'),
(2026, 3007, 16384, 1, '20260620', 'GJ', 'Cash sales Q2 2026', '', 6000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260620'),
(2026, 3007, 32768, 12, '20260620', 'GJ', 'Cash sales Q2 2026', '', 0, 6000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260620'),
(2026, 3007, 49152, 15, '20260620', 'GJ', 'Cash sales Q2 2026', '', 2400, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260620'),
(2026, 3007, 65536, 4, '20260620', 'GJ', 'Cash sales Q2 2026', '', 0, 2400, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260620'),
(2026, 3008, 16384, 1, '20260920', 'GJ', 'Cash sales Q3 2026', '', 6000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260920'),
(2026, 3008, 32768, 12, '20260920', 'GJ', 'Cash sales Q3 2026', '', 0, 6000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260920'),
(2026, 3008, 49152, 15, '20260920', 'GJ', 'Cash sales Q3 2026', '', 2400, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260920'),
(2026, 3008, 65536, 4, '20260920', 'GJ', 'Cash sales Q3 2026', '', 0, 2400, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260920'),
(2026, 3009, 16384, 1, '20261220', 'GJ', 'Cash sales Q4 2026', '', 6000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261220'),
(2026, 3009, 32768, 12, '20261220', 'GJ', 'Cash sales Q4 2026', '', 0, 6000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261220'),
(2026, 3009, 49152, 15, '20261220', 'GJ', 'Cash sales Q4 2026', '', 2400, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261220'),
(2026, 3009, 65536, 4, '20261220', 'GJ', 'Cash sales Q4 2026', '', 0, 2400, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261220'),
(2026, 3010, 16384, 4, '20260203', 'GJ', 'Inventory purchase Feb 2026', '', 5000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260203'),
(2026, 3010, 32768, 1, '20260203', 'GJ', 'Inventory purchase Feb 2026', '', 0, 5000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260203'),
(2026, 3011, 16384, 4, '20260603', 'GJ', 'Inventory purchase Jun 2026', '', 5000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260603'),
(2026, 3011, 32768, 1, '20260603', 'GJ', 'Inventory purchase Jun 2026', '', 0, 5000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20260603'),
(2026, 3012, 16384, 4, '20261003', 'GJ', 'Inventory purchase Oct 2026', '', 5000, 0, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261003'),
(2026, 3012, 32768, 1, '20261003', 'GJ', 'Inventory purchase Oct 2026', '', 0, 5000, 'Z-US$', 2, 'GL_Normal', 0, '', '', '', 'sa', '20261003'),
(2026, 3013, 16384, 1, '20260120', 'CRJ', 'Cash receipt RCPT0101', 'Check 2231', 4000, 0, 'Z-US$', 3, 'RM_Cash', 9, 'RCPT0101', 'NORTHWIN0001', 'Northwind Traders', 'sa', '20260120'),
(2026, 3013, 32768, 3, '20260120', 'CRJ', 'Cash receipt RCPT0101', 'Check 2231', 0, 4000, 'Z-US$', 3, 'RM_Cash', 9, 'RCPT0101', 'NORTHWIN0001', 'Northwind Traders', 'sa', '20260120'),
(2026, 3014, 16384, 3, '20260515', 'SJ', 'Sales INV0433', 'Toy components', 5600, 0, 'Z-US$', 3, 'RM_Sales', 1, 'INV0433', 'LITWAREI0001', 'Litware, Inc.', 'sa', '20260515'),
(2026, 3014, 32768, 12, '20260515', 'SJ', 'Sales INV0433', 'Toy components', 0, 5600, 'Z-US$', 3, 'RM_Sales', 1, 'INV0433', 'LITWAREI0001', 'Litware, Inc.', 'sa', '20260515'),
(2026, 3014, 49152, 15, '20260515', 'SJ', 'Sales INV0433', 'Cost of sales', 2240, 0, 'Z-US$', 3, 'RM_Sales', 1, 'INV0433', 'LITWAREI0001', 'Litware, Inc.', 'sa', '20260515'),
(2026, 3014, 65536, 4, '20260515', 'SJ', 'Sales INV0433', 'Cost of sales', 0, 2240, 'Z-US$', 3, 'RM_Sales', 1, 'INV0433', 'LITWAREI0001', 'Litware, Inc.', 'sa', '20260515'),
(2026, 3015, 16384, 1, '20260710', 'CRJ', 'Cash receipt RCPT0107', 'Wire transfer', 3000, 0, 'Z-US$', 3, 'RM_Cash', 9, 'RCPT0107', 'LITWAREI0001', 'Litware, Inc.', 'sa', '20260710'),
(2026, 3015, 32768, 3, '20260710', 'CRJ', 'Cash receipt RCPT0107', 'Wire transfer', 0, 3000, 'Z-US$', 3, 'RM_Cash', 9, 'RCPT0107', 'LITWAREI0001', 'Litware, Inc.', 'sa', '20260710'),
(2026, 3016, 16384, 3, '20261020', 'SJ', 'Sales INV0440', 'Installation service', 2750, 0, 'Z-US$', 3, 'RM_Sales', 1, 'INV0440', 'TAILSPIN0001', 'Tailspin Toys', 'sa', '20261020'),
(2026, 3016, 32768, 13, '20261020', 'SJ', 'Sales INV0440', 'Installation service', 0, 2750, 'Z-US$', 3, 'RM_Sales', 1, 'INV0440', 'TAILSPIN0001', 'Tailspin Toys', 'sa', '20261020'),
(2026, 3017, 16384, 3, '20261128', 'SJ', 'Sales INV0447', 'Import goods', 3900, 0, 'Z-US$', 3, 'RM_Sales', 1, 'INV0447', 'NORTHWIN0001', 'Northwind Traders', 'sa', '20261128'),
(2026, 3017, 32768, 12, '20261128', 'SJ', 'Sales INV0447', 'Import goods', 0, 3900, 'Z-US$', 3, 'RM_Sales', 1, 'INV0447', 'NORTHWIN0001', 'Northwind Traders', 'sa', '20261128'),
(2026, 3017, 49152, 15, '20261128', 'SJ', 'Sales INV0447', 'Cost of sales', 1560, 0, 'Z-US$', 3, 'RM_Sales', 1, 'INV0447', 'NORTHWIN0001', 'Northwind Traders', 'sa', '20261128'),
(2026, 3017, 65536, 4, '20261128', 'SJ', 'Sales INV0447', 'Cost of sales', 0, 1560, 'Z-US$', 3, 'RM_Sales', 1, 'INV0447', 'NORTHWIN0001', 'Northwind Traders', 'sa', '20261128'),
(2026, 3018, 16384, 6, '20260112', 'PMCHK', 'Payment CHK-0310', 'Check payment', 1500, 0, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000805', 'WIDEWORL0001', 'Wide World Importers', 'sa', '20260112'),
(2026, 3018, 32768, 1, '20260112', 'PMCHK', 'Payment CHK-0310', 'Check payment', 0, 1500, 'Z-US$', 4, 'PM_Payment', 6, '00000000000000805', 'WIDEWORL0001', 'Wide World Importers', 'sa', '20260112'),
(2026, 3019, 16384, 4, '20260905', 'PMTRX', 'Invoice WWI-3390', 'Imported goods', 2600, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000811', 'WIDEWORL0001', 'Wide World Importers', 'sa', '20260905'),
(2026, 3019, 32768, 6, '20260905', 'PMTRX', 'Invoice WWI-3390', 'Imported goods', 0, 2600, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000811', 'WIDEWORL0001', 'Wide World Importers', 'sa', '20260905'),
(2026, 3020, 16384, 19, '20261126', 'PMTRX', 'Invoice CPL-1126', 'Electricity November', 310, 0, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000812', 'CITYPOWE0001', 'City Power & Light', 'sa', '20261126'),
(2026, 3020, 32768, 6, '20261126', 'PMTRX', 'Invoice CPL-1126', 'Electricity November', 0, 310, 'Z-US$', 4, 'PM_Trxent', 1, '00000000000000812', 'CITYPOWE0001', 'City Power & Light', 'sa', '20261126')
GO
-- General ledger work (unposted) journals
INSERT INTO GL10000 (JRNENTRY, BACHNUMB, BCHSOURC, SOURCDOC, REFRENCE, TRXDATE, OPENYEAR, CURNCYID, SERIES, TRXTYPE, LASTUSER) VALUES
(3021, 'GLTRX202612', 'GL_Normal', 'GJ', 'Year-end stock count adjustment', '20261231', 2026, 'Z-US$', 2, 0, 'sa')
GO
INSERT INTO GL10001 (JRNENTRY, SQNCLINE, ACTINDX, DEBITAMT, CRDTAMNT, DSCRIPTN, ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM) VALUES
(3021, 16384, 15, 350, 0, '', 0, '', '', ''),
(3021, 32768, 4, 0, 350, '', 0, '', '', '')
GO
-- Receivables: customers, salespeople, territories
INSERT INTO RM00101 (CUSTNMBR, CUSTNAME, CUSTCLAS, CNTCPRSN, ADDRESS1, CITY, STATE, ZIP, COUNTRY, PHONE1, PHONE2, PHONE3, FAX, SLPRSNID, SALSTERR, PYMTRMID, CURNCYID, CRLMTTYP, CRLMTAMT, FNCHPCNT, INACTIVE, HOLD, USERDEF1, USERDEF2, CREATDDT, NOTEINDX) VALUES
('NORTHWIN0001', 'Northwind Traders', 'USA-WA-T1', 'Nancy Davolio', '507 20th Ave. E.', 'Seattle', 'WA', '98122', 'USA', '20655501890000', '', '', '', 'ANDREW F.', 'NORTHWEST', 'Net 30', 'Z-US$', 2, 15000, 150, 0, 0, 'Northwest', 'Andrew Fuller', '20240201', 0),
('LITWAREI0001', 'Litware, Inc.', 'USA-OR-T1', 'Janet Leverling', '722 Moss Bay Blvd.', 'Portland', 'OR', '97201', 'USA', '50355503320000', '', '', '', 'ANDREW F.', 'NORTHWEST', 'Net 30', 'Z-US$', 1, 0, 0, 0, 0, 'Northwest', 'Andrew Fuller', '20240515', 0),
('TAILSPIN0001', 'Tailspin Toys', 'USA-WA-T1', 'Steven Buchanan', '14 Garrett Hill', 'Tacoma', 'WA', '98402', 'USA', '25355505550000', '', '', '', 'ANDREW F.', 'NORTHWEST', 'Net 30', 'Z-US$', 2, 8000, 150, 0, 0, 'Northwest', 'Andrew Fuller', '20250301', 0)
GO
INSERT INTO RM00103 (CUSTNMBR, CUSTBLNC, TTLSLYTD, TTLSLLYR, NUMOFINV, LASTPYDT, LPYMTAMT) VALUES
('NORTHWIN0001', 3900, 3900, 4000, 2, '20260120', 4000),
('LITWAREI0001', 2600, 5600, 0, 1, '20260710', 3000),
('TAILSPIN0001', 2750, 2750, 0, 1, '19000101', 0)
GO
INSERT INTO RM00301 (SLPRSNID, SLPRSNFN, SPRSNSLN, SALSTERR) VALUES
('ANDREW F.', 'Andrew', 'Fuller', 'NORTHWEST')
GO
INSERT INTO RM00303 (SALSTERR, SLTERDSC) VALUES
('NORTHWEST', 'Pacific Northwest')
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
(1, 'INV0421', 'NORTHWIN0001', '20251201', '20251231', '20251201', '20251201', 'SLS20251201', 'Import goods', 'Z-US$', 4000, 0, 4000, 0, 0, 0, 0, 0, 'ANDREW F.', 'NORTHWEST', 'PO-0421', 0, '20260120'),
(9, 'RCPT0101', 'NORTHWIN0001', '20260120', '20260120', '20260120', '20260120', 'CASH20260120', 'Check 2231', 'Z-US$', 4000, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20260120'),
(1, 'INV0433', 'LITWAREI0001', '20260515', '20260614', '20260515', '20260515', 'SLS20260515', 'Toy components', 'Z-US$', 5600, 2600, 5600, 0, 0, 0, 0, 0, 'ANDREW F.', 'NORTHWEST', 'PO-0433', 0, '19000101'),
(9, 'RCPT0107', 'LITWAREI0001', '20260710', '20260710', '20260710', '20260710', 'CASH20260710', 'Wire transfer', 'Z-US$', 3000, 0, 0, 0, 0, 0, 0, 0, '', '', '', 0, '20260710'),
(1, 'INV0440', 'TAILSPIN0001', '20261020', '20261119', '20261020', '20261020', 'SLS20261020', 'Installation service', 'Z-US$', 2750, 2750, 2750, 0, 0, 0, 0, 0, 'ANDREW F.', 'NORTHWEST', 'PO-0440', 0, '19000101'),
(1, 'INV0447', 'NORTHWIN0001', '20261128', '20261228', '20261128', '20261128', 'SLS20261128', 'Import goods', 'Z-US$', 3900, 3900, 3900, 0, 0, 0, 0, 0, 'ANDREW F.', 'NORTHWEST', 'PO-0447', 0, '19000101')
GO
INSERT INTO RM10301 (RMDTYPAL, DOCNUMBR, CUSTNMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, DOCDESCR, CURNCYID, DOCAMNT, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SALSTERR, CSTPONBR) VALUES
(1, 'INV0450', 'TAILSPIN0001', '20261211', '20270110', '20261211', 'SLS20261211', 'Spare parts', 'Z-US$', 880, 880, 0, 0, 0, 'ANDREW F.', 'NORTHWEST', '')
GO
-- Receivables applications (payments and credits applied to documents, DATE1 = apply date)
INSERT INTO RM20201 (CUSTNMBR, APTODCTY, APTODCNM, APTODCDT, APFRDCTY, APFRDCNM, APFRDCDT, APPTOAMT, DISTKNAM, WROFAMNT, DATE1, GLPOSTDT, POSTED) VALUES
('NORTHWIN0001', 1, 'INV0421', '20251201', 9, 'RCPT0101', '20260120', 4000, 0, 0, '20260120', '20260120', 1),
('LITWAREI0001', 1, 'INV0433', '20260515', 9, 'RCPT0107', '20260710', 3000, 0, 0, '20260710', '20260710', 1)
GO
-- Payables: vendors
INSERT INTO PM00200 (VENDORID, VENDNAME, VNDCHKNM, VNDCLSID, VNDCNTCT, ADDRESS1, CITY, STATE, ZIPCODE, COUNTRY, PHNUMBR1, PHNUMBR2, FAXNUMBR, VENDSTTS, HOLD, PYMTRMID, CURNCYID, TEN99TYPE, USERDEF1, USERDEF2, CREATDDT) VALUES
('WIDEWORL0001', 'Wide World Importers', 'Wide World Importers', 'USA-US-M', 'Laura Callahan', '4110 Old Redmond Rd.', 'Redmond', 'WA', '98052', 'USA', '42555501200000', '', '', 1, 0, 'Net 30', 'Z-US$', 1, 'Robert King', 'Northwest', '20240201'),
('CITYPOWE0001', 'City Power & Light', 'City Power & Light', 'USA-US-U', 'Accounts', '1 Grid Street', 'Seattle', 'WA', '98101', 'USA', '20655507000000', '', '', 1, 0, 'Net 15', 'Z-US$', 1, '', 'Northwest', '20240201')
GO
INSERT INTO PM00201 (VENDORID, CURRBLNC, AMBLDLIF, AMTPDLIF, LSTPURDT, LSTPYDT) VALUES
('WIDEWORL0001', 2600, 4100, 1500, '20260905', '20260112'),
('CITYPOWE0001', 310, 310, 0, '20261126', '19000101')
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
('00000000000000801', 'WIDEWORL0001', 1, 'WWI-3321', '20251215', '20260114', '19000101', '20251215', 'PMTRX20251215', 'Imported goods', 'Z-US$', 1500, 0, 0, 0, 0, 0),
('00000000000000805', 'WIDEWORL0001', 6, 'CHK-0310', '20260112', '20260112', '19000101', '20260112', 'PMCHK20260112', 'Check payment', 'Z-US$', 1500, 0, 0, 0, 0, 0),
('00000000000000811', 'WIDEWORL0001', 1, 'WWI-3390', '20260905', '20261005', '19000101', '20260905', 'PMTRX20260905', 'Imported goods', 'Z-US$', 2600, 2600, 0, 0, 0, 0),
('00000000000000812', 'CITYPOWE0001', 1, 'CPL-1126', '20261126', '20261211', '19000101', '20261126', 'PMTRX20261126', 'Electricity November', 'Z-US$', 310, 310, 0, 0, 0, 0)
GO
INSERT INTO PM10000 (VCHRNMBR, VENDORID, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID, DOCAMNT, PRCHAMNT, DISCAMNT) VALUES
('00000000000000815', 'CITYPOWE0001', 1, 'CPL-1226', '20261210', '20261225', '19000101', '20261210', 'PMTRX20261210', 'Electricity December', 'Z-US$', 295, 295, 0)
GO
-- Payables applications (payments and credits applied to vouchers, DATE1 = apply date)
INSERT INTO PM10200 (VENDORID, APTVCHNM, APTODCTY, APTODCNM, APTODCDT, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, APPLDAMT, DISTKNAM, WROFAMNT, DATE1, GLPOSTDT, POSTED) VALUES
('WIDEWORL0001', '00000000000000801', 1, 'WWI-3321', '20251215', '00000000000000805', 6, 'CHK-0310', '20260112', 1500, 0, 0, '20260112', '20260112', 1)
GO
