-- 03_views.sql
-- The program's own database objects: the document-status views of each company database (TWO, THREE).
-- ASI_Document_Status is 1 for work (unposted), 2 for open (posted) and 3 for history rows.

-- ---------------------------------------------------------------- company database TWO
USE TWO
GO
-- Account transactions: work (GL10000/GL10001), open year (GL20000), history years (GL30000)
CREATE VIEW svGLTrx_Work AS
select 1 as ASI_Document_Status, GL10000.JRNENTRY, GL10001.SQNCLINE, GL10001.ACTINDX, GL10000.OPENYEAR, GL10000.TRXDATE, GL10000.SOURCDOC,
    GL10000.REFRENCE, GL10001.DSCRIPTN, GL10001.DEBITAMT, GL10001.CRDTAMNT, GL10000.CURNCYID, GL10000.SERIES, GL10000.BCHSOURC,
    GL10001.ORGNATYP, GL10001.ORDOCNUM, GL10001.ORMSTRID, GL10001.ORMSTRNM
from GL10000 inner join GL10001 on GL10000.JRNENTRY = GL10001.JRNENTRY
GO
CREATE VIEW svGLTrx_Open AS
select 2 as ASI_Document_Status, JRNENTRY, cast(SEQNUMBR as numeric(19,5)) as SQNCLINE, ACTINDX, OPENYEAR, TRXDATE, SOURCDOC,
    REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC as BCHSOURC,
    ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM
from GL20000
GO
CREATE VIEW svGLTrx_Hist AS
select 3 as ASI_Document_Status, JRNENTRY, cast(SEQNUMBR as numeric(19,5)) as SQNCLINE, ACTINDX, HSTYEAR as OPENYEAR, TRXDATE, SOURCDOC,
    REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC as BCHSOURC,
    ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM
from GL30000
GO
CREATE VIEW svGLTrx_WorkOpen AS
select * from svGLTrx_Work union all select * from svGLTrx_Open
GO
CREATE VIEW svGLTrx_WorkHist AS
select * from svGLTrx_Work union all select * from svGLTrx_Hist
GO
CREATE VIEW svGLTrx_OpenHist AS
select * from svGLTrx_Open union all select * from svGLTrx_Hist
GO
CREATE VIEW svGLTrx AS
select * from svGLTrx_Work union all select * from svGLTrx_Open union all select * from svGLTrx_Hist
GO
-- Receivables transactions: work (RM10301), open (RM20101), history (RM30101)
CREATE VIEW svRMTrx_Work AS
select 1 as ASI_Document_Status, CUSTNMBR, RMDTYPAL, DOCNUMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, DOCDESCR as TRXDSCRN, CURNCYID,
    DOCAMNT as ORTRXAMT, DOCAMNT as CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SALSTERR as SLSTERCD, CSTPONBR as CSPORNBR,
    cast(0 as smallint) as VOIDSTTS
from RM10301
GO
CREATE VIEW svRMTrx_Open AS
select 2 as ASI_Document_Status, CUSTNMBR, RMDTYPAL, DOCNUMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, TRXDSCRN, CURNCYID,
    ORTRXAMT, CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SLSTERCD, CSPORNBR, VOIDSTTS
from RM20101
GO
CREATE VIEW svRMTrx_Hist AS
select 3 as ASI_Document_Status, CUSTNMBR, RMDTYPAL, DOCNUMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, TRXDSCRN, CURNCYID,
    ORTRXAMT, CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SLSTERCD, CSPORNBR, VOIDSTTS
from RM30101
GO
CREATE VIEW svRMTrx_WorkOpen AS
select * from svRMTrx_Work union all select * from svRMTrx_Open
GO
CREATE VIEW svRMTrx_WorkHist AS
select * from svRMTrx_Work union all select * from svRMTrx_Hist
GO
CREATE VIEW svRMTrx_OpenHist AS
select * from svRMTrx_Open union all select * from svRMTrx_Hist
GO
CREATE VIEW svRMTrx AS
select * from svRMTrx_Work union all select * from svRMTrx_Open union all select * from svRMTrx_Hist
GO
-- Payables transactions: work (PM10000), open (PM20000), history (PM30200)
CREATE VIEW svPMTrx_Work AS
select 1 as ASI_Document_Status, VENDORID, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID,
    DOCAMNT, DOCAMNT as CURTRXAM, DISCAMNT, cast(0 as tinyint) as VOIDED
from PM10000
GO
CREATE VIEW svPMTrx_Open AS
select 2 as ASI_Document_Status, VENDORID, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID,
    DOCAMNT, CURTRXAM, DISCAMNT, VOIDED
from PM20000
GO
CREATE VIEW svPMTrx_Hist AS
select 3 as ASI_Document_Status, VENDORID, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID,
    DOCAMNT, CURTRXAM, DISCAMNT, VOIDED
from PM30200
GO
CREATE VIEW svPMTrx_WorkOpen AS
select * from svPMTrx_Work union all select * from svPMTrx_Open
GO
CREATE VIEW svPMTrx_WorkHist AS
select * from svPMTrx_Work union all select * from svPMTrx_Hist
GO
CREATE VIEW svPMTrx_OpenHist AS
select * from svPMTrx_Open union all select * from svPMTrx_Hist
GO
CREATE VIEW svPMTrx AS
select * from svPMTrx_Work union all select * from svPMTrx_Open union all select * from svPMTrx_Hist
GO

