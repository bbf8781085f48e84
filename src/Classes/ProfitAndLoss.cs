namespace SmartView.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    class ProfitAndLoss
    {
        /// <summary>
        /// Returns a FROM source that the caller follows with " group by ACTINDX". Without unposted
        /// entries it is GL20000 plus a where clause. With them it is a derived table that also
        /// takes GL10001 rows joined to GL10000, and alias keeps those derived-table names distinct
        /// when this is used several times in one query. Either way the end date is excluded.
        /// </summary>
        public static string GetTransactionTableSql(DateTime startDate, DateTime endDate, bool includeUnposted, string alias)
        {
            if (!includeUnposted)
            {
                return string.Format("GL20000 where TRXDATE >= {0} and TRXDATE < {1}", SqlHelper.FormatDate(startDate), SqlHelper.FormatDate(endDate));
            }
            else
            {
                return string.Format(
                    @"(select * from (select ACTINDX, CRDTAMNT, DEBITAMT from GL20000 where TRXDATE >= {0} and TRXDATE < {1}) Posted{2} union all " +
                    @"(select ACTINDX, CRDTAMNT, DEBITAMT from GL10001 inner join GL10000 on GL10001.JRNENTRY = GL10000.JRNENTRY " +
                    @"where TRXDATE >= {0} and TRXDATE < {1})) All{2} ",
                    SqlHelper.FormatDate(startDate),
                    SqlHelper.FormatDate(endDate),
                    alias
                );
            }
        }

        /// <summary>
        /// Builds one group of Period and YTD columns per start date, plus Budget columns when
        /// budgetId is not empty. Start dates must be ascending: period N runs from start N to
        /// start N+1 (that day excluded), and the last period runs to endDate (included). For starts
        /// A, B, C, Period2 covers B to C, Period3 covers C to endDate, and Period2YTD covers A to C.
        /// </summary>
        public static string GetProfitAndLossSql(
            short numberOfSegments,
            DateTime[] periodStartDate,
            DateTime endDate,
            bool includeZeroBalances,
            bool includeUnposted,
            string budgetId,
            List<int> groupByLevels)
        {
            int numCols = periodStartDate.GetLength(0);
            // No periods gives an empty string, not a runnable query.
            if (numCols == 0)
            {
                return string.Empty;
            }

            string sql = @"select GL00102.ACCATDSC as Category, GL00100.ACTDESCR as AccountDesc, ";

            for (int column = 1; column <= numCols; column++)
            {
                sql += string.Format("isnull(Period{0}.Credits, 0) as Period{0}Credits, isnull(Period{0}.Debits, 0) as Period{0}Debits, ", column);
                // Balance is credits minus debits. When TPCLBLNC is 0 the sign flips to debits
                // minus credits.
                sql += string.Format("Period{0}Balance = case TPCLBLNC when 0 then isnull(-Period{0}.Balance, 0) else isnull(Period{0}.Balance, 0) end, ", column);
                // Period1 already starts at the first start date, so its YTD reuses Period1 and no
                // Period1YTD join is built.
                if (column == 1)
                {
                    sql += string.Format("Period{0}YTD = case TPCLBLNC when 0 then isnull(-Period{0}.Balance, 0) else isnull(Period{0}.Balance, 0) end, ", column);
                }
                else
                {
                    sql += string.Format("Period{0}YTD = case TPCLBLNC when 0 then isnull(-Period{0}YTD.Balance, 0) else isnull(Period{0}YTD.Balance, 0) end, ", column);
                }
            }

            if (budgetId != string.Empty)
            {
                for (int column = 1; column <= numCols; column++)
                {
                    // Budget amounts use the opposite sign rule from actuals: they are kept as
                    // stored when TPCLBLNC is 0 and negated otherwise.
                    sql += string.Format("Budget{0}Balance = case TPCLBLNC when 0 then isnull(Budget{0}.Balance, 0) else isnull(-Budget{0}.Balance, 0) end, ", column);
                    if (column == 1)
                    {
                        sql += string.Format("Budget{0}YTD = case TPCLBLNC when 0 then isnull(Budget{0}.Balance, 0) else isnull(-Budget{0}.Balance, 0) end, ", column);
                    }
                    else
                    {
                        sql += string.Format("Budget{0}YTD = case TPCLBLNC when 0 then isnull(Budget{0}YTD.Balance, 0) else isnull(-Budget{0}YTD.Balance, 0) end, ", column);
                    }
                }
            }

            for (short segmentNumber = 1; segmentNumber <= numberOfSegments; segmentNumber++)
            {
                sql += string.Format("GL00100.ACTNUMBR_{0} as Segment{0}, isnull(Segment{0}_Desc, '') as Segment{0}_Desc, ", segmentNumber);
            }

            // This is the only select fragment without a trailing comma, so it must stay last
            // before "from".
            sql += @"GL00100.ACTINDX as AccountIndex, GL00105.ACTNUMST as AccountNumber, GL00100.ACTALIAS as AccountAlias ";

            sql += @"from GL00100 inner join GL00102 on GL00100.ACCATNUM = GL00102.ACCATNUM inner join GL00105 on GL00100.ACTINDX = GL00105.ACTINDX ";

            for (short segmentNumber = 1; segmentNumber <= numberOfSegments; segmentNumber++)
            {
                sql += string.Format("left join (select SGMNTID, DSCRIPTN as Segment{0}_Desc from GL40200 where SGMTNUMB = {0}) Segment{0} on GL00100.ACTNUMBR_{0} = Segment{0}.SGMNTID ", segmentNumber);
            }

            // Columns 1 to N-1 end at the next start date. Column N is joined separately below so
            // it can take endDate in.
            for (int column = 1; column < numCols; column++)
            {
                sql += @"left join (select ACTINDX, sum(CRDTAMNT) as Credits, sum(DEBITAMT) as Debits, sum(CRDTAMNT) - sum(DEBITAMT) as Balance from ";
                sql += GetTransactionTableSql(periodStartDate[column - 1], periodStartDate[column], includeUnposted, string.Format("Trx{0}", column));
                sql += string.Format(" group by ACTINDX) Period{0} on GL00100.ACTINDX = Period{0}.ACTINDX ", column);
            }

            sql += @"left join (select ACTINDX, sum(CRDTAMNT) as Credits, sum(DEBITAMT) as Debits, sum(CRDTAMNT) - sum(DEBITAMT) as Balance from ";
            sql += GetTransactionTableSql(periodStartDate[numCols - 1], endDate.AddDays(1), includeUnposted, string.Format("Trx{0}", numCols));
            sql += string.Format(" group by ACTINDX) Period{0} on GL00100.ACTINDX = Period{0}.ACTINDX ", numCols);

            // YTD joins for columns 2 to N-1 run from the first start date to the next column's
            // start. Column N's YTD runs to endDate, that day included.
            for (int column = 2; column < numCols; column++)
            {
                sql += @"left join (select ACTINDX, sum(CRDTAMNT) as Credits, sum(DEBITAMT) as Debits, sum(CRDTAMNT) - sum(DEBITAMT) as Balance from ";
                sql += GetTransactionTableSql(periodStartDate[0], periodStartDate[column], includeUnposted, string.Format("YTD{0}", column));
                sql += string.Format(" group by ACTINDX) Period{0}YTD on GL00100.ACTINDX = Period{0}YTD.ACTINDX ", column);
            }

            sql += @"left join (select ACTINDX, sum(CRDTAMNT) as Credits, sum(DEBITAMT) as Debits, sum(CRDTAMNT) - sum(DEBITAMT) as Balance from ";
            sql += GetTransactionTableSql(periodStartDate[0], endDate.AddDays(1), includeUnposted, string.Format("YTD{0}", numCols));
            sql += string.Format(" group by ACTINDX) Period{0}YTD on GL00100.ACTINDX = Period{0}YTD.ACTINDX ", numCols);

            if (budgetId != string.Empty)
            {
                for (int column = 1; column <= numCols; column++)
                {
                    // Budget column N reads PERIODID N, so the start dates must line up with the
                    // budget's period numbering.
                    sql += string.Format("left join (select ACTINDX, BUDGETAMT as Balance from GL00201 where BUDGETID = {0} ", SqlHelper.FormatString(budgetId));
                    sql += string.Format("and PERIODID = {0}) Budget{0} on GL00100.ACTINDX = Budget{0}.ACTINDX ", column);
                }

                // Sums budget periods 1 to N. Column 1 has no Budget1YTD join because Budget1
                // serves as its YTD.
                for (int column = 2; column <= numCols; column++)
                {
                    sql += string.Format("left join (select ACTINDX, sum(BUDGETAMT) as Balance from GL00201 where BUDGETID = {0} ", SqlHelper.FormatString(budgetId));
                    sql += string.Format("and PERIODID <= {0} group by ACTINDX) Budget{0}YTD on GL00100.ACTINDX = Budget{0}YTD.ACTINDX ", column);
                }
            }

            sql += @"where ACCTTYPE = 1 and ACTIVE = 1 and PSTNGTYP = 1 ";

            if (!includeZeroBalances)
            {
                // This filters on the final YTD join. Accounts with no rows there have a null
                // balance, which fails "<> 0", so they are dropped too.
                sql += string.Format("and Period{0}YTD.Balance <> 0 ", numCols);
            }

            sql += @"order by GL00102.ACCATNUM, ";

            // Each level adds its segment as a sort key, in list order, between category and
            // description. An empty list sorts by category, then description.
            sql = groupByLevels.Aggregate(sql, (current, levelNumber) => current + string.Format("GL00100.ACTNUMBR_{0}, ", levelNumber));

            sql += @"GL00100.ACTDESCR";

            return sql;
        }
    }
}
