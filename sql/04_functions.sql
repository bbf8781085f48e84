-- 04_functions.sql
-- The program's own database objects: the aging functions of each company database (TWO, THREE), used by the
-- receivables and payables aged trial balances (Classes/TrialBalance.cs) with a date literal 'YYYYMMDD'.

-- ---------------------------------------------------------------- company database TWO
USE TWO
GO
-- Amount of a receivables document still open on @AgingDate: today's open amount plus whatever was applied to it
-- (payments, credits, discounts, write-offs) after that date.
CREATE FUNCTION dbo.svGetRmAgingBalance (@RMDTYPAL smallint, @DOCNUMBR char(21), @AgingDate datetime)
RETURNS numeric(19,5)
AS
BEGIN
    DECLARE @Balance numeric(19,5)
    DECLARE @AppliedLater numeric(19,5)
    SELECT @Balance = CURTRXAM FROM RM20101 WHERE RMDTYPAL = @RMDTYPAL AND DOCNUMBR = @DOCNUMBR
    SELECT @AppliedLater = sum(APPTOAMT + DISTKNAM + WROFAMNT) FROM RM20201 WHERE APTODCTY = @RMDTYPAL AND APTODCNM = @DOCNUMBR AND DATE1 > @AgingDate
    SET @Balance = isnull(@Balance, 0) + isnull(@AppliedLater, 0)
    RETURN @Balance
END
GO
-- Amount of a payables voucher still open on @AgingDate, in the same way from PM20000 and its applications in PM10200.
CREATE FUNCTION dbo.svGetPmAgingBalance (@DOCTYPE smallint, @VCHRNMBR char(21), @AgingDate datetime)
RETURNS numeric(19,5)
AS
BEGIN
    DECLARE @Balance numeric(19,5)
    DECLARE @AppliedLater numeric(19,5)
    SELECT @Balance = CURTRXAM FROM PM20000 WHERE DOCTYPE = @DOCTYPE AND VCHRNMBR = @VCHRNMBR
    SELECT @AppliedLater = sum(APPLDAMT + DISTKNAM + WROFAMNT) FROM PM10200 WHERE APTODCTY = @DOCTYPE AND APTVCHNM = @VCHRNMBR AND DATE1 > @AgingDate
    SET @Balance = isnull(@Balance, 0) + isnull(@AppliedLater, 0)
    RETURN @Balance
END
GO

-- ---------------------------------------------------------------- company database THREE
USE THREE
GO
-- Amount of a receivables document still open on @AgingDate: today's open amount plus whatever was applied to it
-- (payments, credits, discounts, write-offs) after that date.
CREATE FUNCTION dbo.svGetRmAgingBalance (@RMDTYPAL smallint, @DOCNUMBR char(21), @AgingDate datetime)
RETURNS numeric(19,5)
AS
BEGIN
    DECLARE @Balance numeric(19,5)
    DECLARE @AppliedLater numeric(19,5)
    SELECT @Balance = CURTRXAM FROM RM20101 WHERE RMDTYPAL = @RMDTYPAL AND DOCNUMBR = @DOCNUMBR
    SELECT @AppliedLater = sum(APPTOAMT + DISTKNAM + WROFAMNT) FROM RM20201 WHERE APTODCTY = @RMDTYPAL AND APTODCNM = @DOCNUMBR AND DATE1 > @AgingDate
    SET @Balance = isnull(@Balance, 0) + isnull(@AppliedLater, 0)
    RETURN @Balance
END
GO
-- Amount of a payables voucher still open on @AgingDate, in the same way from PM20000 and its applications in PM10200.
CREATE FUNCTION dbo.svGetPmAgingBalance (@DOCTYPE smallint, @VCHRNMBR char(21), @AgingDate datetime)
RETURNS numeric(19,5)
AS
BEGIN
    DECLARE @Balance numeric(19,5)
    DECLARE @AppliedLater numeric(19,5)
    SELECT @Balance = CURTRXAM FROM PM20000 WHERE DOCTYPE = @DOCTYPE AND VCHRNMBR = @VCHRNMBR
    SELECT @AppliedLater = sum(APPLDAMT + DISTKNAM + WROFAMNT) FROM PM10200 WHERE APTODCTY = @DOCTYPE AND APTVCHNM = @VCHRNMBR AND DATE1 > @AgingDate
    SET @Balance = isnull(@Balance, 0) + isnull(@AppliedLater, 0)
    RETURN @Balance
END
GO