-- ---------------------------------------------------------------- company database THREE
USE THREE
GO
-- Account transactions: work (GL10000/GL10001), open year (GL20000), history years (GL30000)
CREATE VIEW svGLTrx_Work AS
select 1 as ASI_Document_Status, GL10000.JRNENTRY, GL10001.SQNCLINE, GL10001.ACTINDX, GL10000.OPENYEAR, GL10000.TRXDATE, GL10000.SOURCDOC,
    GL10000.REFRENCE, GL10001.DSCRIPTN, GL10001.DEBITAMT, GL10001.CRDTAMNT, GL10000.CURNCYID, GL10000.SERIES, GL10000.BCHSOURC,
    GL10001.ORGNATYP, GL10001.ORDOCNUM, GL10001.ORMSTRID, GL10001.ORMSTRNM
from GL10000 inner join GL10001 on GL10000.JRNENTRY = GL10001.JRNENTRY
GO
CREATE VIEW svGLTrx_Open AS
select 2 as ASI_Document_Status, JRNENTRY, cast(SEQNUMBR as numeric(19,5)) as SQNCLINE, ACTINDX, OPENYEAR, TRXDATE, SOURCDOC,
    REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC as BCHSOURC,
    ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM
from GL20000
GO
CREATE VIEW svGLTrx_Hist AS
select 3 as ASI_Document_Status, JRNENTRY, cast(SEQNUMBR as numeric(19,5)) as SQNCLINE, ACTINDX, HSTYEAR as OPENYEAR, TRXDATE, SOURCDOC,
    REFRENCE, DSCRIPTN, DEBITAMT, CRDTAMNT, CURNCYID, SERIES, ORGNTSRC as BCHSOURC,
    ORGNATYP, ORDOCNUM, ORMSTRID, ORMSTRNM
from GL30000
GO
CREATE VIEW svGLTrx_WorkOpen AS
select * from svGLTrx_Work union all select * from svGLTrx_Open
GO
CREATE VIEW svGLTrx_WorkHist AS
select * from svGLTrx_Work union all select * from svGLTrx_Hist
GO
CREATE VIEW svGLTrx_OpenHist AS
select * from svGLTrx_Open union all select * from svGLTrx_Hist
GO
CREATE VIEW svGLTrx AS
select * from svGLTrx_Work union all select * from svGLTrx_Open union all select * from svGLTrx_Hist
GO
-- Receivables transactions: work (RM10301), open (RM20101), history (RM30101)
CREATE VIEW svRMTrx_Work AS
select 1 as ASI_Document_Status, CUSTNMBR, RMDTYPAL, DOCNUMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, DOCDESCR as TRXDSCRN, CURNCYID,
    DOCAMNT as ORTRXAMT, DOCAMNT as CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SALSTERR as SLSTERCD, CSTPONBR as CSPORNBR,
    cast(0 as smallint) as VOIDSTTS
from RM10301
GO
CREATE VIEW svRMTrx_Open AS
select 2 as ASI_Document_Status, CUSTNMBR, RMDTYPAL, DOCNUMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, TRXDSCRN, CURNCYID,
    ORTRXAMT, CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SLSTERCD, CSPORNBR, VOIDSTTS
from RM20101
GO
CREATE VIEW svRMTrx_Hist AS
select 3 as ASI_Document_Status, CUSTNMBR, RMDTYPAL, DOCNUMBR, DOCDATE, DUEDATE, GLPOSTDT, BACHNUMB, TRXDSCRN, CURNCYID,
    ORTRXAMT, CURTRXAM, SLSAMNT, FRTAMNT, MISCAMNT, TAXAMNT, SLPRSNID, SLSTERCD, CSPORNBR, VOIDSTTS
from RM30101
GO
CREATE VIEW svRMTrx_WorkOpen AS
select * from svRMTrx_Work union all select * from svRMTrx_Open
GO
CREATE VIEW svRMTrx_WorkHist AS
select * from svRMTrx_Work union all select * from svRMTrx_Hist
GO
CREATE VIEW svRMTrx_OpenHist AS
select * from svRMTrx_Open union all select * from svRMTrx_Hist
GO
CREATE VIEW svRMTrx AS
select * from svRMTrx_Work union all select * from svRMTrx_Open union all select * from svRMTrx_Hist
GO
-- Payables transactions: work (PM10000), open (PM20000), history (PM30200)
CREATE VIEW svPMTrx_Work AS
select 1 as ASI_Document_Status, VENDORID, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID,
    DOCAMNT, DOCAMNT as CURTRXAM, DISCAMNT, cast(0 as tinyint) as VOIDED
from PM10000
GO
CREATE VIEW svPMTrx_Open AS
select 2 as ASI_Document_Status, VENDORID, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID,
    DOCAMNT, CURTRXAM, DISCAMNT, VOIDED
from PM20000
GO
CREATE VIEW svPMTrx_Hist AS
select 3 as ASI_Document_Status, VENDORID, VCHRNMBR, DOCTYPE, DOCNUMBR, DOCDATE, DUEDATE, DISCDATE, PSTGDATE, BACHNUMB, TRXDSCRN, CURNCYID,
    DOCAMNT, CURTRXAM, DISCAMNT, VOIDED
from PM30200
GO
CREATE VIEW svPMTrx_WorkOpen AS
select * from svPMTrx_Work union all select * from svPMTrx_Open
GO
CREATE VIEW svPMTrx_WorkHist AS
select * from svPMTrx_Work union all select * from svPMTrx_Hist
GO
CREATE VIEW svPMTrx_OpenHist AS
select * from svPMTrx_Open union all select * from svPMTrx_Hist
GO
CREATE VIEW svPMTrx AS
select * from svPMTrx_Work union all select * from svPMTrx_Open union all select * from svPMTrx_Hist
GO
