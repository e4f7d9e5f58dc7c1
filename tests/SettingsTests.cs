/*
 * Checks data-access classes against tables the tests fill themselves: each test calls Clear on
 * the tables it reads, then Insert with a column list and values, then checks what the accessor
 * returns. Several accessors return a Hashtable, so tests look entries up by the string key the
 * accessor builds, such as "12" for station 12 or "P0307" for a point. At(hour) supplies
 * timestamps for the log range checks and the real-time data row.
 */
using System.Collections;
using System.Data;
using System.Linq;
using IXVOTEC.MfMis.MfEntityModel;
using Xunit;
using static IXVOTEC.MfMis.MfDataAccess.Tests.Db;

namespace IXVOTEC.MfMis.MfDataAccess.Tests
{
    /// <summary>Addresses, station and sensor settings, the log and the real-time data.</summary>
    public class SettingsTests
    {
        [Fact]
        public void GetAddre_lists_addresses_in_table_order_then_the_waiting_entry()
        {
            Clear("AddreManage");
            Insert("AddreManage", "Addre", "城东");
            Insert("AddreManage", "Addre", "城西");

            // "等待录入" is not in the table, so GetAddre appends it after the stored addresses, which
            // keep their insertion order.
            Assert.Equal(new[] { "城东", "城西", "等待录入" }, new AddreAccess().GetAddre());
        }

        [Fact]
        public void GetFzNo_keys_SetFz_rows_by_station_number()
        {
            Clear("SetFz");
            Insert("SetFz", "FzNo, FA", 1, "城东站");
            Insert("SetFz", "FzNo, FA", 12, "城西站");

            Hashtable stations = new SetFzAccess().GetFzNo();

            Assert.Equal(2, stations.Count);
            // Keys are strings, so station 12 is found under "12", not the integer 12, and the
            // value is the whole DataRow.
            Assert.Equal("城西站", ((DataRow)stations["12"])["FA"]);
        }

        [Fact]
        public void GetLoges_returns_the_rows_inside_the_range_both_ends_included()
        {
            Clear("Log");
            foreach (int hour in new[] { 8, 9, 10, 11 }) Insert("Log", "LogTime, LogContent, LogBackup", At(hour), "启动监控" + hour, "");

            // With rows at hours 8 to 11, the range At(9) to At(10) keeps exactly the 9 and 10
            // rows, which shows both ends are inclusive; rows are sorted before comparing because
            // their order is not asserted.
            var logs = new LogAccess().getLoges(At(9), At(10));

            Assert.Equal(new[] { "启动监控9", "启动监控10" }, logs.OrderBy(l => l.LogTime).Select(l => l.LogContent));
        }

        [Fact]
        public void GetRealData_keys_entries_by_type_and_two_digit_station_and_point()
        {
            Clear("RealData");
            Insert("RealData", "PType, FzNo, PointNo, Name, Unit, Addre, SDescrib, RunState, RunTime, V, TVN1, TV1, TVU1",
                "P", 3, 7, "压力", "MPa", "进口", "正常", 0, At(8), 0.35, "温度", "12", "℃");

            Hashtable data = new RealDataAccess().GetRealData();

            RealData point = Assert.IsType<RealData>(Assert.Single(data.Values.Cast<object>()));
            // The key is PType followed by the station and point numbers, each padded to two
            // digits: "P", 3, 7 gives "P0307".
            Assert.Same(point, data["P0307"]);
            Assert.Equal((0.35, "进口", "12"), (point.V, point.Addre, point.TV1));
        }

