/*
 * Loads every SetFz row and indexes it by its FzNo value as text, so callers can fetch a station's
 * configuration row by number.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
using System.Collections;
namespace IXVOTEC.MfMis.MfDataAccess
{
    public class SetFzAccess
    {
        /// <summary>
        /// 读取分站及驱动器配置信息
        /// </summary>
        public Hashtable GetFzNo()
        {

            // The stored DataRows stay readable after the connection closes, because the DataTable
            // keeps its own copy of the data. Hashtable.Add throws if two rows share an FzNo.
            Hashtable FzNo = new Hashtable();
             //连接数据库
            using (SqlConnection sqlConnection = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString")))
            {
                    SqlDataAdapter sda = new SqlDataAdapter("select * from SetFz", sqlConnection);
                    DataTable dt = new DataTable();
                    sda.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow r in dt.Rows)
                        {
                            FzNo.Add(r["FzNo"].ToString(), r);
                        }

                    }

            }//连接数据库
            return FzNo;
        }


    }
}
