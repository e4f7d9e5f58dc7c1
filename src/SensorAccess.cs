/*
 * Loads three configuration tables, SetS, SetOnoff and SetC, each in full. Every DataRow is
 * indexed in a Hashtable under the text of several of its own column values, so a caller can find
 * a row by any one of them. Each method opens a connection, fills a DataTable, then stores the
 * same row object under each chosen column. getSetS uses its own column list, while getSetOnoff
 * and SetC read the same six columns from different tables. None catches exceptions, so
 * connection, query or missing-column errors reach the caller.
 */
using System;
using IXVOTEC.MfMis.MfEntityModel;
using System.Data;
using System.Data.SqlClient;
using IXVOTEC.MfMis.MfFrame;
using System.Collections;
namespace IXVOTEC.MfMis.MfDataAccess
{
   public class SensorAccess
    {
       /// <summary>
       /// 获取设置u与光字牌报警的关系类
       /// </summary>
       /// <returns></returns>
       public Hashtable getSetS()
       {
           Hashtable rowsByValue = new Hashtable();
          // Fill opens and closes the connection itself. The returned rows belong to a
          // disconnected DataTable and stay readable after the using block disposes the
          // connection.
          using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from SetS", connection);
                DataTable dt = new DataTable();
                dataAdapter.Fill(dt);
                // The Rows.Count check only skips the loop; an empty table still returns an empty
                // Hashtable.
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                 
                        // A value repeated in the row or across rows keeps the row stored last
                        // under it. A DBNull value turns into "" through ToString.
                        rowsByValue[row["Portcode"].ToString()] = row;
                        rowsByValue[row["TypeCode"].ToString()] = row;
                        rowsByValue[row["name"].ToString()] = row;
                        rowsByValue[row["UnitS"].ToString()] = row;
                        // Numbers are keyed by their default ToString text, so a lookup must pass
                        // that exact string. For example, if MaxS comes back as a decimal with
                        // scale 2, a stored 5 is found under "5.00", not "5".
                        rowsByValue[row["MaxS"].ToString()] = row;
                        rowsByValue[row["MinS"].ToString()] = row;
                        rowsByValue[row["ArmSUorL"].ToString()] = row;
                        rowsByValue[row["ArmS"].ToString()] = row;
                        rowsByValue[row["CutS"].ToString()] = row;
                        rowsByValue[row["CutRemove"].ToString()] = row;
                        rowsByValue[row["ErrorRang"].ToString()] = row;
                        rowsByValue[row["ArmRemove"].ToString()] = row;

                    }
                }
            }
            return rowsByValue;
       }
       /// <summary>
       /// 获取设置u与光字牌报警的关系类
       /// </summary>
       /// <returns></returns>
       public Hashtable getSetOnoff()
       {
           Hashtable rowsByValue = new Hashtable();
           using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
           {
               SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from SetOnoff", connection);
               DataTable dt = new DataTable();
               dataAdapter.Fill(dt);
               if (dt.Rows.Count > 0)
               {
                   foreach (DataRow row in dt.Rows)
                   {

                       // The same rule applies here to values that rows often share, such as
                       // state0, state1 and armtype.
                       rowsByValue[row["Portcode"].ToString()] = row;
                       rowsByValue[row["TypeCode"].ToString()] = row;
                       rowsByValue[row["name"].ToString()] = row;
                       rowsByValue[row["state0"].ToString()] = row;
                       rowsByValue[row["state1"].ToString()] = row;
                       // Each row sits under up to six keys, fewer when its values coincide, so
                       // the Hashtable's Count is no guide to the number of rows.
                       rowsByValue[row["armtype"].ToString()] = row;

                   }
               }
           }
           return rowsByValue;
       }
       /// <summary>
       /// 获取设置u与光字牌报警的关系类
       /// </summary>
       /// <returns></returns>
       public Hashtable SetC()
       {
           Hashtable rowsByValue = new Hashtable();
           using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
           {
               // Reads the same six columns as getSetOnoff, only from SetC, so a column renamed in
               // one table must be changed in that method alone.
               SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from SetC", connection);
               DataTable dt = new DataTable();
               dataAdapter.Fill(dt);
               if (dt.Rows.Count > 0)
               {
                   foreach (DataRow row in dt.Rows)
                   {

                       // A repeated value keeps the row stored last, exactly as in the two methods above.
                       rowsByValue[row["Portcode"].ToString()] = row;
                       rowsByValue[row["TypeCode"].ToString()] = row;
                       rowsByValue[row["name"].ToString()] = row;
                       rowsByValue[row["state0"].ToString()] = row;
                       rowsByValue[row["state1"].ToString()] = row;
                       rowsByValue[row["armtype"].ToString()] = row;

                   }
               }
           }
           return rowsByValue;
       }
    }
}
