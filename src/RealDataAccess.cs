/*
 * Loads every row of the RealData table, sorted by fzno ascending, into RealData objects. It
 * indexes them in a Hashtable by a string built from PType, FzNo and PointNo. DBNull columns are
 * replaced with empty strings, zeros or DateTime.MinValue before construction. There is no outer
 * try, so connection or query failures reach the caller, while a row that fails is only skipped.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
using System.Collections;


namespace IXVOTEC.MfMis.MfDataAccess
{
    public class RealDataAccess
    {

        /// <summary>
        /// 获得所有调压站的实时数据
        /// </summary>

        /// <returns></returns>
        public Hashtable GetRealData()
        {
            Hashtable realHashtable = new Hashtable();
            // Fill opens the closed connection for the query and closes it again. The using block
            // then disposes it, and the filled DataTable stays usable without it.
            using (SqlConnection connection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter("select *  from RealData order by fzno asc ", connection);
                DataTable dt = new DataTable();
                dataAdapter.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            // The arguments are positional, so this list must keep the RealData
                            // constructor's parameter order. V falls back to 0.0f, which widens to
                            // double because the other branch is a double. The TVN, TV and TVU
                            // columns, seven groups of three, are all read as strings.
                            RealData real = new RealData(
                          Convert.IsDBNull(row["PType"]) ? "" : Convert.ToString(row["PType"]),
                          Convert.IsDBNull(row["FzNo"]) ? 0 : Convert.ToInt32(row["FzNo"]),
                          Convert.IsDBNull(row["PointNo"]) ? 0 : Convert.ToInt32(row["PointNo"]),
                          Convert.IsDBNull(row["Name"]) ? "" : row["Name"].ToString(),
                          Convert.IsDBNull(row["Unit"]) ? "" : row["Unit"].ToString(),
                          Convert.IsDBNull(row["Addre"]) ? "" : row["Addre"].ToString(),
                          Convert.IsDBNull(row["SDescrib"]) ? "" : row["SDescrib"].ToString(),
                          Convert.IsDBNull(row["RunState"]) ? 0 : Convert.ToInt32(row["RunState"]),
                          Convert.IsDBNull(row["RunTime"]) ? DateTime.MinValue : Convert.ToDateTime(row["RunTime"]),
                          Convert.IsDBNull(row["V"]) ? 0.0f : Convert.ToDouble(row["V"]),
                          Convert.IsDBNull(row["TVN1"]) ? "" : Convert.ToString(row["TVN1"]),
                           Convert.IsDBNull(row["TV1"]) ? "" : Convert.ToString(row["TV1"]),
                        Convert.IsDBNull(row["TVU1"]) ? "" : Convert.ToString(row["TVU1"]),
                         Convert.IsDBNull(row["TVN2"]) ? "" : Convert.ToString(row["TVN2"]),
                         Convert.IsDBNull(row["TV2"]) ? "" : Convert.ToString(row["TV2"]),
                          Convert.IsDBNull(row["TVU2"]) ? "" : Convert.ToString(row["TVU2"]),
                         Convert.IsDBNull(row["TVN3"]) ? "" : Convert.ToString(row["TVN3"]),
                         Convert.IsDBNull(row["TV3"]) ? "" : Convert.ToString(row["TV3"]),
                        Convert.IsDBNull(row["TVU3"]) ? "" : Convert.ToString(row["TVU3"]),
                          Convert.IsDBNull(row["TVN4"]) ? "" : Convert.ToString(row["TVN4"]),
                        Convert.IsDBNull(row["TV4"]) ? "" : Convert.ToString(row["TV4"]),
                         Convert.IsDBNull(row["TVU4"]) ? "" : Convert.ToString(row["TVU4"]),
                        Convert.IsDBNull(row["TVN5"]) ? "" : Convert.ToString(row["TVN5"]),
                        Convert.IsDBNull(row["TV5"]) ? "" : Convert.ToString(row["TV5"]),
                         Convert.IsDBNull(row["TVU5"]) ? "" : Convert.ToString(row["TVU5"]),
                         Convert.IsDBNull(row["TVN6"]) ? "" : Convert.ToString(row["TVN6"]),
                         Convert.IsDBNull(row["TV6"]) ? "" : Convert.ToString(row["TV6"]),
                         Convert.IsDBNull(row["TVU6"]) ? "" : Convert.ToString(row["TVU6"]),
                         Convert.IsDBNull(row["TVN7"]) ? "" : Convert.ToString(row["TVN7"]),
                        Convert.IsDBNull(row["TV7"]) ? "" : Convert.ToString(row["TV7"]),
                        Convert.IsDBNull(row["TVU7"]) ? "" : Convert.ToString(row["TVU7"]));
                            // The key pads FzNo and PointNo to at least two digits: PType "A",
                            // FzNo 3, PointNo 12 gives "A0312". Longer numbers are not cut, so
                            // FzNo 123 gives "123". Hashtable.Add throws on a key already present,
                            // and the catch drops that later row, so the first row with a given
                            // key stays.
                            realHashtable.Add(real.PType + real.FzNo.ToString("00") + real.PointNo.ToString("00"), real);
                        }
                        catch { }
                    }
                }
            }
            // An empty table, or one where every row failed, yields an empty Hashtable.
            return realHashtable;
        }
    }
}
