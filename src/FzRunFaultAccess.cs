/*
 * Reads fault records from the FzRunFault table for a time window, groups them for display, and
 * writes a handling note back to one record. Both read methods work the same way: a grouping query
 * counts faults per station (or per point), and a second query per group fetches that group's rows
 * newest first. Each fetched row becomes an FzRunFault with a duration text, and the durations and
 * unrecovered faults are totalled into a summary line used as a key. The selection string is
 * either "---全部---" for no filter or a code whose characters 1-2 give the station and 3-4 the
 * point. Each method builds its own connection from the MfConnectionString setting, so calls need
 * no particular order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
namespace IXVOTEC.MfMis.MfDataAccess
{
    /// <summary>
    /// Holds no fields; every method creates and disposes its own connection, so one instance can
    /// serve any number of calls.
    /// </summary>
    public class FzRunFaultAccess
    {
        /// <summary>
        /// 分站运行故障

        /// </summary>
        public Dictionary<string, Hashtable> GetFzData(DateTime startime, DateTime endtime, string fznoAndpointNo, string address)
        {
            // Each key is a summary line, and its value is a Hashtable whose only key is that same
            // line, mapped to the List<FzRunFault> for one station and address. Only station-level
            // faults, the rows with PointNo 0, are read.
            Dictionary<string, Hashtable> Hashtables = new Dictionary<string, Hashtable>();
            //连接数据库
            using (SqlConnection sqlConnection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                string sql = "";
                // 0-全部、!=0
                if (fznoAndpointNo == "") { return Hashtables; }
                // There are four SQL variants: station filter on or off, crossed with address
                // filter on or off. Only the address is a parameter. The times are written into
                // the text as yyyy-MM-dd HH:mm:ss, and both ends of the window are inclusive.
                if (fznoAndpointNo.Equals("---全部---"))
                {
                    if (address.Equals("---全部---"))
                    {
                        sql = "select fzno,  count(PointNo) as cishu ,addre from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and PointNo=0  group by FzNo ,addre order by fzno asc";
                    }
                    else
                    {
                        sql = "select fzno,  count(PointNo) as cishu,addre  from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and PointNo=0  group by addre,fzno order by fzno asc";
                    }
                }
                else
                {
                    // Characters 1-2 and 3-4 are parsed as integers, so "P0305" gives "3" and "5",
                    // and only the station number is used below. A code shorter than five
                    // characters, or with non-digits in those places, throws here.
                    string[] str = new string[2] { Convert.ToInt32(fznoAndpointNo.Substring(1, 2)).ToString(), Convert.ToInt32(fznoAndpointNo.Substring(3, 2)).ToString() };
                    if (address.Equals("---全部---"))
                    {
                        sql = "select fzno,  count(PointNo) as cishu ,addre from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=" + str[0] + "  and PointNo= 0   group by fzno,addre order by fzno asc";
                    }
                    else
                    {
                        sql = "select fzno,  count(PointNo) as cishu ,addre from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and FzNo=" + str[0] + "  and PointNo=0  group by fzno,addre";
                    }
                }

                SqlDataAdapter sda = new SqlDataAdapter(sql, sqlConnection);
                // @Addre is added even when the chosen text does not reference it, which SQL
                // Server accepts.
                sda.SelectCommand.Parameters.AddWithValue("@Addre", address);
                DataTable dt = new DataTable();
                // Fill opens the closed connection and closes it again, so each query below runs
                // on its own open.
                sda.Fill(dt);
                // Runs once per station-and-address group. The grouped count cishu goes into the
                // summary text, and the detail query below filters again on that group's station
                // and address.
                foreach (DataRow fz in dt.Rows)
                {
                    // Fetches the group's rows newest first within the same window. It passes the
                    // group's own Addre value so the detail rows match the grouped ones.
                    sql = "select * from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<= FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and fzno= " + fz["FzNo"].ToString() + " and PointNo=0  and addre=@Addre  order by FaultTime desc";
                    SqlDataAdapter sqlDa = new SqlDataAdapter(sql, sqlConnection);
                    sqlDa.SelectCommand.Parameters.AddWithValue("@Addre", fz["Addre"].ToString());
                    DataTable table = new DataTable();
                    sqlDa.Fill(table);
                    List<FzRunFault> FzRunFaults = new List<FzRunFault>();
                    Hashtable Table = new Hashtable();
                    // unr counts faults with no LiftfailureTime. downHour is a running total in
                    // seconds, not hours.
                    int unr = 0;
                    int downHour = 0;
                    if (table.Rows.Count > 0)
                    {
                        foreach (DataRow fzR in table.Rows)//故障#0
                        {
                            // A row that throws is left out of the list. Any seconds or
                            // unrecovered count added for it before the throw stay in the totals.
                            try
                            {
                                TimeSpan bh;
                                TimeSpan start = new TimeSpan(Convert.ToDateTime(fzR["FaultTime"]).Ticks);
                                // An open fault (no LiftfailureTime) runs until endtime, or until
                                // the current time if endtime lies in the future. Example: a fault
                                // at 08:00, endtime tomorrow and the time now 10:30 give 2h30m.
                                TimeSpan enTime = new TimeSpan((Convert.IsDBNull(fzR["LiftfailureTime"]) ? endtime > DateTime.Now ? DateTime.Now : endtime : Convert.ToDateTime(fzR["LiftfailureTime"])).Ticks);
                                // Duration() makes the span positive, so a lift time earlier than
                                // the fault time still adds time to the total.
                                bh = enTime.Subtract(start).Duration();
                                // Convert.ToInt32 rounds TotalSeconds to the nearest whole second
                                // before it is added.
                                downHour = downHour + Convert.ToInt32(bh.TotalSeconds);
                                if (Convert.IsDBNull(fzR["LiftfailureTime"])) { unr++; }

                                int FzNo = Convert.ToInt32((fzR["FzNo"] == null) ? 0 : fzR["FzNo"]);
                                string PointNo = "";
                                string Name = Convert.IsDBNull(fzR["Name"]) ? string.Empty : Convert.ToString(fzR["Name"]);
                                string Unit = Convert.IsDBNull(fzR["Unit"]) ? string.Empty : Convert.ToString(fzR["Unit"]);
                                string Addre = Convert.IsDBNull(fzR["Addre"]) ? string.Empty : Convert.ToString(fzR["Addre"]);
                                string FaultType = Convert.IsDBNull(fzR["FaultType"]) ? string.Empty : Convert.ToString(fzR["FaultType"]);
                                string SDescrib = Convert.IsDBNull(fzR["SDescrib"]) ? string.Empty : Convert.ToString(fzR["SDescrib"]);
                                DateTime FaultTime = Convert.IsDBNull(fzR["FaultTime"]) ? DateTime.MinValue : Convert.ToDateTime(fzR["FaultTime"]);
                                string LiftfailureTime = Convert.IsDBNull(fzR["LiftfailureTime"]) ? string.Empty : Convert.ToString(fzR["LiftfailureTime"]);
                                string Deal = Convert.IsDBNull(fzR["Deal"]) ? string.Empty : Convert.ToString(fzR["Deal"]);
                                // Station faults always get an empty PointNo. The duration text
                                // shows the whole hours, which can exceed 24, then minutes and
                                // seconds, each in two digits. Example: 27h 4m 9s gives
                                // "27时04分09秒".
                                FzRunFault fr = new FzRunFault(FzNo, PointNo, Name, Unit, Addre, FaultType, SDescrib, FaultTime, LiftfailureTime, Deal, ((int)bh.TotalHours).ToString("00") + "时" + bh.Minutes.ToString("00") + "分" + bh.Seconds.ToString("00") + "秒");

                                FzRunFaults.Add(fr);

                            }
                            catch { }
                        }

                    }//故障#0
                    // Turns the second total back into the same text form; 3725 seconds gives
                    // "01时02分05秒". The summary shows the station number, the grouped count, the
                    // total time and the unrecovered count.
                    TimeSpan lishu = new TimeSpan(0, 0, downHour);
                    string tt = fz["fzno"].ToString() + "号分站  通讯故障" + fz["cishu"].ToString() + "次，累计持续" + ((int)lishu.TotalHours).ToString("00") + "时" + lishu.Minutes.ToString("00") + "分" + lishu.Seconds.ToString("00") + "秒 。未恢复故障" + unr.ToString() + "次。";
                    // The same summary text is the key in both the inner Hashtable and the outer
                    // dictionary.
                    Table.Add(tt, FzRunFaults);
                    Hashtables.Add(tt, Table);
                }

            }//连接数据库

            return Hashtables;
        }
        /// <summary>
        /// 分站测点故障
        /// </summary>
        public Dictionary<string, Hashtable> GetFzPointData(DateTime startime, DateTime endtime, string fznoAndpointNo, string address)
        {
            // Each key is the station number as text. Its value is a Hashtable that maps one
            // summary line per faulted point of that station to that point's List<FzRunFault>.
            // Only point faults, the rows whose PointNo is not 0, are read.
            Dictionary<string, Hashtable> Hashtables = new Dictionary<string, Hashtable>();
            //连接数据库
            using (SqlConnection sqlConnection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                if (fznoAndpointNo == "") { return Hashtables; }

                string sql = "";
                // 0-全部、!=0
                if (fznoAndpointNo.Equals("---全部---"))
                {
                    if (address.Equals("---全部---"))
                    {
                        sql = "select fzno,  PointNo ,addre,  count(PointNo) as cishu  from FzRunFault   Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and PointNo!=0   group by FzNo, PointNo ,addre order by fzno,pointno asc";
                    }
                    else
                    {
                        sql = "select fzno,  PointNo ,addre,  count(PointNo) as cishu  from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and PointNo!=0 group by  PointNo ,addre,  fzno order by fzno,pointno asc";
                    }
                }
                else if (fznoAndpointNo.Substring(3, 2) == "00")
                {
                    if (address.Equals("---全部---"))
                    {
                        sql = "select fzno,  PointNo ,addre,  count(PointNo) as cishu  from FzRunFault   Where fzno=@FzNo and '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and PointNo!=0   group by FzNo,addre, PointNo order by fzno,pointno asc";
                    }
                    else
                    {
                        sql = "select fzno,  PointNo ,addre,  count(PointNo) as cishu  from FzRunFault  Where fzno=@FzNo and  '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and PointNo!=0 group by  PointNo ,addre,  fzno order by fzno,pointno asc";
                    }
                }
                else
                {
                    if (address.Equals("---全部---"))
                    {
                        sql = "select fzno, PointNo , addre,count(PointNo) as cishu  from FzRunFault   Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=@FzNo  and PointNo=@PointNo    group by addre, PointNo , fzno order by fzno , pointno asc";
                    }
                    else
                    {
                        sql = "select fzno, PointNo ,   count(PointNo) as cishu ,addre from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and FzNo=@FzNo  and PointNo=@PointNo  group by pointno ,fzno,addre order by fzno , pointno asc";
                    }
                }
                SqlDataAdapter sda = new SqlDataAdapter(sql, sqlConnection);
                sda.SelectCommand.Parameters.AddWithValue("@Addre", address);
                // The station and point are passed as their two-character text, such as "03" and
                // "05". With "---全部---" neither parameter exists, and no variant for that case
                // references them.
                if (!fznoAndpointNo.Equals("---全部---"))
                {
                    sda.SelectCommand.Parameters.AddWithValue("@FzNo", fznoAndpointNo.Substring(1, 2));
                    sda.SelectCommand.Parameters.AddWithValue("@PointNo", fznoAndpointNo.Substring(3, 2));
                }
                DataTable dt = new DataTable();
                sda.Fill(dt);
                foreach (DataRow point in dt.Rows)
                {

                    // Rows are read newest first, so the code below can use each fault's start
                    // time as the end time of the open fault before it.
                    sql = "select * from FzRunFault  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<= FaultTime and FaultTime <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "'and fzno= " + point["FzNo"].ToString() + " and pointNo=" + point["PointNo"].ToString() + " and addre=@Addre order by FaultTime desc ";
                    SqlDataAdapter sqlDa = new SqlDataAdapter(sql, sqlConnection);
                    sqlDa.SelectCommand.Parameters.AddWithValue("@Addre", point["addre"].ToString());
                    DataTable table = new DataTable();
                    sqlDa.Fill(table);

                    List<FzRunFault> FzRunFaults = new List<FzRunFault>();
                    // tdate is the end time given to an open fault: endtime for the newest row,
                    // then the start time of the row handled just before it. Example: with endtime
                    // 12:00 and open faults at 10:00 and 08:00, each fault lasts 2h. Unlike the
                    // station method, this value is not capped at the current time.
                    DateTime tdate = endtime;

                    int unr = 0;//未恢复
                    int downSecond = 0; //下线时间
                    int QLC = 0;   //欠量程
                    int CLC = 0;   //超量程
                    int DX = 0;    //断线
                    if (table.Rows.Count > 0)
                    {
                        foreach (DataRow fzR in table.Rows)//故障#0
                        {
                            try
                            {

                                TimeSpan start = new TimeSpan(Convert.ToDateTime(fzR["FaultTime"]).Ticks);
                                TimeSpan enTime = new TimeSpan((Convert.IsDBNull(fzR["LiftfailureTime"]) ? tdate : Convert.ToDateTime(fzR["LiftfailureTime"])).Ticks);
                                TimeSpan bh = enTime.Subtract(start).Duration();
                                downSecond = downSecond + Convert.ToInt32(bh.TotalSeconds);
                                if (Convert.IsDBNull(fzR["LiftfailureTime"])) { unr++; }

                                int FzNo = Convert.ToInt32((fzR["FzNo"] == null) ? 0 : fzR["FzNo"]);
                                // The point number is kept as text in the entry.
                                string PointNo = Convert.ToString((fzR["PointNo"] == null) ? "" : fzR["PointNo"]);
                                string Name = Convert.IsDBNull(fzR["Name"]) ? string.Empty : Convert.ToString(fzR["Name"]);
                                string Unit = Convert.IsDBNull(fzR["Unit"]) ? string.Empty : Convert.ToString(fzR["Unit"]);
                                string Addre = Convert.IsDBNull(fzR["Addre"]) ? string.Empty : Convert.ToString(fzR["Addre"]);
                                string FaultType = Convert.IsDBNull(fzR["FaultType"]) ? string.Empty : Convert.ToString(fzR["FaultType"]);
                                string SDescrib = Convert.IsDBNull(fzR["SDescrib"]) ? string.Empty : Convert.ToString(fzR["SDescrib"]);
                                DateTime FaultTime = Convert.IsDBNull(fzR["FaultTime"]) ? DateTime.MinValue : Convert.ToDateTime(fzR["FaultTime"]);
                                string LiftfailureTime = Convert.IsDBNull(fzR["LiftfailureTime"]) ? string.Empty : Convert.ToString(fzR["LiftfailureTime"]);
                                string Deal = Convert.IsDBNull(fzR["Deal"]) ? string.Empty : Convert.ToString(fzR["Deal"]);
                                FzRunFault fr = new FzRunFault(FzNo, PointNo, Name, Unit, Addre, FaultType, SDescrib, FaultTime, LiftfailureTime, Deal, ((int)bh.TotalHours).ToString("00") + "时" + bh.Minutes.ToString("00") + "分" + bh.Seconds.ToString("00") + "秒");
                                // Moves the open-fault end time back to this fault's start,
                                // whether or not this fault is itself open. A row that threw
                                // earlier does not move it.
                                tdate = Convert.ToDateTime(fzR["FaultTime"]);
                                // An SDescrib of "欠量程" counts in QLC and "超量程" in CLC. Any other
                                // non-empty description counts in DX, and an empty one counts in
                                // none.
                                if (!string.IsNullOrEmpty(fr.SDescrib))
                                {
                                    if (fr.SDescrib.Equals("欠量程")) { QLC++; }
                                    else if (fr.SDescrib.Equals("超量程")) { CLC++; }
                                    else { DX++; }
                                }
                                FzRunFaults.Add(fr);
                            }
                            catch { }

                        }//故障#0

                    }
                    TimeSpan downTimeSpan = new TimeSpan(0, 0, downSecond);
                    // The key starts with a P code built from the station and point numbers padded
                    // to two digits, so station 3 point 5 gives "P0305". This is the same shape as
                    // the selection code.
                    string tt = "P" + Convert.ToInt32(point["fzno"]).ToString("D2") + Convert.ToInt32(point["pointno"]).ToString("D2") + "传感器故障" + point["cishu"].ToString() + "次，累计持续" + ((int)downTimeSpan.TotalHours).ToString("00") + "时" + downTimeSpan.Minutes.ToString("00") + "分" + downTimeSpan.Seconds.ToString("00") + "秒。欠量程" + QLC.ToString() + "次，超量程" + CLC.ToString() + "次，断线" + DX++.ToString() + "次。未恢复故障" + unr.ToString() + "次。";

                    // All points of one station share one inner Hashtable, which is created for
                    // the first point seen for that station.
                    if (!Hashtables.ContainsKey(point["FzNo"].ToString()))
                    {
                        Hashtable Hashtable = new Hashtable();
                        Hashtable.Add(tt, FzRunFaults);
                        Hashtables.Add(point["FzNo"].ToString(), Hashtable);
                    }
                    else
                    {
                        Hashtables[point["FzNo"].ToString()].Add(tt, FzRunFaults);
                    }
                }

            }//连接数据库

            return Hashtables;
        }
        /// <summary>
        /// 故障处理
        /// </summary>
        public bool SetFzData(DateTime datetime, string fzno, string pointno, string text)
        {
            // Stores text in the deal column of the fault identified by station, point and start
            // time. Returns true only when exactly one row changed. No match or several matches
            // return false, although several matches are still updated.
            using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                connection.Open();  

                SqlCommand Command = connection.CreateCommand();//创建一个SqlCommand对象
                // The fault time must match the stored FaultTime exactly for the row to be found.
                Command.CommandText = "update FzRunFault set deal=@Deal where FzNo=@FzNo and PointNo=@PointNo and FaultTime=@FaultTime";
                Command.CommandType = CommandType.Text;
                Command.Parameters.Add("@Deal", SqlDbType.VarChar).Value = text;
                // A null station or point is sent as DBNull. Under SQL Server's default null
                // comparison "= NULL" matches no row, so such a call returns false.
                Command.Parameters.AddWithValue("@FzNo", (object)fzno ?? DBNull.Value);
                Command.Parameters.AddWithValue("@PointNo", (object)pointno ?? DBNull.Value);
                // The value is sent as SqlDbType.DateTime, so the comparison is made at that
                // type's precision.
                Command.Parameters.Add("@FaultTime", SqlDbType.DateTime).Value = datetime;
                if (Command.ExecuteNonQuery() == 1) { connection.Close(); return true; }
                connection.Close();
                return false;
            }

        }
    }
}
