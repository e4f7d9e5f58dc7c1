/*
 * Builds the configuration entries for one measuring point of one station. It first reads the
 * station's SetFz row for that point's type code and address. It then looks up the type code in
 * one of three settings tables, chosen by point number, and turns each matching row into a
 * Point_Info. The list is empty when the point number is 23 or more, or when no settings row has
 * that type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
namespace IXVOTEC.MfMis.MfDataAccess
{
    public class PointInfoAcess
    {

        /// <summary>
        /// Points below 9 read full analog limits from sets. Points 9 to 16 read setonoff and 17 to
        /// 22 read setc; both give an alarm type and two state labels, with the numeric limits set
        /// to 0.
        /// </summary>
        public List<Point_Info> GetPointInfo(int fzno, int pointno)
        {
            int Type = 0;
            string Addr = "";
            List<Point_Info> Points = new List<Point_Info>();

            //连接数据库
            using (SqlConnection sqlConnection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                //找类型编号

                string sql = "select  * from setfz where fzno= " + fzno + "";
                SqlDataAdapter sda = new SqlDataAdapter(sql, sqlConnection);
                DataTable dt = new DataTable();
                sda.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        // The SetFz row holds one pair of columns per point: "P{n}C" for the type
                        // code and "P{n}A" for the address. For example, point 5 reads P5C and
                        // P5A. If there are several rows, the last one wins. If there are none, or
                        // the point has no type code, Type stays 0.
                        Type = Convert.ToInt16(Convert.IsDBNull(r["P" + pointno + "C"]) ? 0 : r["P" + pointno + "C"]);
                        // A DBNull address becomes an empty string through ToString. A point
                        // number with no matching column pair makes the indexer throw.
                        Addr = r["P" + pointno + "A"].ToString();//地址
                    }
                }
                if (pointno < 9)//模拟传感器 
                {
                    //读取设置值
                    sql = "select * from sets where typecode='" + Type + "'";
                    // The type code is quoted into the query text, so a missing code looks up
                    // typecode '0'.
                    SqlDataAdapter sqlDa = new SqlDataAdapter(sql, sqlConnection);
                    DataTable tableS = new DataTable();
                    sqlDa.Fill(tableS);
                    if (tableS.Rows.Count > 0)
                    {
                        foreach (DataRow p in tableS.Rows)
                        {
                            // A DBNull in a numeric column gives 0.
                            Point_Info point_info = new Point_Info(fzno, pointno, Convert.ToString(p["name"] == null ? 0 : p["name"]), Convert.ToString(p["UnitS"] == null ? 0 : p["UnitS"]), Addr, Convert.ToDouble(Convert.IsDBNull(p["MaxS"]) ? 0 : p["MaxS"]), Convert.ToDouble(Convert.IsDBNull(p["MinS"]) ? 0 : p["MinS"]), Convert.ToDouble(Convert.IsDBNull(p["ArmS"]) ? 0 : p["ArmS"]),
                              Convert.ToDouble(Convert.IsDBNull(p["ArmRemove"]) ? 0 : p["ArmRemove"]), Convert.ToDouble(Convert.IsDBNull(p["CutS"]) ? 0 : p["CutS"]),
                              Convert.ToDouble(Convert.IsDBNull(p["CutRemove"]) ? 0 : p["CutRemove"]), Convert.ToDouble(Convert.IsDBNull(p["ErrorRang"]) ? 0 : p["ErrorRang"]), Convert.ToInt16(Convert.IsDBNull(p["ArmSUorL"]) ? 0 : p["ArmSUorL"]), "", "");
                            // Each settings row with the type code adds one entry, so duplicate
                            // rows give duplicate entries.
                            Points.Add(point_info);

                        }
                    }
                }
                else if (pointno < 17)
                {
                    sql = "select * from setonoff where typecode='" + Type + "'";
                    SqlDataAdapter sqlDa = new SqlDataAdapter(sql, sqlConnection);
                    DataTable tableS = new DataTable();
                    sqlDa.Fill(tableS);
                    if (tableS.Rows.Count > 0)
                    {
                        foreach (DataRow p in tableS.Rows)
                        {
                            // Switch-type points have no unit or limits. armtype fills the slot
                            // that ArmSUorL fills for analog points, and state0 and state1 supply
                            // the two state labels.
                            Point_Info point_info = new Point_Info(fzno, pointno, Convert.ToString(p["name"] == null ? 0 : p["name"]), "", Addr, 0, 0, 0, 0, 0, 0, 0, Convert.ToInt16(Convert.IsDBNull(p["armtype"]) ? 0 : p["armtype"]), Convert.ToString(p["state0"]), Convert.ToString(p["state1"]));
                            Points.Add(point_info);

                        }
                    }
                }
                else if (pointno < 23)
                {
                    sql = "select * from setc where typecode='" + Type + "'";
                    SqlDataAdapter sqlDa = new SqlDataAdapter(sql, sqlConnection);
                    DataTable tableS = new DataTable();
                    sqlDa.Fill(tableS);
                    if (tableS.Rows.Count > 0)
                    {
                        foreach (DataRow p in tableS.Rows)
                        {
                            // setc rows produce entries of the same shape as setonoff rows.
                            Point_Info point_info = new Point_Info(fzno, pointno, Convert.ToString(p["name"] == null ? 0 : p["name"]), "", Addr, 0, 0, 0, 0, 0, 0, 0, Convert.ToInt16(Convert.IsDBNull(p["armtype"]) ? 0 : p["armtype"]), Convert.ToString(p["state0"]), Convert.ToString(p["state1"]));
                            Points.Add(point_info);

                        }
                    }


                }

            }//连接数据库
            // A point number of 23 or more matches no branch, so the empty list is returned.
            return Points;
        }
    }

}
