/*
 * Reads every Addre value from the AddreManage table into a list of strings and appends one fixed
 * trailing entry, so a successful call returns at least that entry even when the table is empty.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;

namespace IXVOTEC.MfMis.MfDataAccess
{
    public class AddreAccess
    {
        
        public List<string> GetAddre()
        {
            List<string> list = new List<string>();
            SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));

            try
            {   //查表-->创建表-->读取数据
                SqlDataAdapter adapter = new SqlDataAdapter("select * from AddreManage", con);
                DataTable table = new DataTable();
                // Fill opens and closes the connection by itself, so the connection is only
                // disposed here and never opened explicitly.
                adapter.Fill(table);
                if (table.Rows.Count > 0)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        list.Add(row["Addre"].ToString());
                    }
                }
                list.Add("等待录入");
            }
            finally
            {
                if (con != null) con.Dispose();
            }
            return list;
        }

    }
}
