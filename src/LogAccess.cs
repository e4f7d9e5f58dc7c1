/*
 * Reads the Log table rows whose LogTime falls within a given range and turns each into a Log
 * object. It returns an empty or partial list instead of throwing when the query fails.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using IXVOTEC.MfMis.MfEntityModel;
using System.Data;
using IXVOTEC.MfMis.MfFrame;

namespace IXVOTEC.MfMis.MfDataAccess
{
   public class LogAccess
    {
       /// <summary>
       /// 获取调压站运行日志类
       /// </summary>
       /// <param name="strtime"></param>
       /// <param name="endtime"></param>
       /// <returns></returns>
       public List<Log> getLoges(DateTime strtime,DateTime endtime)
       { //list集合
            List<Log> loglist = new List<Log>(); 
           try
           {
               using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
               {
                   // Both bounds are inclusive. There is no ORDER BY, so the list follows whatever
                   // row order the server returns. The dates travel as parameters rather than as
                   // SQL text.
                   SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from Log Where LogTime>=@strtime and LogTime<=@endtime", connection);
                   dataAdapter.SelectCommand.Parameters.Add("@strtime", SqlDbType.DateTime).Value = strtime;
                   dataAdapter.SelectCommand.Parameters.Add("@endtime", SqlDbType.DateTime).Value = endtime;
                   DataTable dt = new DataTable();
                   dataAdapter.Fill(dt);
                   if (dt.Rows.Count > 0)
                   {
                       foreach (DataRow row in dt.Rows)
                       {
                           try
                           {
                               // DBNull columns become DateTime.MinValue or an empty string. A row
                               // whose conversion or Log construction throws is left out, and the
                               // loop goes on.
                               Log log = new Log(
                                Convert.IsDBNull(row["LogTime"]) ? DateTime.MinValue : Convert.ToDateTime(row["LogTime"]),
                                  Convert.IsDBNull(row["LogContent"]) ? "" : Convert.ToString(row["LogContent"]),
                                Convert.IsDBNull(row["LogBackup"]) ? "" : Convert.ToString(row["LogBackup"]));
                               loglist.Add(log);
                           }
                           catch { }
                       }
                   }
               }
               return loglist;
           }
           catch
           {
               // Any failure in opening, querying or filling returns the list as it stands, which
               // is empty if the query itself failed.
               return loglist;
           }
       }
    }
}
