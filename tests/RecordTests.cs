/*
 * Seeds point records, fault rows, actuator records and stored statistics into the test database
 * and checks what MRAccess, CFRAccess and MtjAccess return for them. Each test empties the tables
 * it uses before inserting, dated ones included, and all times fall on one test day through Db.At.
 */
using System.Collections.Generic;
using System.Linq;
using IXVOTEC.MfMis.MfEntityModel;
using Xunit;
using static IXVOTEC.MfMis.MfDataAccess.Tests.Db;

namespace IXVOTEC.MfMis.MfDataAccess.Tests
{
    /// <summary>Point records, actuator records and the statistics windows.</summary>
    public class RecordTests
    {
        [Fact]
        public void GetMR_returns_a_points_records_with_zeros_for_unset_values_and_with_QueryErro_its_faults_between_the_range_ends()
        {
            Clear("MR_20260105", "FzRunFault", "Log");
            const string columns = "FzNo, PointNo, Name, Unit, Addre, ArmType, ArmRange, CutRange, RunState, V, SaveT";
            // Values are 0.3 + hour/100: 0.38, 0.39 and 0.40 at 08:00, 09:00 and 10:00.
            foreach (int hour in new[] { 8, 9, 10 }) Insert("MR_20260105", columns, 3, 5, "压力", "MPa", "城东", 1, 1.2, 1.4, 0, 0.3 + hour / 100.0, At(hour));
            Insert("MR_20260105", columns, 3, 6, "流量", "m3", "城东", 1, 1.2, 1.4, 0, 9.0, At(8));
            // Point 7 gets only its identity columns and time, leaving type, ranges and value
            // unset.
            Insert("MR_20260105", "FzNo, PointNo, Name, Addre, SaveT", 3, 7, "温度", "城东", At(8));
            Insert("FzRunFault", "FzNo, PointNo, Name, Unit, Addre, FaultTime", 3, 5, "压力", "MPa", "城东", At(9, 30));
            // This adds a fault on point 5 at 09:30 and a station fault, point 0, at 09:45; only
            // the first shows up in point 5's records.
            Insert("FzRunFault", "FzNo, PointNo, Name, Unit, Addre, FaultTime", 3, 0, "3号分站", "", "城东", At(9, 45));
            MRAccess access = new MRAccess();

            List<MR> records = (List<MR>)access.getMR(At(0), At(12), "P0305", All, 0, 22, false)["3-5"]["MC"];
            List<MR> withFaults = (List<MR>)access.getMR(At(0), At(12), "P0305", All, 0, 22, true)["3-5"]["MC"];

            Assert.Equal(new[] { At(8), At(9), At(10) }, records.Select(r => r.SaveT));
            // With faults asked for, entries are added at the range start, at the 09:30 fault and
            // at the range end, all in time order.
            Assert.Equal(new[] { At(0), At(8), At(9), At(9, 30), At(10), At(12) }, withFaults.Select(r => r.SaveT));
            // The start entry takes the first value, 0.38, the end entry takes the last, 0.4, and
            // the fault entry gets -1.
            Assert.Equal(new[] { 0.38f, 0.38f, 0.39f, -1f, 0.4f, 0.4f }, withFaults.Select(r => r.V));
            // With 5 and 6 in place of 0 and 22, point 7 drops out of the 城东 result.
            Assert.Equal(new[] { "3-5", "3-6" }, access.getMR(At(0), At(12), All, "城东", 5, 6, false).Keys);
            MR unset = Assert.Single((List<MR>)access.getMR(At(0), At(12), "P0307", All, 0, 22, false)["3-7"]["MC"]);
            Assert.Equal((0, 0f, 0f), (unset.ArmType, unset.ArmRange, unset.V));
            Assert.Empty(access.getMR(At(0), At(12), "", All, 0, 22, false));
        }

        [Fact]
        public void GetCFR_lists_the_actuator_records_of_the_stations_in_the_range()
        {
            SeedActuators();
            CFRAccess access = new CFRAccess();

            List<CF_R> all = access.GetCFR(At(0), At(12), All, All);
            List<CF_R> station = access.GetCFR(At(0), At(12), "P0300", "城东");

            // The 13:00 row lies past the range end and is left out.
            Assert.Equal(new[] { (3, 10.0), (3, 16.0), (4, 7.0) }, all.Select(r => (r.FzNo, r.Qms)).OrderBy(r => r));
            // The 09:00 row was inserted before the 08:00 one, so this expected order shows the
            // results come back sorted by time.
            Assert.Equal(new[] { At(8), At(9) }, station.Select(r => r.SaveT));
            Assert.Equal(new[] { 4 }, access.GetCFR(At(0), At(12), All, "城西").Select(r => r.FzNo));
            Assert.Empty(access.GetCFR(At(0), At(12), "", All));
        }

