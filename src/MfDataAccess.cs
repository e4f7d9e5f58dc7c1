/*
 * Reads monitoring data and manages user accounts in a SQL Server database, using the
 * "MfConnectionString" connection string from AppConfig. MRAccess and CFRAccess work in two
 * stages: a grouping query picks which stations (and points) have rows in the time range, then one
 * detail query per group fills entity objects. SystemUserAccess runs single insert, update, delete
 * and select statements against UserManage. Each method builds and disposes its own connection,
 * and no state is shared between calls. getMR and GetCFR2 catch every exception and return what
 * they have gathered so far, while the other methods let exceptions reach the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IXVOTEC.MfMis.MfEntityModel;
using System.Data.SqlClient;
using System.Data;
using IXVOTEC.MfMis.MfFrame; 

namespace IXVOTEC.MfMis.MfDataAccess
{
    /// <summary>
    /// 读取MR数据操作类
    /// </summary>
    public class MRAccess
    {
        /// <summary>
        /// 获取MR数据
        /// </summary>
        /// <param name="startime">查询开始时间</param>
        /// <param name="endtime">查询结束时间</param>
        /// <param name="fznoAndpointNo">分站号和测点号</param>
        /// <param name="address">所在地点</param>
        /// <param name="startno">希望查询的最小测点号</param>
        /// <param name="endno">希望查询的最大测点号</param>
        /// <param name="QueryErro">是否查询错误</param>
        /// <returns></returns>
        public Dictionary<string, Hashtable> getMR(DateTime startime, DateTime endtime, string fznoAndpointNo, string address, int startno, int endno, bool QueryErro)
        {
            // Result map from "FzNo-PointNo" to a Hashtable holding that point's readings; it
            // stays empty when nothing matches or the first query fails.
            Dictionary<string, Hashtable> mrData = new Dictionary<string, Hashtable>();
            try
            {
                // The connection is never opened here; each SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again afterwards.
                SqlConnection sqlconnect = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
                try
                {
                    string strSql = "";
                    string[] fznoAndpointNoArray = new string[2];
                    // The selection string holds the station number at characters 1-2 and the
                    // point number at characters 3-4, e.g. "X0312" splits into "03" and "12".
                    // These are spliced into the SQL as numbers.
                    fznoAndpointNoArray[0] = fznoAndpointNo.Substring(1, 2);
                    fznoAndpointNoArray[1] = fznoAndpointNo.Substring(3, 2);
                    // The ---全部--- text is the sentinel for "no filter"; it is compared as an
                    // exact string for both the station/point and the address selections.
                    if (fznoAndpointNo.Equals("---全部---") == true)
                    {
                        if (address.Equals("---全部---") == true)//按时间查询全部分站和测点数据
                        {
                            // Readings live in one table per day, named MR_ plus the zero-padded
                            // start date, so only the start day's table is searched even when the
                            // range spans midnight. Rows are counted per station and point and
                            // limited to points from startno to endno inclusive.
                            strSql = "select FzNo,PointNo,name,addre,count(runstate)as cishu from MR_" + startime.Year.ToString() + startime.Month.ToString("00") + startime.Day.ToString("00") +
                                " Where savet>=' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and PointNo<=" + endno + " and PointNo>=" + startno + "   group by FzNo,PointNo,name,addre order by fzno , pointno";
                        }
                        else//按时间和地点查询 全部分站和测点
                        {
                            // Same as the previous query, but the address is passed as the @Addre
                            // parameter rather than being concatenated.
                            strSql = "select FzNo,PointNo,name,addre,count(runstate)as cishu from MR_" + startime.Year.ToString() + startime.Month.ToString("00") + startime.Day.ToString("00") +
                              " Where savet>=' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and PointNo<=" + endno + " and PointNo>=" + startno + " and Addre=@Addre group by FzNo,PointNo,name,addre order by fzno , pointno";

                        }
                    }
                    else
                    {
                        // An empty selection ends the call with the still-empty result map.
                        if (fznoAndpointNo == "")
                            return mrData;
                        else
                        {
                            if (address.Equals("---全部---") == true)//按时间和测点好查询全部地点
                            {
                                // ToString("yyyyMMdd") gives the same table name as the
                                // Year/Month/Day concatenation used in the other branches.
                                strSql = "select FzNo,PointNo,name,addre,count(runstate)as cishu  from  MR_" + startime.ToString("yyyyMMdd") +
                                              " Where savet>=' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo="
                                              + fznoAndpointNoArray[0] + " and PointNo=" + fznoAndpointNoArray[1] + " group by FzNo,PointNo,name,addre";
                            }
                            else//按时间、测点和地点查询
                            {
                                strSql = "select FzNo,PointNo,name,addre,count(runstate)as cishu  from MR_" + startime.Year.ToString() + startime.Month.ToString("00") + startime.Day.ToString("00") +
                                    " Where savet>=' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "'  and FzNo="
                                    + fznoAndpointNoArray[0] + " and PointNo=" + fznoAndpointNoArray[1] + " and Addre=@Addre group by FzNo,PointNo,name,addre";
                            }
                        }

                    }
                    // Every branch's SQL feeds this one adapter; the first-stage result has one
                    // row per station/point/name/address group.
                    SqlDataAdapter sqlda = new SqlDataAdapter(strSql, sqlconnect);
                    // @Addre is added in every branch, but only the queries built with an address
                    // filter refer to it.
                    sqlda.SelectCommand.Parameters.AddWithValue("@Addre", address);
                    DataTable dt = new DataTable();//分站+测点表，供给下面查询时间段数据用
                    sqlda.Fill(dt);
                    // Each grouped row drives one detail query, so the number of round trips grows
                    // with the number of matching points.
                    foreach (DataRow row in dt.Rows)
                    {
                        DateTime savetEnd;
                        // The closing boundary time is capped at the current time, so for a range
                        // that ends in the future the last row is stamped with the moment of the
                        // query instead of endtime.
                        if (System.DateTime.Now < endtime)
                        {
                            savetEnd = System.DateTime.Now;
                        }
                        else
                        {
                            savetEnd = endtime;
                        }
                        // With QueryErro set, the detail query also merges in station fault
                        // records and "启动监控" log entries, and adds boundary rows at both ends of
                        // the range.
                        if (QueryErro)
                        {
                            // Three parts are combined with UNION. Part a takes the earliest row
                            // among the readings, the faults for this point or point 0, and the
                            // log entries, and stamps it with startime as savet2. Part b takes the
                            // latest such row and stamps it with savetEnd. Part c returns every
                            // row with its own time. Fault and log rows carry v = -1. The outer
                            // filter keeps only rows whose pointno is above zero and sorts by
                            // savet2. Unlike the other queries, this one reads the day table named
                            // after endtime.
                            strSql = "select * from(select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v, savet2  from (select top 1 fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v,savet,'" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' as savet2 from  (select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v,savet  from MR_" + endtime.ToString("yyyyMMdd") +
                                " Where (savet>='" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=  " + row["fzno"] + " and PointNo=" + row["PointNo"] +
                                " ) union select fzno,pointno, Name, unit, Addre,'' as ArmType,'' as ArmRange,'' as CutRange,'' as Runstate, '-1' as v,faulttime as savet from fzrunfault where faulttime>='" + startime.ToString("yyyy-MM-dd HH:mm:ss")
                                + "' and faulttime<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and fzno=" + row["fzno"] + " and  (PointNo=0 or  PointNo=" + row["PointNo"] +
                                @" ) union select " + row["FzNo"] + @" as fzno, '' as pointno,'' as Name,'' as unit,'' as Addre,'' as ArmType,'' as ArmRange,'' as CutRange,'' as Runstate,'-1' as v,logtime as savet  from log  Where (logtime>=' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and logtime<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "') and (logcontent='启动监控') ) aa  order by savet asc  ) a union "
                                    + "select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v, savet2  from ( select top 1 fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v,savet,'" + savetEnd.ToString("yyyy-MM-dd HH:mm:ss") + "'  as savet2 from  (select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v,savet  from MR_" + endtime.ToString("yyyyMMdd") +
                                " Where (savet>='" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=  " + row["fzno"] + " and PointNo=" + row["PointNo"] +
                                " ) union select fzno,pointno, Name, unit, Addre,'' as ArmType,'' as ArmRange,'' as CutRange,'' as Runstate, '-1' as v,faulttime as savet from fzrunfault where faulttime>='" + startime.ToString("yyyy-MM-dd HH:mm:ss")
                                + "' and faulttime<=' " + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and fzno= " + row["fzno"] + "  and  (PointNo=0 or  PointNo=" + row["PointNo"] +
                                @"  ) union select  " + row["fzno"] + @" as fzno, '' as pointno,'' as Name,'' as unit,'' as Addre,'' as ArmType,'' as ArmRange,'' as CutRange,'' as Runstate,'-1' as v,logtime as savet  from log  Where (logtime>='" + startime.ToString("yyyy-MM-dd HH:mm:ss")
                                + "'and logtime<=' " + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "') and ( logcontent='启动监控') ) bb  order by savet desc ) b union "
                                    + @"select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v,savet as savet2  from(select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v,savet ,'' as savet2  from MR_" + endtime.ToString("yyyyMMdd") +
                                " Where (savet>=' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and savet<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=  " + row["fzno"] + " and PointNo=" + row["PointNo"] +
                                @"  ) union select fzno,pointno, Name, unit, Addre,'' as ArmType,'' as ArmRange,'' as CutRange,'' as Runstate, '-1' as v,faulttime as savet2,'' as savet from fzrunfault where  faulttime>='" + startime.ToString("yyyy-MM-dd HH:mm:ss")
                                + "' and faulttime<=' " + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and fzno= " + row["fzno"] + "  and  (PointNo=0 or  PointNo=" + row["PointNo"] +
                                @"  ) union select  " + row["fzno"] + " as fzno, '' as pointno,'' as Name,'' as unit,'' as Addre,'' as ArmType,'' as ArmRange,'' as CutRange,'' as Runstate,'-1' as v,logtime as savet ,'' as savet2 from log  Where (logtime>='" + startime.ToString("yyyy-MM-dd HH:mm:ss")
                                + "'and logtime<=' " + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "') and ( logcontent='启动监控') ) as c)  cc where pointno>0 order by savet2 ";
                        }
                        else
                        {
                            // Without QueryErro only the plain readings are read, and savet is
                            // aliased to savet2 so the row-mapping code below works for both query
                            // shapes.
                            strSql = "select fzno,pointno,Name,unit,Addre, ArmType,ArmRange,CutRange,Runstate,v, savet as savet2 from MR_" + startime.Year.ToString() + startime.Month.ToString("00") + startime.Day.ToString("00") +
                                       " Where savet between' " + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "'  and FzNo=" + row["fzno"] + " and PointNo=" + row["PointNo"] + " ";

                        }
                        // Each point gets a new adapter on the same connection, and Fill opens and
                        // closes the connection again for every query.
                        SqlDataAdapter sqlda2 = new SqlDataAdapter(strSql, sqlconnect);
                        DataTable MRTable = new DataTable();//记录查询出的测点的数据
                        sqlda2.Fill(MRTable);
                        List<MR> mrInformation = new List<MR>();
                        Hashtable hsMr = new Hashtable();
                        // Points whose detail query returns no rows get no entry in the result map
                        // at all.
                        if (MRTable.Rows.Count > 0)
                        {
                            foreach (DataRow dr in MRTable.Rows)
                            {
                                // ArmType, ArmRange, CutRange, V and Runstate fall back to 0 when
                                // the column is DBNull. savet2 is parsed as a DateTime, which
                                // covers both real timestamps and the formatted boundary strings
                                // from the QueryErro query.
                                MR ms = new MR(Convert.ToInt32(dr["FzNo"] ?? 0), Convert.ToInt32(dr["PointNo"] ?? 0), Convert.ToString(dr["Name"] ?? ""), Convert.ToString(dr["unit"] ?? ""),
                                    Convert.ToString(dr["Addre"] ?? ""), Convert.ToInt16(Convert.IsDBNull(dr["ArmType"]) ? 0 : dr["ArmType"]), Convert.ToSingle(Convert.IsDBNull(dr["ArmRange"]) ? 0 : dr["ArmRange"]), Convert.ToSingle(Convert.IsDBNull(dr["CutRange"]) ? 0 : dr["CutRange"]),
                                    Convert.ToSingle(Convert.IsDBNull(dr["V"]) ? 0 : dr["V"]), Convert.ToInt32(Convert.IsDBNull(dr["Runstate"]) ? 0 : dr["Runstate"]), Convert.ToDateTime(dr["savet2"]));
                                mrInformation.Add(ms);
                            }
                            // Each point's Hashtable holds exactly one entry, the reading list
                            // under the key "MC".
                            string key = "MC";
                            hsMr.Add(key, mrInformation);
                            // The key joins the numbers as SQL returns them, e.g. station 3 and
                            // point 12 give "3-12". The indexer replaces an existing entry instead
                            // of throwing on a duplicate key.
                            mrData[row["FzNo"].ToString() + "-" + row["PointNo"].ToString()] = hsMr;
                        }
                    }
                }
                finally
                {
                    if (sqlconnect != null)
                    {
                        // Runs on both normal and early exits, including the return for an empty
                        // selection.
                        sqlconnect.Dispose();
                    }
                }
            }
            catch
            {
            }
            // After an exception in either stage this still returns the entries added before the
            // failure, so callers cannot tell a partial result from a complete one.
            return mrData;
        }
    }
    /// <summary>
    /// 读取执行机构数据操作类
    /// </summary>
    public class CFRAccess
    {
        /// <summary>
        /// 获取执行机构数据
        /// </summary>
        /// <param name="startime">开始时间</param>
        /// <param name="endtime">结束时间</param>
        /// <param name="fzno"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public List<CF_R> GetCFR(DateTime startime, DateTime endtime, string fzno, string address)
        {
            // Filled with one CF_R per stored row across every selected station, in time order
            // within each station.
            List<CF_R> cfrList = new List<CF_R>();
            // An empty station selection returns an empty list before any connection is created.
            if (fzno == "")
            {
                return cfrList;
            }
            // This method has no catch, so SQL or parsing errors reach the caller after the
            // finally block disposes the connection.
            SqlConnection sqlconnect = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
            try
            {
                string strSql = "";
                // The first-stage queries only decide which FzNo values have rows in the range;
                // their CiShu count is not read afterwards.
                if (fzno.Equals("---全部---") == true)
                {
                    if (address.Equals("---全部---") == true)//全部时间地点查询
                    {
                        strSql = "select FzNo,Count(FzNo) CiShu  from CF_R    Where SaveT between '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' Group By FzNo";
                    }
                    else//全部时间指定地点查询
                    {
                        strSql = "select  FzNo,Count(FzNo) CiShu   from CF_R   Where SaveT between '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'and '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre Group By FzNo";

                    }
                }
                else
                {
                    if (address.Equals("---全部---") == true)//全部时间指定分站号
                    {
                        // The station number is taken from characters 1-2 of the selection, e.g.
                        // "X07..." gives 7. Non-numeric text makes Convert.ToInt16 throw, and that
                        // exception leaves the method.
                        strSql = "select  FzNo,Count(FzNo) CiShu   from CF_R  Where SaveT between '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and  '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=" + Convert.ToInt16(fzno.Substring(1, 2)) + " Group By FzNo";
                    }
                    else
                    {
                        strSql = "select  FzNo,Count(FzNo) CiShu   from CF_R   Where SaveT between '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "' and  '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and FzNo=" + Convert.ToInt16(fzno.Substring(1, 2)) + " Group By FzNo";
                    }
                }
                SqlDataAdapter sqlda = new SqlDataAdapter(strSql, sqlconnect);
                // Only the address-filtered queries use @Addre, which passes the address as a
                // parameter instead of putting it into the SQL text.
                sqlda.SelectCommand.Parameters.AddWithValue("@Addre", address);
                DataTable CFR = new DataTable();
                sqlda.Fill(CFR);
                foreach (DataRow row in CFR.Rows)
                {
                    // The detail query filters only by time and FzNo, so an address choice limits
                    // which stations are read but not which of their rows are returned.
                    strSql = "select  *   from CF_R   Where SaveT between '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'and '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and  FzNo=" + row["FzNo"] + " Order By SaveT ASC";
                    SqlDataAdapter sqlda2 = new SqlDataAdapter(strSql, sqlconnect);
                    DataTable records = new DataTable();
                    sqlda2.Fill(records);

                    foreach (DataRow row2 in records.Rows)
                    {
                        // F, P, T, C, Qms and Qps become 0.0 when DBNull, SaveT becomes
                        // DateTime.MinValue, and AddT becomes 0.
                        CF_R cfr = new CF_R(Convert.ToInt32(row2["FzNo"] ?? 0), Convert.ToString(row2["addre"] ?? ""),
                                            Convert.IsDBNull(row2["F"]) ? 0.0 : Convert.ToDouble(row2["F"]), Convert.IsDBNull(row2["P"]) ? 0.0 : Convert.ToDouble(row2["P"]),
                                            Convert.IsDBNull(row2["T"]) ? 0.0 : Convert.ToDouble(row2["T"]), Convert.IsDBNull(row2["C"]) ? 0.0 : Convert.ToDouble(row2["C"]),
                                            Convert.IsDBNull(row2["Qms"]) == true ? 0.0 : Convert.ToDouble(row2["Qms"]), Convert.IsDBNull(row2["Qps"]) == true ? 0.0 : Convert.ToDouble(row2["Qps"]),
                                            Convert.IsDBNull(row2["SaveT"]) == true ? DateTime.MinValue : Convert.ToDateTime(row2["SaveT"]),
                                            Convert.IsDBNull(row2["AddT"]) == true ? 0 : Convert.ToInt32(row2["AddT"]));
                        cfrList.Add(cfr);
                    }
                }
            }
            finally
            {
                if (sqlconnect != null)
                {
                    sqlconnect.Dispose();
                }
            }
            // Stations are read in the order the grouping query returns them, with no explicit
            // ordering.
            return cfrList;
        }
        /// <summary>
        /// 获取执行机构数据，用于生产率比较报表
        /// </summary>
        /// <param name="fzno"></param>
        /// <param name="address"></param>
        /// <param name="sTime"></param>
        /// <param name="eTime"></param>
        /// <returns></returns>
        public List<CF_R> GetCFR2(string fzno, string address, DateTime sTime, DateTime eTime)
        {
            // Filled with one summary CF_R per station/address pair that has rows in the range.
            List<CF_R> cfrList = new List<CF_R>();
            try
            {
                // Unlike GetCFR, this method catches every exception and returns the list built so
                // far.
                SqlConnection sqlconnect = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
                try
                {
                    // This return runs inside the inner try, so the finally block still disposes
                    // the connection that was just created.
                    if (fzno == "")
                        return cfrList;
                    string strSql = "";
                    if (fzno.Equals("---全部---") == true)
                    {
                        if (address.Equals("---全部---") == true)//全部时间地点查询
                        {
                            // Times are passed as @sTime and @eTime parameters, and grouping by
                            // both FzNo and Addre gives one row per station at each address.
                            strSql = "select FzNo,Addre,Count(FzNo) CiShu  from CF_R    Where SaveT between @sTime and @eTime Group By FzNo,Addre";
                        }
                        else//全部时间指定地点查询
                        {
                            strSql = "select  FzNo,Addre,Count(FzNo) CiShu   from CF_R   Where SaveT between @sTime and @eTime and Addre=@Addre Group By FzNo,Addre";

                        }
                    }
                    else
                    {
                        if (address.Equals("---全部---") == true)//全部时间指定分站号
                        {
                            // The station number comes from characters 1-2 of the selection,
                            // parsed the same way as in GetCFR.
                            strSql = "select  FzNo,Addre,Count(FzNo) CiShu   from CF_R  Where SaveT between @sTime and @eTime and FzNo=" + Convert.ToInt16(fzno.Substring(1, 2)) + " Group By FzNo,Addre";
                        }
                        else
                        {
                            strSql = "select  FzNo,Addre,Count(FzNo) CiShu   from CF_R   Where SaveT between @sTime and @eTime and Addre=@Addre and FzNo=" + Convert.ToInt16(fzno.Substring(1, 2)) + " Group By FzNo,Addre";
                        }
                    }
                    SqlDataAdapter sqlda = new SqlDataAdapter(strSql, sqlconnect);
                    sqlda.SelectCommand.Parameters.AddWithValue("@Addre", address);
                    // AddWithValue infers a datetime parameter from the DateTime value, so no date
                    // format string is involved.
                    sqlda.SelectCommand.Parameters.AddWithValue("@sTime", sTime);
                    sqlda.SelectCommand.Parameters.AddWithValue("@eTime", eTime);
                    DataTable CFR = new DataTable();
                    sqlda.Fill(CFR);
                    foreach (DataRow row in CFR.Rows)
                    {
                        // Qms, Qps and AddT are treated as running totals, and the change across
                        // the range is Max minus Min. For example, Qms readings of 120 at the
                        // start and 150 at the end give 30. An aggregate without GROUP BY returns
                        // exactly one row, with NULLs if nothing matches.
                        strSql = "select (Max(Qms)-Min(Qms)) as Qms ,(Max(Qps)-Min(Qps)) as Qps ,(Max(AddT)-Min(AddT)) as AddT ,Min(SaveT) as MinTime,Max(SaveT)  as MaxTime from CF_R   Where SaveT between @sTime and @eTime and FzNo=" + row["FzNo"] + " and Addre=@Addre";
                        SqlDataAdapter sqlda2 = new SqlDataAdapter(strSql, sqlconnect);
                        // Each group's own address is bound here instead of the caller's, so the
                        // ---全部--- selection still narrows each total to one address.
                        sqlda2.SelectCommand.Parameters.AddWithValue("@Addre", row["Addre"].ToString());
                        sqlda2.SelectCommand.Parameters.AddWithValue("@sTime", sTime);
                        sqlda2.SelectCommand.Parameters.AddWithValue("@eTime", eTime);
                        DataTable totals = new DataTable();
                        sqlda2.Fill(totals);
                        if (totals.Rows.Count > 0)
                        {
                            foreach (DataRow row2 in totals.Rows)
                            {
                                // F, P, T and C are set to 0 and SaveT to DateTime.MinValue,
                                // because only the totals are needed. NULL totals become 0.
                                CF_R cfr = new CF_R(Convert.ToInt32(row["FzNo"] ?? 0), Convert.ToString(row["addre"] ?? ""), 0, 0, 0, 0,
                                    Convert.IsDBNull(row2["Qms"]) == true ? 0.0 : Convert.ToDouble(row2["Qms"])
                                    , Convert.IsDBNull(row2["Qps"]) == true ? 0.0 : Convert.ToDouble(row2["Qps"])
                                    , DateTime.MinValue, Convert.IsDBNull(row2["AddT"]) == true ? 0 : Convert.ToInt32(row2["AddT"]));
                                // The range label is built from both times using the current
                                // culture's default DateTime format, joined by "--->".
                                cfr.DateString = sTime.ToString() + "--->" + eTime.ToString();
                                cfrList.Add(cfr);
                            }
                        }
                    }
                }
                finally
                {
                    if (sqlconnect != null)
                    {
                        sqlconnect.Dispose();
                    }
                }
            }
            catch
            {
            }
            // After an exception the list may hold only the pairs processed before the failure.
            return cfrList;

        }
    }
    /// <summary>
    /// 系统用户表的增删改查操作
    /// </summary>
    public class SystemUserAccess
    {
        public SystemUserAccess() { }
        /// <summary>
        /// 获取系统用户集
        /// </summary>
        /// <returns></returns>
        public IList GetUsers()
        {
            // Users are returned as UserManage objects in an untyped ArrayList.
            IList users = new ArrayList();

            SqlConnection sqlConnect = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
            try
            {
                // Every row and column of UserManage is read in one query, and Fill opens and
                // closes the connection.
                SqlDataAdapter sada = new SqlDataAdapter("select * from UserManage", sqlConnect);
                DataTable dataTable = new DataTable();
                sada.Fill(dataTable);
                if (dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // A row that fails to convert is skipped instead of ending the whole read.
                        // For example, a NULL id becomes "" through ToString, and
                        // Convert.ToInt32("") throws.
                        try
                        {
                            // The constructor takes id, UserName, LandName, mm and Ptype in that
                            // order, all read as text except id.
                            IXVOTEC.MfMis.MfFrame.UserManage user = new IXVOTEC.MfMis.MfFrame.UserManage(Convert.ToInt32(row["id"].ToString()), row["UserName"].ToString(), row["LandName"].ToString(), row["mm"].ToString(), row["Ptype"].ToString());
                            users.Add(user);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
            finally
            {
                if (sqlConnect != null)
                {
                    sqlConnect.Dispose();

                }
            }
            // An empty table gives an empty list. Errors from Fill itself are not caught and reach
            // the caller.
            return users;
        }

        /// <summary>
        /// 增加用户
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool AddUser(IXVOTEC.MfMis.MfFrame.UserManage user)
        {
            //执行插入语句并返回插入影响行数是否为1  

            SqlConnection sqlcon = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
            try
            {
                // Unlike the adapter-based reads, ExecuteNonQuery needs the connection opened
                // explicitly first.
                sqlcon.Open();
                SqlCommand sqlCmd = sqlcon.CreateCommand();
                // id is not in the column list, so its value is set by the database.
                sqlCmd.CommandText = "insert into UserManage(UserName,LandName,mm,Ptype) values(@UserName,@LandName,@mm,@Ptype)";
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // All four values are sent as NVarChar parameters, typed explicitly rather than
                // inferred.
                sqlCmd.Parameters.Add("@UserName", System.Data.SqlDbType.NVarChar).Value = user.UserName;
                sqlCmd.Parameters.Add("@LandName", System.Data.SqlDbType.NVarChar).Value = user.LandName;
                sqlCmd.Parameters.Add("@mm", System.Data.SqlDbType.NVarChar).Value = user.Mm;
                sqlCmd.Parameters.Add("@Ptype", System.Data.SqlDbType.NVarChar).Value = user.Ptype;
                // Success means exactly one row was affected. Errors from Open or ExecuteNonQuery
                // propagate after the finally block.
                if (sqlCmd.ExecuteNonQuery() == 1)
                {
                    sqlcon.Close();
                    return true;
                }
                else
                {
                    sqlcon.Close();
                    return false;
                }
            }
            finally
            {
                if (sqlcon != null)
                {
                    // Dispose runs after the explicit Close on both return paths, and also when an
                    // exception is thrown.
                    sqlcon.Dispose();

                }
            }
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool UpdateUser(IXVOTEC.MfMis.MfFrame.UserManage user)
        {
            //执行更新语句并返回影响行数是否为1  

            SqlConnection sqlcon = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
            try
            {
                sqlcon.Open();
                SqlCommand sqlCmd = sqlcon.CreateCommand();
                sqlCmd.CommandText = "update UserManage set username=@UserName,landname=@LandName,mm=@mm,Ptype=@Ptype  where id=@Id";
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // A null property is sent as DBNull, which writes SQL NULL into that column.
                sqlCmd.Parameters.AddWithValue("@UserName", (object)user.UserName ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@LandName", (object)user.LandName ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@mm", (object)user.Mm ?? DBNull.Value);
                sqlCmd.Parameters.AddWithValue("@Ptype", (object)user.Ptype ?? DBNull.Value);
                // The row is picked only by id, and the other four columns are all overwritten.
                sqlCmd.Parameters.AddWithValue("@Id", user.Id);
                // Returns false when no row has that id.
                if (sqlCmd.ExecuteNonQuery() == 1)
                {
                    sqlcon.Close();
                    return true;
                }
                else
                {
                    sqlcon.Close();
                    return false;
                }
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Dispose();

                }
            }
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteUser(int id)
        {
            SqlConnection sqlcon = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
            try
            {
                sqlcon.Open();
                SqlCommand sqlCmd = sqlcon.CreateCommand();
                // The integer id is put in quotes, and SQL Server converts the text back to a
                // number when comparing it with id. DELETE without FROM is valid T-SQL.
                sqlCmd.CommandText = "Delete usermanage Where id ='" + id + "'";
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // Returns true only when exactly one row was deleted, so an id that does not exist
                // gives false.
                if (sqlCmd.ExecuteNonQuery() == 1)
                {
                    sqlcon.Close();
                    return true;
                }
                else
                {
                    sqlcon.Close();
                    return false;
                }
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Dispose();

                }
            }
        }
    }
}