        [Fact]
        public void GetPointInfo_reads_the_settings_table_of_the_point_number_with_the_station_address_and_zeros_for_unset_values()
        {
            Clear("SetFz", "SetS", "SetOnoff", "SetC");
            // P{n}C holds the type code for point n and P{n}A its address. SetS and SetC both have
            // TypeCode 10, so point 18 resolving to "阀位" shows the point number, not the code,
            // chooses the table.
            Insert("SetFz", "FzNo, P5C, P5A, P12C, P12A, P18C, P18A", 1, 10, "进口", 20, "门", 10, "切断阀");
            Insert("SetS", "Portcode, TypeCode, Name, UnitS, MaxS, MinS, ArmSUorL, ArmS, CutS, CutRemove, ErrorRang, ArmRemove",
                1, 10, "压力", "MPa", 1.6, 0.0, 1, 1.2, 1.4, 1.3, 0.05, 1.1);
            Insert("SetOnoff", "Portcode, TypeCode, Name, State0, State1, ArmType", 2, 20, "门禁", "关", "开", 1);
            Insert("SetC", "Portcode, TypeCode, Name, State0, State1, ArmType", 3, 10, "阀位", "断", "通", 2);
            PointInfoAcess access = new PointInfoAcess();

            Point_Info analog = Assert.Single(access.GetPointInfo(1, 5));
            Point_Info onoff = Assert.Single(access.GetPointInfo(1, 12));
            Point_Info control = Assert.Single(access.GetPointInfo(1, 18));

            // The analog ArmType of 1 matches the ArmSUorL column of the SetS row.
            Assert.Equal(("压力", "MPa", "进口", 1.6, 1.2, 1), (analog.Name, analog.Unit, analog.Addre, analog.MaxS, analog.ArmS, analog.ArmType));
            Assert.Equal(("门禁", "门", "开"), (onoff.Name, onoff.Addre, onoff.State1));
            Assert.Equal(("阀位", "切断阀", 2), (control.Name, control.Addre, control.ArmType));

            // Unset settings: a point with no type code, and settings rows with nulls in their number columns.
            Insert("SetFz", "FzNo, P5C, P13C", 2, 11, 21);
            Insert("SetS", "TypeCode, Name", 11, "温度");
            Insert("SetOnoff", "TypeCode, Name", 21, "烟感");
            // Station 1 has no P6C value, so the result is an empty list rather than a point with
            // defaults.
            Assert.Empty(access.GetPointInfo(1, 6));
            Point_Info unsetAnalog = Assert.Single(access.GetPointInfo(2, 5));
            Point_Info unsetOnoff = Assert.Single(access.GetPointInfo(2, 13));
            // These rows set only TypeCode and Name, so the nulls in their number columns come
            // back as 0.0 and 0.
            Assert.Equal(("温度", 0.0, 0), (unsetAnalog.Name, unsetAnalog.MaxS, unsetAnalog.ArmType));
            Assert.Equal(("烟感", 0), (unsetOnoff.Name, unsetOnoff.ArmType));
        }

        [Fact]
        public void Sensor_tables_find_each_row_under_each_of_its_column_values_also_when_values_repeat()
        {
            Clear("SetS", "SetOnoff", "SetC");
            Insert("SetS", "Portcode, TypeCode, Name, UnitS, MaxS, MinS, ArmSUorL, ArmS, CutS, CutRemove, ErrorRang, ArmRemove",
                1, 10, "压力", "MPa", 1.6, 0.1, 2, 1.2, 1.4, 1.3, 0.05, 1.1);
            Insert("SetOnoff", "Portcode, TypeCode, Name, State0, State1, ArmType", 2, 20, "门禁", "关", "开", 1);
            Insert("SetC", "Portcode, TypeCode, Name, State0, State1, ArmType", 3, 30, "阀位", "断", "通", 2);
            SensorAccess access = new SensorAccess();

            // Every column value of the single row becomes a key to that row, so MaxS 1.6 is found
            // under "1.6".
            AssertKeyed(access.getSetS(), "1", "10", "压力", "MPa", "1.6", "0.1", "2", "1.2", "1.4", "1.3", "0.05", "1.1");
            AssertKeyed(access.getSetOnoff(), "2", "20", "门禁", "关", "开", "1");
            AssertKeyed(access.SetC(), "3", "30", "阀位", "断", "通", "2");

            // A second row that repeats values of the first, and a row with two equal columns.
            Insert("SetS", "Portcode, TypeCode, Name, UnitS, MaxS, MinS", 4, 11, "差压", "MPa", 1.6, 1.6);
            Insert("SetOnoff", "Portcode, TypeCode, Name, State0, State1, ArmType", 5, 21, "烟感", "关", "开", 1);
            Insert("SetC", "Portcode, TypeCode, Name, State0, State1, ArmType", 6, 31, "阀门", "断", "通", 2);
            // After inserting rows whose values repeat, each row is still found under its own
            // distinct type code.
            Hashtable sets = access.getSetS();
            Assert.Equal(new object[] { "压力", "差压" }, new[] { ((DataRow)sets["10"])["Name"], ((DataRow)sets["11"])["Name"] });
            Assert.Equal("烟感", ((DataRow)access.getSetOnoff()["21"])["Name"]);
            Assert.Equal("阀门", ((DataRow)access.SetC()["31"])["Name"]);
        }

        /// <summary>
        /// Compares the key sets regardless of order and requires every value to be the same
        /// DataRow, so it only fits a table holding one row.
        /// </summary>
        private static void AssertKeyed(Hashtable table, params string[] keys)
        {
            Assert.Equal(keys.OrderBy(k => k), table.Keys.Cast<string>().OrderBy(k => k));
            Assert.Single(table.Values.Cast<DataRow>().Distinct());
        }
    }
}
