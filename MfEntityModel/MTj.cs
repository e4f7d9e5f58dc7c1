/*
 * A plain data record filled entirely by the constructor. ArmType, ArmRange, CutRange and SaveT
 * are text so that they can hold display forms rather than raw values.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 测点统计值
    /// </summary>
    public class MTj
    {
        public MTj(int fzNo, int pointNo, string name, string unit, string addre, string armType, string armRange, string cutRange, double maxV, DateTime maxT, double minV, DateTime minT, double avgV, string saveT)
        {
            FzNo = fzNo;
            PointNo = pointNo;
            Name = name;
            Unit = unit;
            Addre = addre;
            ArmType = armType;
            ArmRange = armRange;
            CutRange = cutRange;
            MaxV = maxV;
            MaxT = maxT;
            MinV = minV;
            MinT = minT;
            AvgV = avgV;
            SaveT = saveT;
        }

        public int FzNo { get; set; }
        public int PointNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Addre { get; set; }
        public string ArmType { get; set; }
        /// <summary>
        /// The tests expect "--" here when ArmType is 不报警.
        /// </summary>
        public string ArmRange { get; set; }
        public string CutRange { get; set; }
        public double MaxV { get; set; }
        public DateTime MaxT { get; set; }
        public double MinV { get; set; }
        public DateTime MinT { get; set; }
        public double AvgV { get; set; }
        /// <summary>
        /// For the 5 query the tests expect the stored time as text; for wider windows they expect
        /// the window's start and end joined by "---&gt;".
        /// </summary>
        public string SaveT { get; set; }
    }
}
