/*
 * Reads and edits the UnitRelating table, which pairs unit names with unit codes. Both readers
 * return Hashtables keyed by UnitName. The second also turns each code into a type label and an
 * address, querying setfz together with sets, setonoff or setc for P codes, or XL_Define for L
 * codes. Each row is read inside its own try, so a row that throws is left out while the rest
 * still load, and this includes a second row whose name is already used. The writers delete the
 * rows of one name, empty the table, or set, change or remove the code for one name through a
 * command builder.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
namespace IXVOTEC.MfMis.MfDataAccess
{   
    public class UnitRelatingAccess
    {

        /// <summary>
        /// 获得设备与单位的所有类型
        /// </summary>
        /// <returns></returns>
        public Hashtable GetRelating()
        {           

            Hashtable re = new Hashtable();
            // Fill opens and closes this connection by itself, and the finally block only disposes
            // it. A failing table query passes to the caller after disposal, unlike failures on
            // single rows.
            SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));

            try
            {   //查表-->创建表-->读取数据
                SqlDataAdapter adapter = new SqlDataAdapter("select * from UnitRelating", con);
                DataTable table = new DataTable();
                adapter.Fill(table);
                if (table.Rows.Count > 0)
                 {
                     foreach (DataRow row in table.Rows)
                     {
                         try
                         {
                             // A row with a null UnitName is skipped, so every key is a non-null
                             // string; a null UnitCode becomes an empty string.
                             if (Convert.IsDBNull(row["UnitName"])) continue;
                             // Only the name and code are filled here. The other three arguments
                             // stay empty, unlike in GetRelatingAndSensorname, which sets two of
                             // them.
                             UnitRelating obj = new UnitRelating(
                                 Convert.IsDBNull(row["UnitName"]) ? "" : Convert.ToString(row["UnitName"]),
                                 Convert.IsDBNull(row["UnitCode"]) ? "" : Convert.ToString(row["UnitCode"])
                                 , "", "", "");

                             // Hashtable.Add throws on a repeated key and the catch below absorbs
                             // it, so when two rows share a name the first one read is kept.
                             re.Add(obj.UnitName, obj);
                         }
                         catch
                         {


                         }


                     }
                 }

            }
            finally
            {
                if (con != null) con.Dispose();
            }
            return re;
        }


        /// <summary>
        /// 获得设备与单位的所有类型
        /// </summary>
        /// <returns></returns>
        public Hashtable GetRelatingAndSensorname()
        {

            // These two values are cleared for each row. A row whose lookup finds nothing, or whose
            // code matches no branch, gets an empty type and address.
            string temptype = "";
            string tempaddre = "";
            Hashtable re = new Hashtable();
            SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));

            try
            {   //查表-->创建表-->读取数据

                // Each UnitRelating row can lead to one more query on the same connection, each
                // opened and closed by its own Fill.
                SqlDataAdapter adapter2 = new SqlDataAdapter("select * from UnitRelating", con);
                DataTable table2 = new DataTable();

                adapter2.Fill(table2);
                if (table2.Rows.Count > 0)
                {
                    foreach (DataRow row2 in table2.Rows)
                    {
                        try
                        {
                            if (Convert.IsDBNull(row2["UnitName"])) continue;
                            temptype = "";
                            tempaddre = "";
                            // An empty name, or an empty or null code, skips the lookup but still
                            // adds the entry with an empty type and address; an empty name becomes
                            // the key "".
                            if (row2["UnitName"].ToString() == "" || row2["UnitCode"].ToString() == "")
                            {
                                temptype = "";
                            }
                            else
                            {
                                // The first character picks the lookup, and a code starting with
                                // any letter other than P or L gets an empty type and address.
                                switch (row2["UnitCode"].ToString().Substring(0, 1))
                                {
                                    case "P":
                                        // For P codes characters 1-2 are the station and 3-4 the
                                        // point, so P0200 is station 02 itself and its fztype and
                                        // FA are read. A code shorter than five characters, or
                                        // with non-digits in the point part, throws, and the catch
                                        // drops the row.
                                        if (Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) == 0)
                                        {
                                            SqlDataAdapter adapter = new SqlDataAdapter("select fztype,FA from setfz  where fzno=@fzno", con);
                                            adapter.SelectCommand.Parameters.AddWithValue("@fzno", row2["UnitCode"].ToString().Substring(1, 2));
                                            DataTable table = new DataTable();
                                            adapter.Fill(table);
                                            if (table.Rows.Count > 0)
                                            {
                                                // When several setfz rows share the station, the
                                                // values of the last one read are kept.
                                                foreach (DataRow row in table.Rows)
                                                {
                                                    // An fztype other than 0 or 1 leaves temptype
                                                    // empty while the address is still taken.
                                                    if (Convert.ToInt32(row["fztype"]) == 0)
                                                    {
                                                        temptype = "监控分站"; 
                                                    }
                                                    if (Convert.ToInt32(row["fztype"]) == 1)
                                                    {
                                                        temptype = "自动调节阀"; 
                                                    }
                                                    tempaddre = row["FA"].ToString();

                                                }
                                            }
                                        }
                                        else if (Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) <= 8)
                                        {
                                            // The station number is inlined after parsing, so
                                            // non-digits there throw before the query runs; the
                                            // point-00 branch instead passes the station as a text
                                            // parameter.
                                            SqlDataAdapter adapter = new SqlDataAdapter("select sets.name as name,setfz.p" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) + "A as A  from setfz,sets where setfz.fzno=" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(1, 2)) + " and  setfz.p" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) + "c=sets.typecode", con);
                                            DataTable table = new DataTable();
                                            adapter.Fill(table);
                                            if (table.Rows.Count > 0)
                                            {
                                                foreach (DataRow row in table.Rows)
                                                {
                                                    // With several matching rows the last one read wins.
                                                    temptype = row["name"].ToString();
                                                    tempaddre = row["A"].ToString();

                                                }
                                            }
                                        }
                                        else if (Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) <= 16)
                                        {
                                            SqlDataAdapter adapter = new SqlDataAdapter("select setonoff.name as name ,setfz.p" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) + "A as A  from setfz,setonoff where setfz.fzno=" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(1, 2)) + " and  setfz.p" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) + "c=setonoff.typecode", con);
                                            DataTable table = new DataTable();
                                            adapter.Fill(table);
                                            if (table.Rows.Count > 0)
                                            {
                                                foreach (DataRow row in table.Rows)
                                                {
                                                    temptype = row["name"].ToString();
                                                    tempaddre = row["A"].ToString();

                                                }
                                            }
                                        }
                                        else if (Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) <= 22)
                                        {
                                            SqlDataAdapter adapter = new SqlDataAdapter("select setc.name as name ,setfz.p" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) + "A as A from setfz,setc where setfz.fzno=" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(1, 2)) + " and  setfz.p" + Convert.ToInt32(row2["UnitCode"].ToString().Substring(3, 2)) + "c=setc.typecode", con);
                                            DataTable table = new DataTable();
                                            adapter.Fill(table);
                                            if (table.Rows.Count > 0)
                                            {
                                                foreach (DataRow row in table.Rows)
                                                {
                                                    temptype = row["name"].ToString(); 
                                                    tempaddre = row["A"].ToString();
 
                                                }
                                            }
                                        }
                                        break;
                                    case "L":
                                        // Characters 2 and 3 of an "L" code give the pipe level.
                                        // Any other value leaves temptype empty, but the
                                        // address is still looked up by the full code.
                                        switch (row2["UnitCode"].ToString().Substring(1, 2))
                                        {
                                            case "01":
                                                temptype = "主管";
                                                break;
                                            case "02":
                                                temptype = "干管";
                                                break;
                                            case "03":
                                                temptype = "支管";
                                                break;
										}
                                        // The address comes from XL_Define matched on the whole
                                        // code, and the last matching row wins; no match leaves it
                                        // empty.
                                        SqlDataAdapter adapter3 = new SqlDataAdapter("select ADDRE From XL_Define where LCode=@LCode", con);
                                        adapter3.SelectCommand.Parameters.AddWithValue("@LCode", row2["UnitCode"].ToString());
										DataTable table3 = new DataTable();
                                        adapter3.Fill(table3);
                                        if (table3.Rows.Count > 0)
										    {
                                                foreach (DataRow row3 in table3.Rows)
	                                                {
	                                            tempaddre = row3["addre"].ToString();
                                                    }
										    }

                                        break;
                                }
                            }
                            // The entry takes the resolved type and address, and the fifth
                            // argument stays empty.
                            UnitRelating obj = new UnitRelating(
                                Convert.IsDBNull(row2["UnitName"]) ? "" : Convert.ToString(row2["UnitName"]),
                                Convert.IsDBNull(row2["UnitCode"]) ? "" : Convert.ToString(row2["UnitCode"])
                                ,temptype ,tempaddre,"");

                            // As in GetRelating, a repeated name throws inside the row's try, so
                            // the first row with that name is kept.
                            re.Add(obj.UnitName, obj);
                        }
                        catch
                        {
                        }
                    }
                }

            }
            finally
            {
                if (con != null) con.Dispose();
            }
            return re;
        }



        /// <summary>
        /// Deletes every row with the given name and reports true only when exactly one row was
        /// removed. No match gives false, and several matches also give false although all of them
        /// are deleted. A null name is sent as an empty string.
        /// </summary>
        public bool delunitrelating(string unitname)
    {
        SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
        try
        {
            // ExecuteNonQuery, unlike Fill, needs an open connection, so it is opened here. Close
            // runs on both returns, and Dispose in the finally also covers an exception.
            con.Open();
            SqlCommand comm = con.CreateCommand();
            comm.CommandText = "delete from  UnitRelating where unitname=@unitname";
            comm.Parameters.AddWithValue("@unitname", (object)unitname ?? "");
            comm.CommandType = CommandType.Text;
            if (comm.ExecuteNonQuery() == 1)
            {
                con.Close();
                return true;
            }
            con.Close();
            return false;
        }
        finally
        {
            if (con != null) con.Dispose();

        }
    }
/// <summary>
/// Empties the whole table. The result is true whenever the delete ran, whatever the number of rows.
/// </summary>
public bool delAllUnitRelating()
    {
        SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
        try
        {
            // The connection is opened explicitly for the same reason as in delunitrelating; an
            // exception from the delete passes to the caller after disposal.
            con.Open();
            SqlCommand comm = con.CreateCommand();
            comm.CommandText = "delete from  UnitRelating";
            comm.CommandType = CommandType.Text;
            if (comm.ExecuteNonQuery() >= 0)
            {
                con.Close();
                return true;
            }
            con.Close();
            return false;
        }
        finally
        {
            if (con != null) con.Dispose();

        }
    }

/// <summary>
/// Stores the code for one name: an empty code removes the first row with that name, and any other
/// code updates that row or inserts a new one. The result is true only when the write touches
/// exactly one row, so removing a name that is absent gives false.
/// </summary>
public bool SetUnitCode(string name, string code)
{
    SqlConnection con = new SqlConnection(AppConfig.GetConnectionString("MfConnectionString"));
    try
    {
        // top 1 loads only the first row with this name, so other rows sharing it are never
        // changed.
        SqlDataAdapter adapter = new SqlDataAdapter("select top 1 * from UnitRelating Where UnitName=@UnitName", con);
        adapter.SelectCommand.Parameters.AddWithValue("@UnitName", (object)name ?? "");
        DataTable table = new DataTable(); 
        // The builder derives INSERT, UPDATE and DELETE from the select for adapter.Update. The
        // update and delete forms need UnitRelating to have a primary key or a unique column.
        SqlCommandBuilder builder = new SqlCommandBuilder(adapter);
        adapter.Fill(table);
        // Only an exact empty string means removal; a null code takes the update or insert path.
        if (code == "")
        {
            if (table.Rows.Count > 0)
            {
                DataRow row1 = table.Rows[0];
                row1.Delete();
            }
        }
        else
        {
            if (table.Rows.Count > 0)
            {
                DataRow row1 = table.Rows[0];
                row1["UnitCode"] = code;
            }
            else
            {
                DataRow row2 = table.NewRow();
                row2["UnitName"] = name;
                row2["UnitCode"] = code;
                table.Rows.Add(row2);

            }
        }
        // Update sends the one pending change and returns the number of rows it affected. With
        // nothing pending, such as an empty code for an absent name, it returns 0.
        if (adapter.Update(table) == 1)
        {
            adapter.Dispose();
            return true;
        }
        adapter.Dispose();
        return false;
    }
    finally
    {
        if (con != null) con.Dispose();

    }
}

}
}
