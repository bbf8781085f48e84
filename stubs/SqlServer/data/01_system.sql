-- 01_system.sql
-- Sample data for the stand-in of the accounting system's databases: the system database SYSTEMDB
-- (companies, users, security, product versions, currency setup, Smart List Builder lists).
CREATE DATABASE SYSTEMDB
GO
USE SYSTEMDB
GO

-- Companies: CMPANYID -1 is the company the sa login opens (TWO); company 2 is a second, smaller company (THREE)
CREATE TABLE SY01500 (CMPANYID smallint, CMPNYNAM char(65), INTERID char(5), ACSEGSEP char(1), LOCATNID char(15))
GO
INSERT INTO SY01500 (CMPANYID, CMPNYNAM, INTERID, ACSEGSEP, LOCATNID) VALUES
(-1, 'Fabrikam, Inc.', 'TWO', '-', 'CHICAGO'),
(2, 'Contoso Ltd.', 'THREE', '-', 'SEATTLE')
GO

-- Site name (read by the licence check; must not be empty)
CREATE TABLE SY03500 (SITENAME char(65))
GO
INSERT INTO SY03500 (SITENAME) VALUES ('Fabrikam Sample Site')
GO

-- Users, user classes and security
CREATE TABLE SY01400 (USERID char(15), USERNAME char(31), USRCLASS char(15), UserStatus smallint)
CREATE TABLE SY40400 (USRCLASS char(15), DSCRIPTN char(31))
CREATE TABLE SY09100 (SECURITYROLEID char(25), SECURITYROLENAME char(31), SECURITYROLEDESC char(255))
CREATE TABLE SY10500 (USERID char(15), CMPANYID smallint, SECURITYROLEID char(25))
CREATE TABLE SY10600 (SECURITYROLEID char(25), SECURITYTASKID char(25))
CREATE TABLE SY10700 (SECURITYTASKID char(25), DICTID smallint, SECRESTYPE smallint, SECURITYID int)
GO
INSERT INTO SY40400 (USRCLASS, DSCRIPTN) VALUES
('ADMIN', 'Administrators'),
('ACCOUNTING', 'Accounting staff')
GO
INSERT INTO SY01400 (USERID, USERNAME, USRCLASS, UserStatus) VALUES
('sa', 'System Administrator', 'ADMIN', 1),
('LESSONUSER1', 'Lesson User 1', 'ACCOUNTING', 1)
GO
INSERT INTO SY09100 (SECURITYROLEID, SECURITYROLENAME, SECURITYROLEDESC) VALUES
('POWERUSER', 'Power User', 'Access to every window and list'),
('ACCOUNTING MANAGER', 'Accounting Manager', 'Financial, sales and purchasing lists'),
('AR CLERK', 'Receivables Clerk', 'Sales lists')
GO
INSERT INTO SY10500 (USERID, CMPANYID, SECURITYROLEID) VALUES
('sa', -1, 'POWERUSER'),
('sa', 2, 'POWERUSER'),
('LESSONUSER1', -1, 'ACCOUNTING MANAGER'),
('LESSONUSER1', 2, 'AR CLERK')
GO
INSERT INTO SY10600 (SECURITYROLEID, SECURITYTASKID) VALUES
('ACCOUNTING MANAGER', 'SMARTLIST_FINANCIAL'),
('ACCOUNTING MANAGER', 'SMARTLIST_SALES'),
('ACCOUNTING MANAGER', 'SMARTLIST_PURCHASING'),
('AR CLERK', 'SMARTLIST_SALES')
GO
-- SmartList security operations (DICTID 1493, SECRESTYPE 1000). SECURITYID is
-- PRODID * 65536 + list number for the accounting system's lists, 251002880 + list number for
-- Smart List Builder lists and 203620352 + list number for Extender lists.
INSERT INTO SY10700 (SECURITYTASKID, DICTID, SECRESTYPE, SECURITYID) VALUES
('SMARTLIST_FINANCIAL', 1493, 1000, 1),
('SMARTLIST_FINANCIAL', 1493, 1000, 12),
('SMARTLIST_SALES', 1493, 1000, 2),
('SMARTLIST_SALES', 1493, 1000, 8),
('SMARTLIST_SALES', 1493, 1000, 251002881),
('SMARTLIST_SALES', 1493, 1000, 251002882),
('SMARTLIST_SALES', 1493, 1000, 203620353),
('SMARTLIST_PURCHASING', 1493, 1000, 3),
('SMARTLIST_PURCHASING', 1493, 1000, 9)
GO

-- Installed product versions per company (PRODID 0 = the accounting system, 3107 Extender, 3830 Smart List Builder)
CREATE TABLE DU000020 (companyID smallint, PRODID smallint, versionMajor smallint, versionMinor smallint, versionBuild smallint)
GO
INSERT INTO DU000020 (companyID, PRODID, versionMajor, versionMinor, versionBuild) VALUES
(-1, 0, 18, 7, 1874),
(2, 0, 18, 7, 1874),
(-1, 3107, 18, 7, 10),
(-1, 3830, 18, 7, 10),
(2, 3830, 18, 7, 10)
GO