        [Fact]
        public void GetCFR2_gives_each_stations_Qms_Qps_and_AddT_differences_over_the_range()
        {
            SeedActuators();

            CF_R station = Assert.Single(new CFRAccess().GetCFR2("P0300", All, At(0), At(12)));

            // These are differences between the station's first and last rows in range: Qms 16 -
            // 10 = 6, Qps 5.5 - 3 = 2.5 and AddT 160 - 100 = 60; the 13:00 row is ignored.
            Assert.Equal((3, "城东", 6.0, 2.5, 60), (station.FzNo, station.Addre, station.Qms, station.Qps, station.AddT));
            // Both times go through DateTime's default string form, so the expected text follows
            // the current culture.
            Assert.Equal(At(0) + "--->" + At(12), station.DateString);
        }

        private static void SeedActuators()
        {
            Clear("CF_R");
            const string columns = "FzNo, Addre, F, P, T, C, Qms, Qps, SaveT, AddT";
            Insert("CF_R", columns, 3, "城东", 1.0, 0.4, 12.0, 0.0, 16.0, 5.5, At(9), 160);
            Insert("CF_R", columns, 3, "城东", 1.0, 0.4, 12.0, 0.0, 10.0, 3.0, At(8), 100);
            Insert("CF_R", columns, 4, "城西", 1.0, 0.4, 12.0, 0.0, 7.0, 1.0, At(8, 30), 70);
            Insert("CF_R", columns, 3, "城东", 1.0, 0.4, 12.0, 0.0, 99.0, 99.0, At(13), 999);
        }

        [Fact]
        public void GetMtj_returns_stored_records_for_time_5_and_statistics_of_each_full_window_otherwise()
        {
            Clear("MTj_202601");
            const string columns = "FzNo, PointNo, Name, Addre, ArmType, ArmRange, CutRange, MaxV, MaxT, MinV, MinT, AvgV, SaveT";
            Insert("MTj_202601", columns, 3, 5, "压力", "城东", 1, 1.2, 1.4, 1.0, At(8, 4), 0.5, At(8, 1), 0.8, At(8, 5));
            Insert("MTj_202601", columns, 3, 5, "压力", "城东", 1, 1.2, 1.4, 1.1, At(8, 9), 0.6, At(8, 6), 0.9, At(8, 10));
            Insert("MTj_202601", columns, 3, 5, "压力", "城东", 3, 0.0, 0.0, 0.7, At(8, 15), 0.4, At(8, 12), 0.6, At(8, 15));
            Insert("MTj_202601", columns, 3, 5, "压力", "城东", 1, 1.2, 1.4, 1.5, At(8, 40), 0.9, At(8, 40), 1.2, At(8, 40));
            Insert("MTj_202601", columns, 3, 5, "压力", "城东", 2, 0.2, 0.1, 2.0, At(8, 50), 0.1, At(8, 50), 1.0, At(8, 50));
            Insert("MTj_202601", columns, 4, 5, "压力", "城西", 1, 1.2, 1.4, 5.0, At(8, 5), 5.0, At(8, 5), 5.0, At(8, 5));
            Insert("MTj_202601", "FzNo, PointNo, Name, Addre, ArmType, SaveT", 3, 6, "门禁", "城东", 3, At(8, 5));
            MtjAccess access = new MtjAccess();

            // With 5 as the last argument the stored rows come back as they are, with ArmType
            // codes shown as text and ArmRange as -- for the no-alarm row.
            List<MTj> stored = access.GetMtj(At(8), At(9), "P0305", "城东", 5);
            List<MTj> windows = access.GetMtj(At(8), At(9), "P0305", All, 15);

            Assert.Equal(new[] { "2026-01-05 08:05:00", "2026-01-05 08:10:00", "2026-01-05 08:15:00", "2026-01-05 08:40:00", "2026-01-05 08:50:00" }, stored.Select(m => m.SaveT));
            Assert.Equal(new[] { ("上限", "1.2"), ("上限", "1.2"), ("不报警", "--"), ("上限", "1.2"), ("下限", "0.2") }, stored.Select(m => (m.ArmType, m.ArmRange)));
            // 08:00-08:15, 08:15-08:30, 08:30-08:45, 08:45-09:00: the 08:15 record is in the first two.
            Assert.Equal(new[] { (1.1, 0.4), (0.7, 0.4), (1.5, 0.9), (2.0, 0.1) }, windows.Select(m => (m.MaxV, m.MinV)));
            // The first window holds the 08:05, 08:10 and 08:15 rows: max 1.1 at 08:09, min 0.4 at
            // 08:12, and average (0.8 + 0.9 + 0.6) / 3 ≈ 0.7667.
            Assert.Equal((At(8, 9), At(8, 12), 0.7667), (windows[0].MaxT, windows[0].MinT, System.Math.Round(windows[0].AvgV, 4)));
            Assert.StartsWith("2026-01-05 08:15:00--->", windows[1].SaveT);
            // The point whose records hold no values has no window statistics; the others keep theirs.
            List<MTj> all = access.GetMtj(At(8), At(9), All, All, 15);
            // Station 3 keeps its four windows for point 5; station 4 has one, the 08:00–08:15
            // window that holds its 08:05 row.
            Assert.Equal(new[] { 4, 1 }, new[] { all.Count(m => m.FzNo == 3), all.Count(m => m.FzNo == 4) });
            Assert.Equal(4, Assert.Single(access.GetMtj(At(8), At(9), All, "城西", 5)).FzNo);
        }
    }
}
