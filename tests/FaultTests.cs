/*
 * Runs FzRunFaultAccess and MArmCutTjAccess against rows seeded straight into the test database,
 * then checks the summary keys they build, the records grouped under them and the deal updates.
 * All times fall on one test day through Db.At, and All stands for no filter on selector or
 * address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXVOTEC.MfMis.MfEntityModel;
using Xunit;
using static IXVOTEC.MfMis.MfDataAccess.Tests.Db;

namespace IXVOTEC.MfMis.MfDataAccess.Tests
{
    /// <summary>Station and sensor faults, alarms and power cuts.</summary>
    public class FaultTests
    {
        /// <summary>
        /// Insert takes values in this column order, so a trailing null leaves LiftfailureTime
        /// empty, which these tests use for a fault still open.
        /// </summary>
        private const string Faults = "FzNo, PointNo, Name, Addre, SDescrib, FaultTime, LiftfailureTime";
        private readonly FzRunFaultAccess faults = new FzRunFaultAccess();

        /// <summary>
        /// xUnit makes a new instance for each test, so this clear runs before every one.
        /// </summary>
        public FaultTests() => Clear("FzRunFault");

        [Fact]
        public void GetFzData_sums_a_stations_faults_with_the_open_one_counted_to_the_range_end()
        {
            Insert("FzRunFault", Faults, 3, 0, "3号分站", "城东", "通讯中断", At(8), At(9));
            Insert("FzRunFault", Faults, 3, 0, "3号分站", "城东", "通讯中断", At(10), At(10, 30, 15));
            Insert("FzRunFault", Faults, 3, 0, "3号分站", "城东", "通讯中断", At(11), null);

            // Worked total: 08:00–09:00 is 1 h and 10:00–10:30:15 is 30 min 15 s. The open fault
            // from 11:00 runs to the range end at 12:00 for another 1 h, giving 02时30分15秒.
            Dictionary<string, Hashtable> result = faults.GetFzData(At(0), At(12), All, All);

            string summary = "3号分站  通讯故障3次，累计持续02时30分15秒 。未恢复故障1次。";
            var list = (List<FzRunFault>)Assert.Single(result, e => e.Key == summary).Value[summary];
            Assert.Equal(new[] { "01时00分00秒", "00时30分15秒", "01时00分00秒" }, list.Select(f => f.Duration));
            // The list runs newest first, so the open 11:00 fault leads.
            Assert.Equal(At(11), list[0].FaultTime);
        }

        [Fact]
        public void GetFzData_filters_by_address_and_by_the_station_of_the_selector()
        {
            Insert("FzRunFault", Faults, 3, 0, "3号分站", "城东", "通讯中断", At(8), At(9));
            Insert("FzRunFault", Faults, 4, 0, "4号分站", "城西", "通讯中断", At(8), At(8, 0, 5));
            Insert("FzRunFault", Faults, 5, 0, "5号分站", "城西", "通讯中断", At(8), At(8, 0, 6));

            Assert.Equal(new[] { "4", "5" }, faults.GetFzData(At(0), At(12), All, "城西").Keys.Select(k => k.Split('号')[0]));
            // A selector picks its station, and with GetFzData a point part such as 05 in P0305
            // does not narrow the result; an empty selector returns no entries.
            Assert.StartsWith("4号分站  通讯故障1次，累计持续00时00分05秒", Assert.Single(faults.GetFzData(At(0), At(12), "P0400", All)).Key);
            Assert.StartsWith("3号分站  通讯故障1次，累计持续01时00分00秒", Assert.Single(faults.GetFzData(At(0), At(12), "P0305", "城东")).Key);
            Assert.Empty(faults.GetFzData(At(0), At(12), "", All));
        }

        [Fact]
        public void GetFzPointData_summarises_each_sensor_of_a_station_with_an_open_fault_counted_to_the_next_fault()
        {
            Insert("FzRunFault", Faults, 3, 5, "压力", "城东", "断线", At(8), null);
            Insert("FzRunFault", Faults, 3, 5, "压力", "城东", "超量程", At(9), At(9, 5));
            Insert("FzRunFault", Faults, 3, 5, "压力", "城东", "欠量程", At(10), At(10, 10));
            Insert("FzRunFault", Faults, 3, 6, "流量", "城东", "断线", At(10), At(10, 0, 1));
            Insert("FzRunFault", Faults, 3, 0, "3号分站", "城东", "通讯中断", At(8), At(9));

            Hashtable station = Assert.Single(faults.GetFzPointData(At(0), At(12), All, All), e => e.Key == "3").Value;

            // There are two keys, for points 5 and 6; the point 0 row is a station fault and is
            // left out of the sensor summaries.
            Assert.Equal(2, station.Count);
            // For point 5, the open 08:00 fault is counted up to the next fault at 09:00, giving 1
            // h; adding 5 min and 10 min gives 01时15分00秒.
            var list = (List<FzRunFault>)station["P0305传感器故障3次，累计持续01时15分00秒。欠量程1次，超量程1次，断线1次。未恢复故障1次。"];
            Assert.Equal(new[] { ("5", "00时10分00秒"), ("5", "00时05分00秒"), ("5", "01时00分00秒") }, list.Select(f => (f.PointNo, f.Duration)));
            Assert.True(station.ContainsKey("P0306传感器故障1次，累计持续00时00分01秒。欠量程0次，超量程0次，断线1次。未恢复故障0次。"));
        }

        [Fact]
        public void GetFzPointData_reads_the_selector_as_station_and_point()
        {
            Insert("FzRunFault", Faults, 3, 5, "压力", "城东", "断线", At(8), At(8, 1));
            Insert("FzRunFault", Faults, 3, 6, "流量", "城东", "断线", At(8), At(8, 2));
            Insert("FzRunFault", Faults, 4, 5, "压力", "城西", "断线", At(8), At(8, 3));

            // P0300 covers every point of station 3, while P0306 narrows the result to point 6
            // alone.
            Assert.Equal(2, Assert.Single(faults.GetFzPointData(At(0), At(12), "P0300", All)).Value.Count);
            Assert.StartsWith("P0306传感器故障1次", (string)Assert.Single(faults.GetFzPointData(At(0), At(12), "P0306", "城东")["3"].Keys.Cast<string>()));
            Assert.Equal("4", Assert.Single(faults.GetFzPointData(At(0), At(12), All, "城西")).Key);
            Assert.Empty(faults.GetFzPointData(At(0), At(12), "", All));
        }

        [Fact]
        public void SetFzData_stores_the_deal_on_the_fault_of_that_exact_time()
        {
            Insert("FzRunFault", Faults, 3, 5, "压力", "城东", "断线", At(8, 0, 30).AddMilliseconds(250), null);

            // The stored time carries 250 ms, so a match needs the exact time: whole seconds fail
            // and the update returns false.
            Assert.False(faults.SetFzData(At(8), "3", "5", "已处理"));
            Assert.True(faults.SetFzData(At(8, 0, 30).AddMilliseconds(250), "3", "5", "已处理"));
            Assert.Equal("已处理", Scalar("select Deal from FzRunFault"));
        }

        [Fact]
        public void GetMArmCutTjs_totals_alarms_and_power_cuts_per_point()
        {
            // Db.Clear makes the dated table from its layout if it is absent, then empties it; the
            // constructor clears only FzRunFault.
            Clear("MArmCutTj_202601");
            const string columns = "FzNo, PointNo, Name, Addre, ArmType, ArmRange, CutRange, V, T, RunState, NormalT";
            Insert("MArmCutTj_202601", columns, 3, 5, "压力", "城东", 1, 1.2, 1.4, 1.3, At(8), 1, At(8, 10));
            Insert("MArmCutTj_202601", columns, 3, 5, "压力", "城东", 1, 1.2, 1.4, 1.25, At(9), 1, null);
            Insert("MArmCutTj_202601", columns, 3, 5, "压力", "城东", 1, 1.2, 1.4, 1.5, At(10), 3, At(11, 1, 1));
            Insert("MArmCutTj_202601", columns, 4, 5, "压力", "城西", 2, 0.2, 0.1, 0.1, At(10), 3, At(10, 0, 2));
            MArmCutTjAccess access = new MArmCutTjAccess();

            // RunState 1 picks alarms, here the two rows of point 5 with that state; the other two
            // rows have state 3.
            Hashtable alarms = access.GetMArmCutTjs(At(0), At(12), All, All, 1);
            Hashtable cuts = access.GetMArmCutTjs(At(0), At(12), "P0305", "城东", 3);

            Assert.Single(alarms);
            // Only the 08:00–08:10 alarm adds time, and the unrestored 09:00 one adds none; the
            // durations in these keys are not zero-padded.
            var records = (List<MArmCutTj>)alarms["P0305 报警2次，累计0时10分0秒。未恢复1次 "];
            Assert.Equal(new[] { "上限", "上限" }, records.Select(r => r.ArmType));
            // The one state-3 row of point 5 lasts from 10:00 to 11:01:01; station 4's cut falls
            // outside the P0305 selector.
            Assert.Equal(new[] { "P0305 断电1次，累计1时1分1秒。未恢复0次 " }, cuts.Keys.Cast<string>());
            Assert.Null(access.GetMArmCutTjs(At(0).AddYears(-30), At(12), All, All, 1));
        }

        [Fact]
        public void SetMarmCutTj_stores_the_deal_on_the_event_of_that_time_and_state()
        {
            Clear("MArmCutTj_202601");
            Insert("MArmCutTj_202601", "FzNo, PointNo, T, RunState", 3, 5, At(8), 1);
            MArmCutTjAccess access = new MArmCutTjAccess();

            // The row holds RunState 1, so asking for state 3 matches nothing and returns false.
            Assert.False(access.SetMarmCutTj(At(8), "3", "5", "已复位", 3));
            Assert.True(access.SetMarmCutTj(At(8), "3", "5", "已复位", 1));
            Assert.Equal("已复位", Scalar("select Deal from MArmCutTj_202601"));
        }
    }
}
