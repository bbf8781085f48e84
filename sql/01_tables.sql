-- 01_tables.sql
-- The program's own database objects: its tables in the accounting system's system database (SYSTEMDB).
-- Flags and ids are integers (smallint/int), never bit: the program parses them with short.Parse/int.Parse.
USE SYSTEMDB
GO

-- Favourites (saved views of a list) and their columns, restrictions, groups, companies, users, filter fields and locks
CREATE TABLE SV00100 (Favorite_Number int, SmartList_ID char(15), Favorite_Description char(81), Restriction_Value varchar(8000),
    Favorite_Type smallint, Max_Records int, All_Companies smallint, All_Users smallint, Restriction_Text varchar(8000),
    Restriction_Description varchar(8000))
CREATE TABLE SV00101 (Favorite_Number int, COLNUMBR smallint, Table_Number smallint, Field_Number int, Sort_Column smallint, Sort_Order smallint,
    Footer_Summary smallint, Group_Summary smallint)
CREATE TABLE SV00102 (Favorite_Number int, LNITMSEQ int, Table_Number smallint, Field_Number int, Restriction_Type smallint, STRGA255 char(255))
CREATE TABLE SV00103 (Favorite_Number int, Group_Number smallint, COLNUMBR smallint, Group_Interval smallint)
CREATE TABLE SV00104 (Favorite_Number int, CMPANYID smallint)
CREATE TABLE SV00105 (Favorite_Number int, User_Type smallint, SECURITYROLEID char(25))
CREATE TABLE SV00106 (Favorite_Number int, LNITMSEQ int, Table_Number smallint, Field_Number int)
CREATE TABLE SV00107 (Favorite_Number int, LNITMSEQ int, STRGA255 char(255))
CREATE TABLE SV00108 (Favorite_Number int, USERID char(15))
GO

-- Users of the program: External_Security_Type 1 = linked to an accounting-system user (SECURITYROLEID holds that user id),
-- 2 = security role (SECURITYROLEID holds the role)
CREATE TABLE SV10000 (USERID char(15), USERNAME char(31), External_Security_Type smallint, SECURITYROLEID char(25))
-- Company access per user; exactly one company per user has Default_Company = 1
CREATE TABLE SV10100 (USERID char(15), CMPANYID smallint, External_Access smallint, Default_Company smallint)
-- Role overrides per interface and per company
CREATE TABLE SV10200 (USERID char(15), Interface_Type smallint, SECURITYROLEID char(25))
CREATE TABLE SV10300 (USERID char(15), Interface_Type smallint, CMPANYID smallint, SECURITYROLEID char(25))
GO

-- Usage tracking
CREATE TABLE SV21000 (SmartList_ID char(15), Favorite_Number int, PRODID smallint, Favorite_Type smallint, Times_Run int, CREATDDT datetime,
    MODIFDT datetime, MDFUSRID char(15), CRUSRID char(15))
-- Custom export formats
CREATE TABLE SV50200 (SV_Export_Format_ID char(15), SV_Export_Format_Descrip char(31), SV_Export_Format_Delimit varchar(5),
    SV_Export_Format_Quotes smallint, SV_Export_Formating smallint)
GO

-- Catalogue of the accounting system's lists, their fields and the texts of list-type field values
CREATE TABLE SV90000 (SmartList_ID char(15), SmartList_Name char(81), PRODID smallint, Series_Number smallint, SmartList_Number smallint,
    SmartList_Enabled smallint, SmartViewDefault_Records int)
CREATE TABLE SV90100 (SmartList_ID char(15), Field_Number smallint, Field_Display_Name char(81), Default_Field smallint, FIELDTYPE smallint,
    Field_Physical_Name varchar(255), List_ID smallint, PRODID smallint, Field_Enabled smallint)
CREATE TABLE SV90200 (List_ID smallint, LNITMSEQ int, List_Value char(81))
GO

-- Registration. No key row is installed, and the table has no lanleRaGUID column.
CREATE TABLE E1REG (PRODID smallint, REGNKEYS_1 char(31), REGNKEYS_2 char(31), REGNKEYS_3 char(31), REGNKEYS_4 char(31))
GO
