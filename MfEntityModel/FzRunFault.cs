/*
 * A plain data record whose constructor sets all eleven properties from its arguments in
 * declaration order. Unlike MR and MArmCutTj, this record holds PointNo as a string, and
 * LiftfailureTime and Duration are strings too.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 分站运行故障
    /// </summary>
    public class FzRunFault
    {
        public FzRunFault(int fzNo, string pointNo, string name, string unit, string addre, string faultType, string sDescrib, DateTime faultTime, string liftfailureTime, string deal, string duration)
        {
            FzNo = fzNo;
            PointNo = pointNo;
            Name = name;
            Unit = unit;
            Addre = addre;
            FaultType = faultType;
            SDescrib = sDescrib;
            FaultTime = faultTime;
            LiftfailureTime = liftfailureTime;
            Deal = deal;
            Duration = duration;
        }

        public int FzNo { get; set; }
        public string PointNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Addre { get; set; }
        public string FaultType { get; set; }
        public string SDescrib { get; set; }
        public DateTime FaultTime { get; set; }
        /// <summary>
        /// This is text, not a time; the tests store null here for a fault that has not yet ended.
        /// </summary>
        public string LiftfailureTime { get; set; }
        public string Deal { get; set; }
        /// <summary>
        /// The tests expect hours, minutes and seconds in the zero-padded form 01时00分00秒.
        /// </summary>
        public string Duration { get; set; }
    }
}
