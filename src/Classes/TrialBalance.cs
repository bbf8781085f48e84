/*
 * Builds SQL text for receivables and payables aging reports as of a chosen aging date. The bucket
 * builders emit one CASE expression per age range. The header builders sum those expressions per
 * customer or vendor, and the detail builders add them as columns to each open document row.
 * GetDateRestriction supplies the shared WHERE predicate, so headers, details and applied
 * documents select the same documents. The class holds no state, and every value is spliced into
 * the SQL as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SmartView.Classes
{
    class TrialBalance
    {
        /// <summary>
        /// Returns a bare predicate with a trailing space, so callers can append more "and"
        /// conditions. With due-date aging, a document qualifies if its DUEDATE is on or before the
        /// aging date, or if its DUEDATE is 1900-01-01 and its DOCDATE is on or before the aging
        /// date.
        /// </summary>
        public static string GetDateRestriction(DateTime agingDate, bool useDueDateForAging)
        {
            return
                String.Format(
                    useDueDateForAging
                        ? "(DUEDATE <= {0} or (DUEDATE = '1900-01-01' and DOCDATE <= {0})) "
                        : "DOCDATE <= {0} ", SqlHelper.FormatDate(agingDate));
        }

        /// <summary>
        /// Yields a per-row CASE expression: the document's signed amount when its age in days
        /// falls inside the bucket, otherwise 0. Age is DATEDIFF from the document date to the
        /// aging date. Types 7, 8 and 9 contribute -CURTRXAM. All other types take the value of
        /// dbo.svGetRmAgingBalance as of the aging date.
        /// </summary>
        public static string GetReceivablesAgingBucketSql(DateTime agingDate, bool useDueDateForAging,
                                                          short bucketStart, short bucketEnd)
        {
            string sql;
            if (useDueDateForAging)
            {
                // The outer CASE ages rows whose DUEDATE is '19000101' by DOCDATE and all other
                // rows by DUEDATE. The first appended piece ends in "else" and the second closes
                // the outer CASE with "end", so the two pieces must stay together.
                sql = "case DUEDATE when '19000101' then ";
                // A bucketEnd of 999 switches to an open-ended test (age >= start). Any other
                // value uses BETWEEN, which includes both ends.
                if (bucketEnd == 999)
                {
                    sql +=
                        "case when DATEDIFF(dd, DOCDATE, {0}) >= {1} then case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end else 0 end else ";
                    sql +=
                        "case when DATEDIFF(dd, DUEDATE, {0}) >= {1} then case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end else 0 end end ";
                }
                else
                {
                    sql +=
                        "case when DATEDIFF(dd, DOCDATE, {0}) between {1} and {2} then case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end else 0 end else ";
                    sql +=
                        "case when DATEDIFF(dd, DUEDATE, {0}) between {1} and {2} then case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end else 0 end end ";
                }
            }
            else
            {
                if (bucketEnd == 999)
                {
                    sql =
                        "case when DATEDIFF(dd, DOCDATE, {0}) >= {1} then case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end else 0 end ";
                }
                else
                {
                    sql =
                        "case when DATEDIFF(dd, DOCDATE, {0}) between {1} and {2} then case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end else 0 end ";
                }
            }
            // {0} is the formatted aging date, {1} the start and {2} the end; the open-ended
            // templates simply never use {2}. For example, start 31 and end 60 become "between 31
            // and 60".
            sql = String.Format(sql, SqlHelper.FormatDate(agingDate), bucketStart, bucketEnd);
            return sql;
        }

        /// <summary>
        /// Same structure as the receivables version, over payables columns: types 4, 5 and 6 are
        /// negated and other types go through dbo.svGetPmAgingBalance, keyed by VCHRNMBR.
        /// </summary>
        public static string GetPayablesAgingBucketSql(DateTime agingDate, bool useDueDateForAging,
                                                       short bucketStart, short bucketEnd)
        {
            string sql;
            if (useDueDateForAging)
            {
                sql = "case DUEDATE when '19000101' then ";
                if (bucketEnd == 999)
                {
                    sql +=
                        "case when DATEDIFF(dd, DOCDATE, {0}) >= {1} then case when DOCTYPE in (4,5,6) then -CURTRXAM else dbo.svGetPmAgingBalance(DOCTYPE, VCHRNMBR, {0}) end else 0 end else ";
                    sql +=
                        "case when DATEDIFF(dd, DUEDATE, {0}) >= {1} then case when DOCTYPE in (4,5,6) then -CURTRXAM else dbo.svGetPmAgingBalance(DOCTYPE, VCHRNMBR, {0}) end else 0 end end ";
                }
                else
                {
                    sql +=
                        "case when DATEDIFF(dd, DOCDATE, {0}) between {1} and {2} then case when DOCTYPE in (4,5,6) then -CURTRXAM else dbo.svGetPmAgingBalance(DOCTYPE, VCHRNMBR, {0}) end else 0 end else ";
                    sql +=
                        "case when DATEDIFF(dd, DUEDATE, {0}) between {1} and {2} then case when DOCTYPE in (4,5,6) then -CURTRXAM else dbo.svGetPmAgingBalance(DOCTYPE, VCHRNMBR, {0}) end else 0 end end ";
                }
            }
            else
            {
                if (bucketEnd == 999)
                {
                    sql =
                        "case when DATEDIFF(dd, DOCDATE, {0}) >= {1} then case when DOCTYPE in (4,5,6) then -CURTRXAM else dbo.svGetPmAgingBalance(DOCTYPE, VCHRNMBR, {0}) end else 0 end ";
                }
                else
                {
                    sql =
                        "case when DATEDIFF(dd, DOCDATE, {0}) between {1} and {2} then case when DOCTYPE in (4,5,6) then -CURTRXAM else dbo.svGetPmAgingBalance(DOCTYPE, VCHRNMBR, {0}) end else 0 end ";
                }
            }
            sql = String.Format(sql, SqlHelper.FormatDate(agingDate), bucketStart, bucketEnd);
            return sql;
        }

        /// <summary>
        /// Maps numeric receivables type codes 1–9 to labels, and any other value to an empty
        /// string. fieldName is inserted verbatim, so it must be a valid column expression.
        /// </summary>
        public static string GetReceivablesDocumentTypeSql(string fieldName)
        {
            return String.Format("case {0} ", fieldName) +
            "when 1 then 'Sales / Invoices' " +
            "when 2 then 'Scheduled Payments' " +
            "when 3 then 'Debit Memos' " +
            "when 4 then 'Finance Charges' " +
            "when 5 then 'Service / Repairs' " +
            "when 6 then 'Warranty' " +
            "when 7 then 'Credit Memo' " +
            "when 8 then 'Returns' " +
            "when 9 then 'Payments' " +
            "else '' end";
        }

        /// <summary>
        /// Payables counterpart, covering codes 1–6; unlisted codes also yield an empty string.
        /// </summary>
        public static string GetPayablesDocumentTypeSql(string fieldName)
        {
            return String.Format("case {0} ", fieldName) +
            "when 1 then 'Invoice' " +
            "when 2 then 'Finance Charge' " +
            "when 3 then 'Misc Charge' " +
            "when 4 then 'Return' " +
            "when 5 then 'Credit Memo' " +
            "when 6 then 'Payment' " +
            "else '' end";
        }

        /// <summary>
        /// Returns a FROM clause only; the caller supplies the select list. The derived table
        /// Amounts holds, per CUSTNMBR, a Balance plus one AgingBucketN sum per list entry. The
        /// left join keeps customers with no qualifying documents, and their amount columns come
        /// back null.
        /// </summary>
        public static string GetReceivablesHeaderTableSql(DateTime agingDate, List<short> agingBuckets,
                                                          bool useDueDateForAging)
        {
            short bucketStart = 0, fieldNumber = 1;
            var sql = " from RM00101 with (NOLOCK) left join ";
            sql +=
                String.Format(
                    "(select CUSTNMBR, sum(case when RMDTYPAL in (7,8,9) then -CURTRXAM else dbo.svGetRmAgingBalance(RM20101.RMDTYPAL, RM20101.DOCNUMBR, {0}) end) as Balance ",
                    SqlHelper.FormatDate(agingDate));
            // Each bucket starts one day after the previous end, so the list must be ascending for
            // the ranges to be contiguous. For [30, 60, 999] the buckets are 0–30, 31–60 and 61 or
            // older, named AgingBucket1 to AgingBucket3. An empty list yields only Balance.
            foreach (var bucketEnd in agingBuckets)
            {
                sql += String.Format(", AgingBucket{0} = sum(", fieldNumber);
                // The bucket expression is passed through String.Format again with the same
                // arguments; any brace left in it would be read as a format item.
                sql += String.Format(GetReceivablesAgingBucketSql(agingDate, useDueDateForAging, bucketStart, bucketEnd),
                                     SqlHelper.FormatDate(agingDate), bucketStart, bucketEnd);
                sql += ")";
                bucketStart = bucketEnd;
                bucketStart++;
                fieldNumber++;
            }
            sql += "from RM20101 where ";
            sql += GetDateRestriction(agingDate, useDueDateForAging);
            sql += " group by CUSTNMBR) Amounts ";
            sql += "on RM00101.CUSTNMBR = Amounts.CUSTNMBR ";
            // Left joins keep customers that have no matching salesperson or territory row while
            // still exposing those tables' columns to the caller's select list.
            sql += "left join RM00301 on RM00101.SLPRSNID = RM00301.SLPRSNID ";
            sql += "left join RM00303 on RM00101.SALSTERR = RM00303.SALSTERR ";
            return sql;
        }

        /// <summary>
        /// Wraps RM20101 in a derived table that puts AgingBucketN columns ahead of all original
        /// columns, and aliases the result back to RM20101 for the outer query. excludeFullyPaid
        /// keeps rows with CURTRXAM &gt; 0. excludeUnpostedAppliedCredits removes types 7, 8 and 9.
        /// </summary>
        public static string GetReceivablesDetailTableSql(DateTime agingDate, List<short> agingBuckets,
                                                          bool useDueDateForAging, bool excludeFullyPaid,
                                                          bool excludeUnpostedAppliedCredits)
        {
            var sql = "from (select ";
            short bucketStart = 0, fieldNumber = 1;
            foreach (var bucketEnd in agingBuckets)
            {
                sql += GetReceivablesAgingBucketSql(agingDate, useDueDateForAging, bucketStart, bucketEnd);
                sql += String.Format(" as 'AgingBucket{0}', ", fieldNumber);
                bucketStart = bucketEnd;
                bucketStart++;
                fieldNumber++;
            }
            sql += "* from RM20101) RM20101 where " + GetDateRestriction(agingDate, useDueDateForAging);
            if (excludeFullyPaid)
            {
                sql += " and CURTRXAM > 0";
            }
            if (excludeUnpostedAppliedCredits)
            {
                sql += " and RMDTYPAL not in (7,8,9)";
            }
            return sql;
        }

        /// <summary>
        /// Returns a complete SELECT of apply records whose target document number matches an
        /// RM20101 document that passes the same date restriction and optional CURTRXAM filter as
        /// the detail query. The type exclusion is not repeated here.
        /// </summary>
        public static string GetReceivablesApplyTableSql(DateTime agingDate, bool useDueDateForAging,
                                                         bool excludeFullyPaid)
        {
            var sql =
                "select rtrim(APTODCNM) as 'Document Number', rtrim(APFRDCNM) as 'Apply Document Number', APPTOAMT as 'Apply Amount' ";
            sql += " from RM20201 where APTODCNM in (select DOCNUMBR from RM20101 where ";
            sql += GetDateRestriction(agingDate, useDueDateForAging);
            if (excludeFullyPaid)
            {
                sql += " and CURTRXAM > 0";
            }
            sql += ")";
            return sql;
        }

        /// <summary>
        /// Payables header keyed by PM00200. It has no NOLOCK hint and no salesperson or territory
        /// joins.
        /// </summary>
        public static string GetPayablesHeaderTableSql(DateTime agingDate, List<short> agingBuckets,
                                                       bool useDueDateForAging)
        {
            short bucketStart = 0, fieldNumber = 1;
            var sql = " from PM00200 left join ";
            // Balance here sums raw CURTRXAM, negating types 4, 5 and 6. The bucket sums, by
            // contrast, use dbo.svGetPmAgingBalance for non-negated types.
            sql +=
                "(select VENDORID, sum(case when DOCTYPE in (4,5,6) then -CURTRXAM else CURTRXAM end) as Balance ";
            foreach (var bucketEnd in agingBuckets)
            {
                sql += String.Format(", AgingBucket{0} = sum(", fieldNumber);
                sql += String.Format(GetPayablesAgingBucketSql(agingDate, useDueDateForAging, bucketStart, bucketEnd),
                                     SqlHelper.FormatDate(agingDate), bucketStart, bucketEnd);
                sql += ")";
                bucketStart = bucketEnd;
                bucketStart++;
                fieldNumber++;
            }
            sql += "from PM20000 where ";
            sql += GetDateRestriction(agingDate, useDueDateForAging);
            sql += " group by VENDORID) Amounts ";
            sql += "on PM00200.VENDORID = Amounts.VENDORID ";
            return sql;
        }

        /// <summary>
        /// Mirrors the receivables detail builder. It has no type exclusion flag, but it does have
        /// a vendor filter.
        /// </summary>
        public static string GetPayablesDetailTableSql(DateTime agingDate, List<short> agingBuckets,
                                                       bool useDueDateForAging, bool excludeFullyPaid)
        {
            var sql = "from (select ";
            short bucketStart = 0, fieldNumber = 1;
            foreach (var bucketEnd in agingBuckets)
            {
                sql += GetPayablesAgingBucketSql(agingDate, useDueDateForAging, bucketStart, bucketEnd);
                sql += String.Format(" as 'AgingBucket{0}', ", fieldNumber);
                bucketStart = bucketEnd;
                bucketStart++;
                fieldNumber++;
            }
            sql += "* from PM20000) PM20000 where " + GetDateRestriction(agingDate, useDueDateForAging);
            // Limits detail rows to vendors present in PM00200, the table the payables header is
            // built from.
            sql += " and PM20000.VENDORID in (select VENDORID from PM00200)";
            if (excludeFullyPaid)
            {
                sql += " and CURTRXAM > 0";
            }
            return sql;
        }
    }
}
