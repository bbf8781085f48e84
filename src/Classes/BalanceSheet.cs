/*
 * Builds the T-SQL text of a balance sheet: one row per general ledger account with its category,
 * segment values and descriptions, period credits and debits, and opening and closing balances.
 * Three placeholders stay in the text until one final String.Format: {0} and {1} for the formatted
 * start and end dates, and {2} for text put before every table name.
 */
using System;

namespace SmartView.Classes
{
	/// <summary>
	/// SQL for balance sheet.
	/// </summary>
	internal class BalanceSheet
	{
		/// <summary>
		/// An empty company leaves table names unprefixed and adds the ORDER BY.
		/// </summary>
		public static string GetBalanceSheetSql(short numberOfSegments, DateTime startDate, DateTime endDate, 
                                                bool includeZeroBalances, bool includeNoActivity, bool includeUnposted)
		{
            return GetBalanceSheetSql(numberOfSegments, startDate, endDate, includeZeroBalances, includeNoActivity, includeUnposted, string.Empty);
		}

        public static string GetBalanceSheetSql(short numberOfSegments, DateTime startDate, DateTime endDate, 
                                                bool includeZeroBalances, bool includeNoActivity, bool includeUnposted, 
                                                string company)
        {

            string sqlText = "select GL00100.TPCLBLNC, GL00102.ACCATNUM, AccountType = case TPCLBLNC when 0 then 'Assets' else 'Liabilities' end, GL00102.ACCATDSC as Category, ";
			sqlText += "GL00100.ACTINDX as AccountIndex, GL00105.ACTNUMST as AccountNumber, GL00100.ACTDESCR as AccountDesc, GL00100.ACTALIAS as AccountAlias, ";

			// numberOfSegments 2 adds Segment1, Segment1_Desc, Segment2 and Segment2_Desc; 0 adds
			// none.
			for (short segCounter = 1; segCounter <= numberOfSegments; segCounter++)
				sqlText += String.Format("GL00100.ACTNUMBR_{0} as Segment{0}, isnull(Segment{0}_Desc, '') as Segment{0}_Desc, ", segCounter);

			sqlText += "isnull(TotalCredits, 0) as TotalCredits, isnull(TotalDebits, 0) as TotalDebits, ";
            // Balance is credits minus debits, so TPCLBLNC 0 negates it. Example: opening debits
            // 100 give Balance -100 and OpeningBalance 100; period debits 50 and credits 20 give
            // Diff -30 and ClosingBalance 100 - (-30) = 130.
            sqlText += "OpeningBalance = case TPCLBLNC when 0 then isnull(-Opening.Balance, 0) else isnull(Opening.Balance, 0) end, ";
            sqlText += "ClosingBalance = case TPCLBLNC when 0 then isnull(-Opening.Balance, 0) - isnull(Period.Diff, 0) else isnull(Opening.Balance, 0) + isnull(Period.Diff, 0) end ";

			sqlText += "from {2}GL00100 inner join {2}GL00102 on GL00100.ACCATNUM = GL00102.ACCATNUM ";
			sqlText += "inner join {2}GL00105 on GL00100.ACTINDX = GL00105.ACTINDX ";

			for (short segCounter = 1; segCounter <= numberOfSegments; segCounter++)
            {
                // The table name is concatenated rather than formatted, so its {2} survives to the
                // final Format. The {0} in these lines is used up here by the segment number.
                sqlText += String.Format("left join (select SGMNTID, DSCRIPTN as Segment{0}_Desc from", segCounter);
                sqlText += " {2}GL40200 ";
                sqlText += String.Format("where SGMTNUMB = {0}) Segment{0} on GL00100.ACTNUMBR_{0} = Segment{0}.SGMNTID ", segCounter);
            }
			
			sqlText += "left join (select ACTINDX, sum(CRDTAMNT) as TotalCredits, sum(DEBITAMT) as TotalDebits, sum(CRDTAMNT) - sum(DEBITAMT) as Diff from ";

            // Period activity then also includes GL10001 lines joined to their GL10000 header in
            // the date range; opening balances still read GL20000 only.
            if (includeUnposted)
            {
                sqlText += "(select * from (select ACTINDX, CRDTAMNT, DEBITAMT from {2}GL20000 where TRXDATE >= {0} and TRXDATE <= {1}) PostedTrx union all ";
			    sqlText += "(select ACTINDX, CRDTAMNT, DEBITAMT from {2}GL10001 inner join {2}GL10000 on GL10001.JRNENTRY = GL10000.JRNENTRY ";
                sqlText += "where TRXDATE >= {0} and TRXDATE <= {1})) AllTrx ";
            }
            else
                sqlText += "{2}GL20000 where TRXDATE >= {0} and TRXDATE <= {1} ";
			
						
			sqlText += "group by ACTINDX) Period on GL00100.ACTINDX = Period.ACTINDX ";

			sqlText += "left join (select ACTINDX, sum(CRDTAMNT) - sum(DEBITAMT) as Balance from {2}GL20000 where TRXDATE < {0} group by ACTINDX) Opening on GL00100.ACTINDX = Opening.ACTINDX ";
			
			sqlText += "where ACCTTYPE = 1 and ACTIVE = 1 and PSTNGTYP = 0 ";

			// A missing opening balance or period activity counts as zero.
			if (!includeZeroBalances)
				sqlText += "and (isnull(Opening.Balance, 0) + isnull(Period.Diff, 0)) <> 0 ";

			// With no Period row this sum is NULL, and NULL <> 0 is not true, so accounts with no
			// lines in the range drop out.
			if (!includeNoActivity)
				sqlText += "and (abs(Period.TotalCredits) + abs(Period.TotalDebits)) <> 0 ";

            if (company == string.Empty)
            {
                sqlText += "order by GL00100.TPCLBLNC, GL00102.ACCATNUM";
                for (short segCounter = 1; segCounter <= numberOfSegments; segCounter++)
                    sqlText += String.Format(", GL00100.ACTNUMBR_{0}", segCounter);
            }

			sqlText = String.Format(sqlText, SqlHelper.FormatDate(startDate), SqlHelper.FormatDate(endDate), company);

            return sqlText;
        }
	}
}
