/*
 * Builds per-point summaries of alarm or cut records from a monthly table named MArmCutTj_ plus
 * the year and two-digit month of the start time, and writes a handling note back to one record.
 * GetMArmCutTjs first runs a grouped query for count, max, average, min and time span per (fzno,
 * pointno), then re-queries each group's detail rows and turns them into MArmCutTj objects. It
 * returns a Hashtable keyed by a readable summary string, with each group's list of records as the
 * value. SetMarmCutTj finds one record by point, exact time and run state and sets its deal
 * column.
 */
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace IXVOTEC.MfMis.MfDataAccess
{
	public class MArmCutTjAccess
	{
		public MArmCutTjAccess()
		{
		}
		/// <summary>
		/// Returns null if anything throws, including connection failures, a missing monthly table,
		/// a short point string or a duplicate key. Only the table for startime's month is read,
		/// whatever endtime is.
		/// </summary>
		public Hashtable GetMArmCutTjs(DateTime startime, DateTime endtime,string fznoAndpointNo, string address, int runstate)
		{
			string armType = "";
			Hashtable hashtable = new Hashtable();
			try
			{
				using (SqlConnection sqlConnection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
				{
					string sql = "";
					// "---全部---" is a sentinel meaning no filter on that argument, so four SQL
					// variants cover the combinations of point and address filtering.
					if (fznoAndpointNo.Equals("---全部---"))
					{
						if (address.Equals("---全部---"))
						{
							sql = string.Concat(new string[]
							{
								"select fzno, pointno,count(v) as cishu, max(v) as zuidazhi ,avg(v) as pingjunzhi,min(v) as zuixiaozhi,max(t) as zuidashijian,min(t) as zuixiaoshijian  from MArmCutTj_",
								startime.Year.ToString(),
								startime.Month.ToString("00"),
								"  Where '",
								startime.ToString("yyyy-MM-dd HH:mm:ss"),
								"'<=T and T <='",
								endtime.ToString("yyyy-MM-dd HH:mm:ss"),
								"' and RunState=",
								runstate.ToString(),
								"  group by pointno ,fzno"
							});
						}
						else
						{
							sql = string.Concat(new string[]
							{
								"select fzno, pointno,count(v) as cishu, max(v) as zuidazhi ,avg(v) as pingjunzhi,min(v) as zuixiaozhi,max(t) as zuidashijian,min(t) as zuixiaoshijian  from MArmCutTj_",
								startime.Year.ToString(),
								startime.Month.ToString("00"),
								"  Where '",
								startime.ToString("yyyy-MM-dd HH:mm:ss"),
								"'<=T and T <='",
								endtime.ToString("yyyy-MM-dd HH:mm:ss"),
								"' and Addre=@Addre",
								" and RunState=",
								runstate.ToString(),
								"  group by pointno ,fzno"
							});
						}
					}
					else
					{
						if (address.Equals("---全部---"))
						{
							sql = string.Concat(new string[]
							{
								"select fzno, pointno,  count(v) as cishu, max(v) as zuidazhi ,avg(v) as pingjunzhi,min(v) as zuixiaozhi,max(t) as zuidashijian,min(t) as zuixiaoshijian  from MArmCutTj_",
								startime.ToString("yyyyMM"),
								"  Where '",
								startime.ToString("yyyy-MM-dd HH:mm:ss"),
								"'<=T and T <='",
								endtime.ToString("yyyy-MM-dd HH:mm:ss"),
								"' and FzNo=@FzNo",
								"  and PointNo=@PointNo",
								"  and RunState=",
								runstate.ToString(),
								" group by pointno ,fzno"
							});
						}
						else
						{
							sql = string.Concat(new string[]
							{
								"select fzno, pointno,  count(v) as cishu, max(v) as zuidazhi ,avg(v) as pingjunzhi,min(v) as zuixiaozhi,max(t) as zuidashijian,min(t) as zuixiaoshijian  from MArmCutTj_",
								startime.ToString("yyyyMM"),
								"  Where '",
								startime.ToString("yyyy-MM-dd HH:mm:ss"),
								"'<=T and T <='",
								endtime.ToString("yyyy-MM-dd HH:mm:ss"),
								"' and Addre=@Addre",
								" and FzNo=@FzNo",
								"  and PointNo=@PointNo",
								" and RunState=",
								runstate.ToString(),
								"  group by pointno ,fzno"
							});
						}
					}
					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sql, sqlConnection);
					// @Addre is added in every branch, so the caller's address is passed even when
					// the chosen SQL does not reference it.
					sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@Addre", address);
					if (!fznoAndpointNo.Equals("---全部---"))
					{
						// The point string must have at least five characters, for example "P0102"
						// gives FzNo "01" and PointNo "02"; a shorter string makes Substring throw
						// and the method returns null.
						sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@FzNo", fznoAndpointNo.Substring(1, 2));
						sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@PointNo", fznoAndpointNo.Substring(3, 2));
					}
					DataTable dataTable = new DataTable();
					sqlDataAdapter.Fill(dataTable);
					foreach (DataRow dataRow in dataTable.Rows)
					{
						// A second query per grouped row fetches that point's individual records
						// over the same time window and run state, with fzno and pointno taken
						// from the grouped result.
						SqlDataAdapter detailAdapter = new SqlDataAdapter(string.Concat(new string[]
						{
							"select * from MArmCutTj_",
							startime.Year.ToString(),
							startime.Month.ToString("00"),
							"  Where '",
							startime.ToString("yyyy-MM-dd HH:mm:ss"),
							"'<= T and T <='",
							endtime.ToString("yyyy-MM-dd HH:mm:ss"),
							"'and fzno= ",
							dataRow["FzNo"].ToString(),
							" and pointno=",
							dataRow["pointno"].ToString(),
							" and RunState=",
							runstate.ToString()
						}), sqlConnection);
						DataTable detailTable = new DataTable();
						detailAdapter.Fill(detailTable);
						List<MArmCutTj> list = new List<MArmCutTj>();
						// Both counters restart for each group. unrecoveredCount counts records
						// whose T is later than NormalT, and totalSeconds sums the absolute gap
						// between T and NormalT.
						int unrecoveredCount = 0;
						int totalSeconds = 0;
						if (detailTable.Rows.Count > 0)
						{
							foreach (DataRow detailRow in detailTable.Rows)
							{
								// A row whose conversion throws is skipped silently. If only
								// NormalT is null, the record has already been added before the
								// throw, so it is listed but adds no seconds.
								try
								{
									// ArmType 1, 2 and 3 map to the three labels; any other value
									// leaves armType empty.
									armType = "";
									if (Convert.ToInt32(detailRow["ArmType"]) == 1)
									{
										armType = "上限";
									}
									else
									{
										if (Convert.ToInt32(detailRow["ArmType"]) == 2)
										{
											armType = "下限";
										}
										else
										{
											if (Convert.ToInt32(detailRow["ArmType"]) == 3)
											{
												armType = "不报警";
											}
										}
									}
									MArmCutTj mArmCutTj = new MArmCutTj(Convert.ToInt32(detailRow["FzNo"] ?? 0), Convert.ToInt32(detailRow["PointNo"] ?? 0), Convert.ToString(detailRow["Name"] ?? ""), Convert.ToString(detailRow["Unit"] ?? ""), Convert.ToString(detailRow["Addre"] ?? ""), armType, Convert.IsDBNull(detailRow["ArmRange"]) ? 0.0 : Convert.ToDouble(detailRow["ArmRange"]), Convert.IsDBNull(detailRow["CutRange"]) ? 0.0 : Convert.ToDouble(detailRow["CutRange"]), Convert.IsDBNull(detailRow["V"]) ? 0.0 : Convert.ToDouble(detailRow["V"]), Convert.IsDBNull(detailRow["T"]) ? DateTime.MinValue : Convert.ToDateTime(detailRow["T"]), Convert.ToInt32(detailRow["RunState"] ?? 0), Convert.IsDBNull(detailRow["MaxV"]) ? 0.0 : Convert.ToDouble(detailRow["MaxV"]), Convert.IsDBNull(detailRow["MaxT"]) ? DateTime.MinValue : Convert.ToDateTime(detailRow["MaxT"]), Convert.IsDBNull(detailRow["AvgV"]) ? 0.0 : Convert.ToDouble(detailRow["AvgV"]), Convert.IsDBNull(detailRow["NormalT"]) ? DateTime.MinValue : Convert.ToDateTime(detailRow["NormalT"]), Convert.IsDBNull(detailRow["deal"]) ? "" : Convert.ToString(detailRow["deal"]));
									if (mArmCutTj.T > mArmCutTj.NormalT)
									{
										unrecoveredCount++;
									}
									list.Add(mArmCutTj);
									TimeSpan normalTime = new TimeSpan(Convert.ToDateTime(detailRow["NormalT"]).Ticks);
									TimeSpan eventTime = new TimeSpan(Convert.ToDateTime(detailRow["T"]).Ticks);
									// Duration() makes the gap positive whichever time is earlier.
									// For example, T 10:05:00 and NormalT 10:00:30 give 270
									// seconds, which Convert.ToInt32 rounds to a whole number.
									TimeSpan duration = eventTime.Subtract(normalTime).Duration();
									totalSeconds += Convert.ToInt32(duration.TotalSeconds);
								}
								catch
								{
								}
							}
						}
						// The key is "P" plus fzno and pointno padded to two digits, followed by
						// the group count, the formatted total time and the unrecovered count. Run
						// state 3 uses the " 断电" label and every other state uses " 报警".
						string key = "";
						if (runstate == 3)
						{
							key = string.Concat(new string[]
							{
								"P",
								Convert.ToInt32(dataRow["fzno"]).ToString("D2"),
								Convert.ToInt32(dataRow["pointno"]).ToString("D2"),
								" 断电",
								dataRow["cishu"].ToString(),
								"次，累计",
								this.SConverttohns(totalSeconds),
								"。未恢复",
								unrecoveredCount.ToString(),
								"次 "
							});
						}
						else
						{
							key = string.Concat(new string[]
							{
								"P",
								Convert.ToInt32(dataRow["fzno"]).ToString("D2"),
								Convert.ToInt32(dataRow["pointno"]).ToString("D2"),
								" 报警",
								dataRow["cishu"].ToString(),
								"次，累计",
								this.SConverttohns(totalSeconds),
								"。未恢复",
								unrecoveredCount.ToString(),
								"次 "
							});
						}
						// The grouped query returns one row per (fzno, pointno), so each key
						// differs by its point prefix; a repeated key would make Add throw and the
						// whole method would return null.
						hashtable.Add(key, list);
					}
					return hashtable;
				}
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// The table month comes from datetime, and T must equal the record time exactly. Returns
		/// true when at least one row was updated. Exceptions are not caught here and reach the
		/// caller.
		/// </summary>
		public bool SetMarmCutTj(DateTime datetime, string fzno, string pointno, string text,int RunState)
		{
			bool result;
			using (SqlConnection sqlConnection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
			{
				sqlConnection.Open();
				SqlCommand sqlCommand = sqlConnection.CreateCommand();
				sqlCommand.CommandText = "update MArmCutTj_" + datetime.Year.ToString() + datetime.Month.ToString("00") + " set deal=@Deal where FzNo=@FzNo and PointNo=@PointNo and T=@T and RunState=@RunState";
				sqlCommand.CommandType = CommandType.Text;
				sqlCommand.Parameters.Add("@Deal", SqlDbType.VarChar).Value = text;
				// A null fzno or pointno becomes DBNull; in SQL, "= NULL" matches no row, so the
				// update then returns false.
				sqlCommand.Parameters.Add("@FzNo", SqlDbType.VarChar).Value = (object)fzno ?? DBNull.Value;
				sqlCommand.Parameters.Add("@PointNo", SqlDbType.VarChar).Value = (object)pointno ?? DBNull.Value;
				sqlCommand.Parameters.Add("@T", SqlDbType.DateTime).Value = datetime;
				sqlCommand.Parameters.Add("@RunState", SqlDbType.Int).Value = RunState;
				result = (sqlCommand.ExecuteNonQuery() >= 1);
				sqlConnection.Close();
			}
			return result;
		}
		/// <summary>
		/// Splits a second count into hours, minutes and seconds with the unit suffixes. For
		/// example, 3725 gives "1时2分5秒". Hours are not capped at 24.
		/// </summary>
		private string SConverttohns(int ss)
		{
			string hours = ss / 3600 + "时";
			string minutes = ss % 3600 / 60 + "分";
			string seconds = ss % 3600 % 60 + "秒";
			return hours + minutes + seconds;
		}
	}
}