-- Currency setup (the functional currency of each company is named in its MC40000)
CREATE TABLE MC40200 (CURNCYID char(15), CURRNIDX smallint, CRNCYDSC char(31), CRNCYSYM char(3), CYSYMPLC smallint, INCLSPAC tinyint, NEGSMPLC smallint,
    NEGSYMBL smallint, NGSMAMPC smallint, DECSYMBL smallint, THOUSSYM smallint, CURTEXT_1 char(25), CURTEXT_2 char(25))
GO
INSERT INTO MC40200 (CURNCYID, CURRNIDX, CRNCYDSC, CRNCYSYM, CYSYMPLC, INCLSPAC, NEGSMPLC, NEGSYMBL, NGSMAMPC, DECSYMBL, THOUSSYM, CURTEXT_1, CURTEXT_2) VALUES
('Z-US$', 1007, 'US Dollars', '$', 0, 0, 0, 1, 0, 2, 3, 'Dollars', 'Cents'),
('Z-EURO', 1001, 'Euro', 'EUR', 1, 1, 0, 1, 0, 3, 2, 'Euro', 'Cents')
GO

-- SmartList favourites and fields of the accounting system's own SmartList tool (read only by optional code paths)
CREATE TABLE ASIEXP81 (ASI_Favorite_Dict_ID smallint, ASI_Favorite_Type smallint, ASI_Favorite_Save_Level smallint, ASI_Favorite_Name char(81))
CREATE TABLE ASITAB20 (ASI_Favorite_Dict_ID smallint, ASI_Favorite_Type smallint, ASI_Field_Number int, ASI_Field_Sequence int)
GO

-- Smart List Builder: lists, tables, fields, joins, list items, matched tables, restrictions, companies
CREATE TABLE SLB10000 (SmartList_ID char(15), SmartList_Name char(81), SmartList_Item_Name char(81), Series_Number smallint, PRODID smallint,
    SmartList_Number smallint, Summary_SmartList_CB tinyint)
CREATE TABLE SLB10100 (SmartList_ID char(15), Table_Number smallint, TBLPHYSNM char(31), TABLTECH char(79), Link_To_Table smallint, Link_Method smallint,
    SQL_Database_Name char(15), TXTFIELD varchar(8000), Extender_Type smallint, Extender_ID char(15), External_Table tinyint)
CREATE TABLE SLB10200 (SmartList_ID char(15), Table_Number smallint, Field_Number smallint, SmartList_Display_Name char(81), SmartList_Field_Name char(81),
    TBLPHYSNM char(81), TXTFIELD varchar(8000), FIELDTYPE smallint, Default_Display tinyint, Display_Field tinyint, Show_Currency_Symbol tinyint,
    Show_Percentage_Symbol tinyint, Show_Thousands_Separator tinyint, Summary_Method smallint, Display_As_Account tinyint, Display_As_Note tinyint,
    Display_As_Negative tinyint, Negative_Table smallint, Negative_Field smallint, DECPLCUR smallint, SLB_Field_String_Format smallint,
    String_Mask char(81), Display_Blank_Dates smallint, Date_Display_Option smallint, Column_Order smallint)
CREATE TABLE SLB10300 (SmartList_ID char(15), Table_Number smallint, LNITMSEQ int, From_Field char(81), To_Field char(81))
CREATE TABLE SLB10600 (SmartList_ID char(15), Table_Number smallint, Field_Number smallint)
CREATE TABLE SLB10700 (SmartList_ID char(15), Table_Number smallint, Field_Number smallint, LNITMSEQ int, STRGA255 char(255))
CREATE TABLE SLB11000 (SmartList_ID char(15), Table_Number smallint, Additional_Table_Number smallint, TBLPHYSNM char(31))
CREATE TABLE SLB11100 (SmartList_ID char(15), Table_Number smallint, Additional_Table_Number smallint, Field_Number smallint, SmartList_Field_Name char(81),
    TBLPHYSNM char(81), Blank_Field_CB tinyint)
CREATE TABLE SLB11200 (SmartList_ID char(15), Table_Number smallint, Field_Number smallint, Restriction_Type smallint, LNITMSEQ int, Apply_Restriction_To smallint)
CREATE TABLE SLB11300 (SmartList_ID char(15), LNITMSEQ int, Value_Number smallint, STRGA255 char(255), STRGB255 char(255), From_Amount numeric(19,5),
    To_Amount numeric(19,5), STRTDATE datetime, ENDDATE datetime, STRTTIME datetime, ENDTIME datetime)
