/*
 * A plain data record: the constructor copies its ten arguments into the matching properties and
 * leaves DateString, the one property it does not take, null until a caller sets it.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 执行机构记录
    /// </summary>
    public class CF_R
    {
        public CF_R(int fzNo, string addre, double f, double p, double t, double c, double qms, double qps, DateTime saveT, int addT)
        {
            FzNo = fzNo;
            Addre = addre;
            F = f;
            P = p;
            T = t;
            C = c;
            Qms = qms;
            Qps = qps;
            SaveT = saveT;
            AddT = addT;
        }

        public int FzNo { get; set; }
        public string Addre { get; set; }
        public double F { get; set; }
        public double P { get; set; }
        public double T { get; set; }
        public double C { get; set; }
        public double Qms { get; set; }
        public double Qps { get; set; }
        public DateTime SaveT { get; set; }
        public int AddT { get; set; }
        /// <summary>
        /// The tests expect GetCFR2 to fill this with the range start and end joined by "---&gt;".
        /// </summary>
        public string DateString { get; set; }
    }
}
