/*
 * A plain data record with thirty-one settable properties, all copied from the constructor's
 * arguments. After the first ten fields come seven numbered groups of three strings, TVNn, TVn and
 * TVUn, which are kept as text with no parsing.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 测点实时数据
    /// </summary>
    public class RealData
    {
        /// <summary>
        /// All arguments are positional and the last twenty-one are strings, so the compiler cannot
        /// catch two that are swapped; they must go in the order TVN, TV, TVU for group 1, then
        /// group 2, up to group 7.
        /// </summary>
        public RealData(string pType, int fzNo, int pointNo, string name, string unit, string addre, string sDescrib, int runState, DateTime runTime, double v, string tvn1, string tv1, string tvu1, string tvn2, string tv2, string tvu2, string tvn3, string tv3, string tvu3, string tvn4, string tv4, string tvu4, string tvn5, string tv5, string tvu5, string tvn6, string tv6, string tvu6, string tvn7, string tv7, string tvu7)
        {
            PType = pType;
            FzNo = fzNo;
            PointNo = pointNo;
            Name = name;
            Unit = unit;
            Addre = addre;
            SDescrib = sDescrib;
            RunState = runState;
            RunTime = runTime;
            V = v;
            // Each group n is copied as its own triple, TVNn, TVn then TVUn; a group the caller
            // does not use keeps whatever string was passed, null included.
            TVN1 = tvn1;
            TV1 = tv1;
            TVU1 = tvu1;
            TVN2 = tvn2;
            TV2 = tv2;
            TVU2 = tvu2;
            TVN3 = tvn3;
            TV3 = tv3;
            TVU3 = tvu3;
            TVN4 = tvn4;
            TV4 = tv4;
            TVU4 = tvu4;
            TVN5 = tvn5;
            TV5 = tv5;
            TVU5 = tvu5;
            TVN6 = tvn6;
            TV6 = tv6;
            TVU6 = tvu6;
            TVN7 = tvn7;
            TV7 = tv7;
            TVU7 = tvu7;
        }

        /// <summary>
        /// PType is text and comes first in the constructor, ahead of FzNo, which leads in the
        /// other records.
        /// </summary>
        public string PType { get; set; }
        public int FzNo { get; set; }
        public int PointNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Addre { get; set; }
        public string SDescrib { get; set; }
        public int RunState { get; set; }
        public DateTime RunTime { get; set; }
        public double V { get; set; }
        public string TVN1 { get; set; }
        public string TV1 { get; set; }
        public string TVU1 { get; set; }
        public string TVN2 { get; set; }
        public string TV2 { get; set; }
        public string TVU2 { get; set; }
        public string TVN3 { get; set; }
        public string TV3 { get; set; }
        public string TVU3 { get; set; }
        public string TVN4 { get; set; }
        public string TV4 { get; set; }
        public string TVU4 { get; set; }
        public string TVN5 { get; set; }
        public string TV5 { get; set; }
        public string TVU5 { get; set; }
        public string TVN6 { get; set; }
        public string TV6 { get; set; }
        public string TVU6 { get; set; }
        public string TVN7 { get; set; }
        public string TV7 { get; set; }
        public string TVU7 { get; set; }
    }
}
