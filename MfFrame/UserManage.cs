/*
 * A plain user record set by the constructor; the example program passes 0 as Id when adding a
 * user and prints Id, UserName, LandName and Ptype of those it reads back.
 */
namespace IXVOTEC.MfMis.MfFrame
{
    /// <summary>
    /// 系统用户
    /// </summary>
    public class UserManage
    {
        public UserManage(int id, string userName, string landName, string mm, string ptype)
        {
            Id = id;
            UserName = userName;
            LandName = landName;
            Mm = mm;
            Ptype = ptype;
        }

        public int Id { get; set; }
        public string UserName { get; set; }
        public string LandName { get; set; }
        public string Mm { get; set; }
        public string Ptype { get; set; }
    }
}
