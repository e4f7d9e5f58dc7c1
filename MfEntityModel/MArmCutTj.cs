/*
 * A plain data record: the constructor copies all sixteen arguments into the properties of the
 * same names, with no checks or conversions.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 报警断电记录
    /// </summary>
    public class MArmCutTj
    {
        public MArmCutTj(int fzNo, int pointNo, string name, string unit, string addre, string armType, double armRange, double cutRange, double v, DateTime t, int runState, double maxV, DateTime maxT, double avgV, DateTime normalT, string deal)
        {
            FzNo = fzNo;
            PointNo = pointNo;
            Name = name;
            Unit = unit;
            Addre = addre;
            ArmType = armType;
            ArmRange = armRange;
            CutRange = cutRange;
            V = v;
            T = t;
            RunState = runState;
            MaxV = maxV;
            MaxT = maxT;
            AvgV = avgV;
            NormalT = normalT;
            Deal = deal;
        }

        public int FzNo { get; set; }
        public int PointNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Addre { get; set; }
        /// <summary>
        /// This is text, not the stored number: the tests expect a stored code of 1 to come back as
        /// 上限.
        /// </summary>
        public string ArmType { get; set; }
        public double ArmRange { get; set; }
        public double CutRange { get; set; }
        public double V { get; set; }
        public DateTime T { get; set; }
        /// <summary>
        /// The tests store 1 on alarm events and 3 on power-cut events, and pass the same number to
        /// select one kind.
        /// </summary>
        public int RunState { get; set; }
        public double MaxV { get; set; }
        public DateTime MaxT { get; set; }
        public double AvgV { get; set; }
        /// <summary>
        /// In the tests' totals, a stored null here counts as not yet restored and adds no time.
        /// </summary>
        public DateTime NormalT { get; set; }
        public string Deal { get; set; }
    }
}
