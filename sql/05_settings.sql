-- 05_settings.sql
-- The program's own database objects: settings rows in the system database (SYSTEMDB): one custom export
-- format, the program's user LESSONUSER1 with its company access, and one shared favourite.
USE SYSTEMDB
GO

-- Custom export format (delimiter, quote values 1/0, keep display formatting 1/0)
INSERT INTO SV50200 (SV_Export_Format_ID, SV_Export_Format_Descrip, SV_Export_Format_Delimit, SV_Export_Format_Quotes, SV_Export_Formating) VALUES
('SEMICOLON', 'Semicolon separated, quoted', ';', 1, 0)
GO

-- LESSONUSER1 is linked (External_Security_Type 1) to the accounting-system user LESSONUSER1, whose roles in
-- SY10500 decide the lists it sees. It may open both companies; Fabrikam, Inc. (CMPANYID -1, TWO) is its default.
-- The sa login needs no rows here.
INSERT INTO SV10000 (USERID, USERNAME, External_Security_Type, SECURITYROLEID) VALUES
('LESSONUSER1', 'Lesson User 1', 1, 'LESSONUSER1')
GO
INSERT INTO SV10100 (USERID, CMPANYID, External_Access, Default_Company) VALUES
('LESSONUSER1', -1, 1, 1),
('LESSONUSER1', 2, 1, 0)
GO

-- One favourite of the Customers list (SmartList_ID '.2'), shared with all users and all companies:
-- customer number, name, contact, phone and city, sorted by customer name (Sort_Order 1 = ascending).
INSERT INTO SV00100 (Favorite_Number, SmartList_ID, Favorite_Description, Restriction_Value, Favorite_Type, Max_Records, All_Companies, All_Users,
    Restriction_Text, Restriction_Description) VALUES
(1, '.2', 'Customer Contacts', '', 0, 1000, 1, 1, '', 'All customers with contact and phone')
GO
INSERT INTO SV00101 (Favorite_Number, COLNUMBR, Table_Number, Field_Number, Sort_Column, Sort_Order, Footer_Summary, Group_Summary) VALUES
(1, 1, 0, 1, -1, 0, 0, 0),
(1, 2, 0, 2, 1, 1, 0, 0),
(1, 3, 0, 4, -1, 0, 0, 0),
(1, 4, 0, 5, -1, 0, 0, 0),
(1, 5, 0, 7, -1, 0, 0, 0)
GO