CREATE TABLE SLB11500 (SmartList_ID char(15), Table_Number smallint, Field_Number smallint, LNITMSEQ int)
CREATE TABLE SLB11800 (SmartList_ID char(15), CMPANYID smallint)
CREATE TABLE SLB11900 (SmartList_ID char(15), LNITMSEQ int, USERID char(15))
GO
-- Two lists: CUSTBAL (customers with their balances, RM00101 inner join RM00103) and
-- CUSTALLCO (customers of both companies, one union part per company in SLB11800)
INSERT INTO SLB10000 (SmartList_ID, SmartList_Name, SmartList_Item_Name, Series_Number, PRODID, SmartList_Number, Summary_SmartList_CB) VALUES
('CUSTBAL', 'Customer Balances', 'Customer Balance', 2, 3830, 1, 0),
('CUSTALLCO', 'Customers - All Companies', 'Customer', 2, 3830, 2, 0)
GO
INSERT INTO SLB10100 (SmartList_ID, Table_Number, TBLPHYSNM, TABLTECH, Link_To_Table, Link_Method, SQL_Database_Name, TXTFIELD, Extender_Type, Extender_ID, External_Table) VALUES
('CUSTBAL', 1, 'RM00101', 'RM Customer MSTR', 0, 0, '', '', 0, '', 0),
('CUSTBAL', 2, 'RM00103', 'RM Customer MSTR SUM', 1, 1, '', '', 0, '', 0),
('CUSTALLCO', 1, 'RM00101', 'RM Customer MSTR', 0, 0, '', '', 0, '', 0)
GO
-- FIELDTYPE here: 1/2 integer, 3 date, 4 currency, 5 string, 6 yes/no. DECPLCUR is decimals + 1.
-- SLB_Field_String_Format 2 applies the phone mask. Table 0 is the calculated-field table (TXTFIELD is the expression).
INSERT INTO SLB10200 (SmartList_ID, Table_Number, Field_Number, SmartList_Display_Name, SmartList_Field_Name, TBLPHYSNM, TXTFIELD, FIELDTYPE,
    Default_Display, Display_Field, Show_Currency_Symbol, Show_Percentage_Symbol, Show_Thousands_Separator, Summary_Method, Display_As_Account,
    Display_As_Note, Display_As_Negative, Negative_Table, Negative_Field, DECPLCUR, SLB_Field_String_Format, String_Mask, Display_Blank_Dates,
    Date_Display_Option, Column_Order) VALUES
('CUSTBAL', 1, 1, 'Customer Number', 'Customer Number', 'CUSTNMBR', '', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 1),
('CUSTBAL', 1, 2, 'Customer Name', 'Customer Name', 'CUSTNAME', '', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 2),
('CUSTBAL', 1, 3, 'Customer Class', 'Customer Class', 'CUSTCLAS', '', 5, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 5),
('CUSTBAL', 1, 4, 'Phone 1', 'Phone 1', 'PHONE1', '', 5, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, '', 0, 0, 6),
('CUSTBAL', 1, 5, 'Inactive', 'Inactive', 'INACTIVE', '', 6, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 7),
('CUSTBAL', 1, 6, 'Credit Limit Amount', 'Credit Limit Amount', 'CRLMTAMT', '', 4, 0, 1, 1, 0, 1, 0, 0, 0, 0, 0, 0, 3, 0, '', 0, 0, 8),
('CUSTBAL', 1, 7, 'Created Date', 'Created Date', 'CREATDDT', '', 3, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 1, 0, 9),
('CUSTBAL', 2, 1, 'Customer Number', 'Customer Number', 'CUSTNMBR', '', 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 20),
('CUSTBAL', 2, 2, 'Customer Balance', 'Customer Balance', 'CUSTBLNC', '', 4, 1, 1, 1, 0, 1, 0, 0, 0, 0, 0, 0, 3, 0, '', 0, 0, 3),
('CUSTBAL', 2, 3, 'Total Sales YTD', 'Total Sales YTD', 'TTLSLYTD', '', 4, 1, 1, 1, 0, 1, 0, 0, 0, 0, 0, 0, 3, 0, '', 0, 0, 4),
('CUSTBAL', 2, 4, 'Number of Invoices', 'Number of Invoices', 'NUMOFINV', '', 1, 0, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0, 1, 0, '', 0, 0, 10),
('CUSTALLCO', 0, 1, 'Company', 'Company', '', '<<COMPANY_NAME>>', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 1),
('CUSTALLCO', 1, 1, 'Customer Number', 'Customer Number', 'CUSTNMBR', '', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 2),
('CUSTALLCO', 1, 2, 'Customer Name', 'Customer Name', 'CUSTNAME', '', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 3),
('CUSTALLCO', 1, 3, 'City', 'City', 'CITY', '', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 4),
('CUSTALLCO', 1, 4, 'State', 'State', 'STATE', '', 5, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, '', 0, 0, 5),
('CUSTALLCO', 1, 5, 'Credit Limit Amount', 'Credit Limit Amount', 'CRLMTAMT', '', 4, 0, 1, 1, 0, 1, 0, 0, 0, 0, 0, 0, 3, 0, '', 0, 0, 6)
GO
-- Join of CUSTBAL table 2 (RM00103) to table 1 (RM00101): field names as in SLB10200.SmartList_Field_Name
INSERT INTO SLB10300 (SmartList_ID, Table_Number, LNITMSEQ, From_Field, To_Field) VALUES
('CUSTBAL', 2, 16384, 'Customer Number', 'Customer Number')
GO
INSERT INTO SLB11800 (SmartList_ID, CMPANYID) VALUES
('CUSTALLCO', -1),
('CUSTALLCO', 2)
GO
