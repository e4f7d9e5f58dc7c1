/*
 * A plain data record with fifteen properties, each copied from the constructor argument in the
 * same position. Nothing here ties the numeric settings to each other: no range, order or relation
 * between them is checked, so any such rule rests with the code that builds the record.
 */
namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 测点设置信息
    /// </summary>
    public class Point_Info
    {
        public Point_Info(int fzNo, int pointNo, string name, string unit, string addre, double maxS, double minS, double armS, double armRemove, double cutS, double cutRemove, double errorRang, int armType, string state0, string state1)
        {
            FzNo = fzNo;
            PointNo = pointNo;
            Name = name;
            Unit = unit;
            Addre = addre;
            MaxS = maxS;
            MinS = minS;
            ArmS = armS;
            ArmRemove = armRemove;
            CutS = cutS;
            CutRemove = cutRemove;
            ErrorRang = errorRang;
            ArmType = armType;
            State0 = state0;
            State1 = state1;
        }

        public int FzNo { get; set; }
        public int PointNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Addre { get; set; }
        public double MaxS { get; set; }
        public double MinS { get; set; }
        public double ArmS { get; set; }
        public double ArmRemove { get; set; }
        public double CutS { get; set; }
        public double CutRemove { get; set; }
        public double ErrorRang { get; set; }
        /// <summary>
        /// This record holds ArmType as an int, while MR holds it as a short and MTj and MArmCutTj
        /// hold it as text, so moving the value between these records needs a conversion.
        /// </summary>
        public int ArmType { get; set; }
        public string State0 { get; set; }
        public string State1 { get; set; }
    }
}
