/*
 * A plain data record of five strings, all set by the constructor. The example program reads
 * UnitCode from each value of the collection that UnitRelatingAccess.GetRelating returns.
 */
namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 单位与设备编号的对应
    /// </summary>
    public class UnitRelating
    {
        public UnitRelating(string unitName, string unitCode, string unitType, string addre, string remark)
        {
            UnitName = unitName;
            UnitCode = unitCode;
            UnitType = unitType;
            Addre = addre;
            Remark = remark;
        }

        public string UnitName { get; set; }
        public string UnitCode { get; set; }
        public string UnitType { get; set; }
        public string Addre { get; set; }
        public string Remark { get; set; }
    }
}
