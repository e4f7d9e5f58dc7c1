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
           // Each row is stored once under every one of its column values, so a lookup by any of
           // those values returns the whole DataRow.
           Hashtable realHashtable = new Hashtable();
          using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from SetS", connection);
                DataTable dt = new DataTable();
                dataAdapter.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                 
                        // Hashtable.Add throws when a key is already present. Two columns of one
                        // row with the same text, or a value repeated across rows, end the call
                        // with an exception. A DBNull value turns into "" through ToString.
                        realHashtable.Add(row["Portcode"].ToString(), row);
                        realHashtable.Add(row["TypeCode"].ToString(), row);
                        realHashtable.Add(row["name"].ToString(), row);
                        realHashtable.Add(row["UnitS"].ToString(), row);
                        realHashtable.Add(row["MaxS"].ToString(), row);
                        realHashtable.Add(row["MinS"].ToString(), row);
                        realHashtable.Add(row["ArmSUorL"].ToString(), row);
                        realHashtable.Add(row["ArmS"].ToString(), row);
                        realHashtable.Add(row["CutS"].ToString(), row);
                        realHashtable.Add(row["CutRemove"].ToString(), row);
                        realHashtable.Add(row["ErrorRang"].ToString(), row);
                        realHashtable.Add(row["ArmRemove"].ToString(), row);

                    }
                }
            }
            // The values are live DataRow objects from a DataTable that is only reachable through
            // this table.
            return realHashtable;
       }
       /// <summary>
       /// 获取设置u与光字牌报警的关系类
       /// </summary>
       /// <returns></returns>
       public Hashtable getSetOnoff()
       {
           // Uses the same key scheme as getSetS: each SetOnoff row is stored under each listed
           // column value.
           Hashtable realHashtable = new Hashtable();
           using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
           {
               SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from SetOnoff", connection);
               DataTable dt = new DataTable();
               dataAdapter.Fill(dt);
               if (dt.Rows.Count > 0)
               {
                   foreach (DataRow row in dt.Rows)
                   {

                       // The same duplicate-key rule applies here. Columns that often hold
                       // repeated values, such as state0, state1 and armtype, make Add throw once
                       // a second row reuses a value.
                       realHashtable.Add(row["Portcode"].ToString(), row);
                       realHashtable.Add(row["TypeCode"].ToString(), row);
                       realHashtable.Add(row["name"].ToString(), row);
                       realHashtable.Add(row["state0"].ToString(), row);
                       realHashtable.Add(row["state1"].ToString(), row);
                       realHashtable.Add(row["armtype"].ToString(), row);

                   }
               }
           }
           return realHashtable;
       }
       /// <summary>
       /// 获取设置u与光字牌报警的关系类
       /// </summary>
       /// <returns></returns>
       public Hashtable SetC()
       {
           // Reads SetC with the same layout and the same keying as getSetOnoff.
           Hashtable realHashtable = new Hashtable();
           using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
           {
               SqlDataAdapter dataAdapter = new SqlDataAdapter("select * from SetC", connection);
               DataTable dt = new DataTable();
               dataAdapter.Fill(dt);
               if (dt.Rows.Count > 0)
               {
                   foreach (DataRow row in dt.Rows)
                   {

                       // Add throws on any repeated key, exactly as in the two methods above.
                       realHashtable.Add(row["Portcode"].ToString(), row);
                       realHashtable.Add(row["TypeCode"].ToString(), row);
                       realHashtable.Add(row["name"].ToString(), row);
                       realHashtable.Add(row["state0"].ToString(), row);
                       realHashtable.Add(row["state1"].ToString(), row);
                       realHashtable.Add(row["armtype"].ToString(), row);

                   }
               }
           }
           return realHashtable;
       }
    }
}
