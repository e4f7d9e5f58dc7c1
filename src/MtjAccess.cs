/*
 * Reads records from the monthly MTj_ statistics tables between two times, optionally narrowed to
 * one address and to one station and point, and turns them into MTj objects. A time of 5 returns
 * each stored record in the range as it is. Any other value cuts the range into consecutive
 * windows of that many minutes and reports one aggregated entry per station and point per window.
 * In that windowed path each grouped row triggers two more queries on the same connection, one for
 * the record holding the window maximum and one for the record holding the minimum, and their
 * fields are merged with the window average. The outer handler catches every exception, so the
 * caller receives whatever entries were added before the failure, possibly an empty list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;

namespace IXVOTEC.MfMis.MfDataAccess
{
    public class MtjAccess
    {

        /// <summary>
        /// 通过单位与查询时间查询Maxv数值
        /// </summary>
        /// <returns></returns>
        public List<MTj> GetMtj(DateTime startime, DateTime endtime, string fznoAndpointNo, string address, int time)
        {
            // Both paths share these three strings. They end up in the MTj as display text, with
            // numeric limits formatted by double.ToString and a missing limit shown as 0.
            string armType = "";
            string armRange = "";
            string cutRange = "";
            List<MTj> re = new List<MTj>();
            try
            {
                SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
                try
                {
                string m_strsql = "";
                // Only the value 5 selects the raw path; any other value is used as the window
                // length in minutes.
                if (time == 5)
                {
                    // Passing the sentinel ---全部--- for either filter drops that filter, so the
                    // nested checks pick one of four statements that differ only in their WHERE
                    // clause.
                    if (fznoAndpointNo.Equals("---全部---"))
                    {
                        if (address.Equals("---全部---"))
                       {
                               // The table is chosen from the start's year and two-digit month, so
                               // a March start reads the table named MTj_ plus the year plus 03.
                               // This path reads only that month, whatever the end time. Both
                               // bounds are inlined as yyyy-MM-dd HH:mm:ss text and are inclusive,
                               // and rows come back in SaveT order.
                               m_strsql = "select *  from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "'  order by savet asc";
                       }
                       else 
                       {
                              m_strsql = "select *  from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre  order by savet asc";
                       }
                    }
                    else
                    {
                        if (address.Equals("---全部---"))
                        {
                              m_strsql = "select *  from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and FzNo=@FzNo  and PointNo=@PointNo order by savet asc";
                        }
                        else 
                        {
                                m_strsql = "select *  from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT <='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "' and Addre=@Addre and FzNo=@FzNo  and PointNo=@PointNo order by savet asc";
                        }
                    }
                    SqlDataAdapter adap = new SqlDataAdapter(m_strsql, con);
                    // @Addre is added on every path, even when the chosen statement does not name
                    // it; the statements without the address filter leave it unreferenced.
                    adap.SelectCommand.Parameters.AddWithValue("@Addre", address);
                    if (!fznoAndpointNo.Equals("---全部---"))
                    {
                        // The combined station and point value is cut by position: characters 1-2
                        // give FzNo and 3-4 give PointNo, so P0203 yields 02 and 03 and the first
                        // character is not read. A value shorter than five characters makes
                        // Substring throw, which ends the call through the outer catch.
                        adap.SelectCommand.Parameters.AddWithValue("@FzNo", fznoAndpointNo.Substring(1, 2));
                        adap.SelectCommand.Parameters.AddWithValue("@PointNo", fznoAndpointNo.Substring(3, 2));
                    }
                    DataTable datatable = new DataTable();
                    // Fill opens the connection if it is closed and closes it again afterwards, so
                    // this method never opens it explicitly.
                    adap.Fill(datatable);
                    foreach (DataRow row in datatable.Rows)
                     {
                         // Reset for each record, so an ArmType outside the switch cannot inherit
                         // the text of the previous record.
                         armType = "";
                         armRange = "";
                         cutRange = "";

                         // An ArmType other than 1 to 3 leaves the type and limit strings empty.
                         switch (Convert.ToInt32(row["ArmType"]))
                         {
                             case 1:
                                 armType = "上限";
                                 armRange = Convert.ToDouble(Convert.IsDBNull(row["ArmRange"]) ? 0 : row["ArmRange"]).ToString();
                                 cutRange = Convert.ToDouble(Convert.IsDBNull(row["CutRange"]) ? 0 : row["CutRange"]).ToString();
                                 break;
                             case 2:
                                 armType = "下限";
                                 armRange = Convert.ToDouble(Convert.IsDBNull(row["ArmRange"]) ? 0 : row["ArmRange"]).ToString();
                                 cutRange = Convert.ToDouble(Convert.IsDBNull(row["CutRange"]) ? 0 : row["CutRange"]).ToString();
                                 break;
                             case 3:
                                 armType = "不报警";
                                 // Type 3 has no limits to show, so both limit strings become the
                                 // -- placeholder instead of a number.
                                 armRange = "--";
                                 cutRange = "--";
                                 break;
                         }
                         // Missing MaxV, MinV and AvgV become 0, and missing MaxT and MinT become
                         // DateTime.MinValue. SaveT is passed on as formatted text, and a missing
                         // one as an empty string.
                         MTj obj = new MTj(Convert.ToInt32(row["FzNo"] ?? 0),
                                 Convert.ToInt32(row["PointNo"] ?? 0),
                                 Convert.ToString(row["Name"] ?? ""),
                                 Convert.ToString(row["Unit"] ?? ""),
                                 Convert.ToString(row["Addre"] ?? ""),
                                 armType,
                                 armRange,
                                 cutRange,
                                 Convert.IsDBNull(row["MaxV"]) ? 0 : Convert.ToDouble(row["MaxV"])
                                 , Convert.IsDBNull(row["MaxT"]) ? DateTime.MinValue : Convert.ToDateTime(row["MaxT"])
                                 , Convert.IsDBNull(row["MinV"]) ? 0 : Convert.ToDouble(row["MinV"])
                                 , Convert.IsDBNull(row["MinT"]) ? DateTime.MinValue : Convert.ToDateTime(row["MinT"])
                                 , Convert.IsDBNull(row["AvgV"]) ? 0 : Convert.ToDouble(row["AvgV"]),
                                Convert.IsDBNull(row["SaveT"]) ? "" : Convert.ToDateTime(row["SaveT"]).ToString("yyy-MM-dd HH:mm:ss"));
                         re.Add(obj);
                    }
                }
                else
                {
                    // Windows step forward by time minutes. For example, 08:00 to 09:00 with time
                    // 15 queries up to 08:15, 08:30, 08:45 and 09:00, and a last partial window is
                    // never queried. Zero or a negative time never advances, so the loop would not
                    // end.
                    DateTime m_time = startime.AddMinutes(time);


                    // startime is the start and m_time the end of the current window. Both move by
                    // the same step at the bottom of the loop, so windows are back to back, and a
                    // record stamped exactly on a shared boundary meets the inclusive bounds of
                    // both neighbouring windows.
                    while (m_time <= endtime)
                        {

                            // These are the same four filter combinations as in the raw path, but
                            // each statement groups by fzno and pointno. One row per station and
                            // point comes back, with max1, min1 and avg1 for the window.
                            if (fznoAndpointNo.Equals("---全部---"))
                            {
                                if (address.Equals("---全部---"))
                                {
                                       // Window ends go as the parameter @MTime, while window
                                       // starts use the fixed yyyy-MM-dd format.
                                       m_strsql = "select fzno ,pointno ,max(maxv) as max1,min(minv) as min1 ,avg(avgv) as avg1 from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT <=@MTime  group by fzno ,pointno";
                                }
                                else
                                {
                                     m_strsql = "select fzno ,pointno ,max(maxv) as max1,min(minv) as min1 ,avg(avgv) as avg1 from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT <=@MTime and Addre=@Addre group by fzno ,pointno";
                                }
                            }
                            else
                            {
                                if (address.Equals("---全部---"))
                                {

                                     m_strsql = "select fzno ,pointno ,max(maxv) as max1,min(minv) as min1 ,avg(avgv) as avg1 from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT<=@MTime and FzNo=@FzNo  and PointNo=@PointNo group by fzno ,pointno";

                                }
                                else
                                {
                                     m_strsql = "select fzno ,pointno ,max(maxv) as max1,min(minv) as min1 ,avg(avgv) as avg1 from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<=SaveT and SaveT <=@MTime and Addre=@Addre and FzNo=@FzNo  and PointNo=@PointNo group by fzno ,pointno";

                                }
                            }   
                            // The statement is rebuilt every window because the table name and the
                            // inlined start both come from startime, which advances; a window
                            // starting in the next month therefore reads that month's table.
                            SqlDataAdapter adap = new SqlDataAdapter(m_strsql, con);
                            adap.SelectCommand.Parameters.AddWithValue("@Addre", address);
                            adap.SelectCommand.Parameters.AddWithValue("@MTime", m_time);
                            if (!fznoAndpointNo.Equals("---全部---"))
                            {
                                adap.SelectCommand.Parameters.AddWithValue("@FzNo", fznoAndpointNo.Substring(1, 2));
                                adap.SelectCommand.Parameters.AddWithValue("@PointNo", fznoAndpointNo.Substring(3, 2));
                            }
                            DataTable datatable = new DataTable();
                            adap.Fill(datatable);
                            // Each grouped row is handled on its own, so a skipped group does not
                            // stop the later ones in the same window.
                            foreach (DataRow row in datatable.Rows)
                            {
                                 armType = "";
                                 armRange = "";
                                 cutRange = "";
                                // Finds the record holding the window maximum, which supplies its
                                // time, name, unit, address and limits. Rows[0] takes the first
                                // match when the maximum repeats. A group with no maximum or no
                                // minimum (all values null) has no record to show and is skipped.
                                SqlDataAdapter adap2 = new SqlDataAdapter("select  * from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<= SaveT and SaveT <=@MTime and FzNo= @FzNo and PointNo=@PointNo and Maxv=@MaxV", con);
                                // The station and point for this lookup come from the grouped row
                                // rather than from the caller's filter, so every group is resolved
                                // even when all points were requested.
                                adap2.SelectCommand.Parameters.AddWithValue("@FzNo", row["FzNo"]);
                                adap2.SelectCommand.Parameters.AddWithValue("@PointNo", row["PointNo"]);
                                adap2.SelectCommand.Parameters.AddWithValue("@MaxV", row["max1"]);
                                // The lookup reuses the same start bound and the window end, so
                                // the matched record lies inside the current window.
                                adap2.SelectCommand.Parameters.AddWithValue("@MTime", m_time);
                                DataTable datatable2 = new DataTable();
                                adap2.Fill(datatable2);
                                if (datatable2.Rows.Count == 0) continue;
                                DataRow row2 = datatable2.Rows[0];
                                adap2.Dispose();

                                // The same lookup is made for the minimum, keyed on MinV equal to
                                // min1; only MinV and MinT of the record found are used.
                                SqlDataAdapter adap3 = new SqlDataAdapter("select  * from MTj_" + startime.Year.ToString() + startime.Month.ToString("00") + "  Where '" + startime.ToString("yyyy-MM-dd HH:mm:ss") + "'<= SaveT and SaveT <=@MTime and FzNo= @FzNo and PointNo=@PointNo and MinV=@MinV", con);
                                adap3.SelectCommand.Parameters.AddWithValue("@FzNo", row["FzNo"]);
                                adap3.SelectCommand.Parameters.AddWithValue("@PointNo", row["PointNo"]);
                                adap3.SelectCommand.Parameters.AddWithValue("@MinV", row["min1"]);
                                adap3.SelectCommand.Parameters.AddWithValue("@MTime", m_time);
                                DataTable datatable3 = new DataTable();
                                adap3.Fill(datatable3);
                                if (datatable3.Rows.Count == 0) continue;
                                DataRow row3 = datatable3.Rows[0];
                                adap3.Dispose();

                                // Alarm type and limits are read from the maximum's record, so
                                // limits carried by the minimum's record do not appear in the
                                // result.
                                switch (Convert.ToInt32(row2["ArmType"]))
                                {
                                    case 1:
                                        armType = "上限";
                                        armRange = Convert.ToDouble(Convert.IsDBNull(row2["ArmRange"]) ? 0 : row2["ArmRange"]).ToString();
                                        cutRange = Convert.ToDouble(Convert.IsDBNull(row2["CutRange"]) ? 0 : row2["CutRange"]).ToString();
                                        break;
                                    case 2:
                                        armType = "下限";
                                        armRange = Convert.ToDouble(Convert.IsDBNull(row2["ArmRange"]) ? 0 : row2["ArmRange"]).ToString();
                                        cutRange = Convert.ToDouble(Convert.IsDBNull(row2["CutRange"]) ? 0 : row2["CutRange"]).ToString();
                                        break;
                                    case 3:
                                        armType = "不报警";
                                        armRange = "--";
                                        cutRange = "--";
                                        break;
                                }
                                // The entry mixes three rows: identity, address, limits, MaxV and
                                // MaxT come from row2, MinV and MinT from row3, and the average
                                // from the grouped row. Its last field is a window label: the
                                // start in yyyy-MM-dd HH:mm:ss, then --->, then the end in the
                                // culture's default DateTime text.
                                MTj obj = new MTj(Convert.ToInt32(row2["FzNo"] ?? 0),
                                        Convert.ToInt32(row2["PointNo"] ?? 0),
                                        Convert.ToString(row2["Name"] ?? ""),
                                        Convert.ToString(row2["Unit"] ?? ""),
                                        Convert.ToString(row2["Addre"] ?? ""),
                                        armType,
                                        armRange,
                                        cutRange,
                                        Convert.IsDBNull(row2["MaxV"]) ? 0 : Convert.ToDouble(row2["MaxV"]),
                                        Convert.IsDBNull(row2["MaxT"]) ? DateTime.MinValue : Convert.ToDateTime(row2["MaxT"]),
                                        Convert.IsDBNull(row3["MinV"]) ? 0 : Convert.ToDouble(row3["MinV"])
                                        , Convert.IsDBNull(row3["MinT"]) ? DateTime.MinValue : Convert.ToDateTime(row3["MinT"])
                                        , Convert.IsDBNull(row["avg1"]) ? 0 : Convert.ToDouble(row["avg1"]),
                                        startime.ToString("yyyy-MM-dd HH:mm:ss") + "--->" + m_time.ToString());
                                re.Add(obj);
                            }
                            m_time = m_time.AddMinutes(time);
                            startime = startime.AddMinutes(time);
                        }
                }
                }
                finally
                {
                    if (con != null) con.Dispose();
                }
                
            }
            catch
            {
            }
            // Entries keep query order. In the windowed path they go window by window, and within
            // a window in the order the grouped rows came back.
            return re;
        }






    }
}
