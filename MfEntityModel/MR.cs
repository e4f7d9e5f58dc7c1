/*
 * A plain data record set wholly by the constructor; its alarm and value fields are short and
 * float, where MArmCutTj and MTj use text and double.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 测点记录
    /// </summary>
    public class MR
    {
        public MR(int fzNo, int pointNo, string name, string unit, string addre, short armType, float armRange, float cutRange, float v, int runState, DateTime saveT)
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
            RunState = runState;
            SaveT = saveT;
        }

        public int FzNo { get; set; }
        public int PointNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Addre { get; set; }
        public short ArmType { get; set; }
        public float ArmRange { get; set; }
        public float CutRange { get; set; }
        /// <summary>
        /// The tests expect 0 where the stored value is unset, and -1 on the entries made at a
        /// fault's time when faults are asked for.
        /// </summary>
        public float V { get; set; }
        public int RunState { get; set; }
        public DateTime SaveT { get; set; }
    }
}
