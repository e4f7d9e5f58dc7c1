/*
 * Checks user management and unit-code accessors. xUnit builds a new instance for each test, so
 * the constructor clears UserManage and UnitRelating before every test, and each test starts from
 * empty tables. The unit-code tests read results from Hashtables keyed by unit name.
 */
using System.Collections;
using System.Linq;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;
using Xunit;
using static IXVOTEC.MfMis.MfDataAccess.Tests.Db;

namespace IXVOTEC.MfMis.MfDataAccess.Tests
{
    /// <summary>System users and unit codes.</summary>
    public class UserAndUnitTests
    {
        private readonly UnitRelatingAccess units = new UnitRelatingAccess();

        public UserAndUnitTests() => Clear("UserManage", "UnitRelating");

        [Fact]
        public void SystemUserAccess_adds_lists_updates_and_deletes_users()
        {
            SystemUserAccess users = new SystemUserAccess();

            // The add passes Id 0, and the stored Id is read back from GetUsers for the later
            // update and delete.
            Assert.True(users.AddUser(new UserManage(0, "张工", "zhang", "123", "管理员")));
            UserManage added = Assert.Single(users.GetUsers().Cast<UserManage>());
            Assert.True(users.UpdateUser(new UserManage(added.Id, "张工", "zhang", "456", "操作员")));
            UserManage updated = Assert.Single(users.GetUsers().Cast<UserManage>());
            Assert.Equal(("456", "操作员"), (updated.Mm, updated.Ptype));
            Assert.True(users.DeleteUser(added.Id));
            Assert.Empty(users.GetUsers());

            // Once the row is gone, update and delete return false, so these results report
            // whether a row matched.
            Assert.False(users.UpdateUser(added));
            Assert.False(users.DeleteUser(added.Id));
        }

        [Fact]
        public void GetRelating_and_GetRelatingAndSensorname_give_each_code_its_type_and_address_and_none_where_it_finds_none()
        {
            Clear("SetFz", "SetS", "SetOnoff", "SetC", "XL_Define");
            Insert("SetFz", "FzNo, FzType, FA, P5C, P5A, P12C, P12A, P18C, P18A", 3, 1, "城东站", 10, "进口", 20, "门", 30, "出口");
            Insert("SetS", "TypeCode, Name", 10, "压力");
            Insert("SetOnoff", "TypeCode, Name", 20, "门禁");
            Insert("SetC", "TypeCode, Name", 30, "切断阀");
            Insert("XL_Define", "LCode, Addre", "L0201", "人民路");
            // Expected results: "P0300" (point 0) gives the station type "自动调节阀" with the station
            // name as address, and the L code takes "干管" and its address from XL_Define. Codes
            // with nothing to match ("P0307" has no P7C value, and the empty code) get empty type
            // and address.
            foreach (var (name, code) in new[] { ("调节阀", "P0300"), ("进口压力", "P0305"), ("站门", "P0312"), ("出口阀", "P0318"), ("人民路干管", "L0201"), ("未配置", "P0307"), ("空编号", "") })
                Insert("UnitRelating", "UnitName, UnitCode", name, code);

            Hashtable plain = units.GetRelating();
            Hashtable named = units.GetRelatingAndSensorname();

            // GetRelating leaves UnitType empty; only GetRelatingAndSensorname fills in type and
            // address.
            Assert.Equal(("P0305", ""), (((UnitRelating)plain["进口压力"]).UnitCode, ((UnitRelating)plain["进口压力"]).UnitType));
            Assert.Equal(new[] { ("空编号", "", ""), ("人民路干管", "干管", "人民路"), ("调节阀", "自动调节阀", "城东站"), ("进口压力", "压力", "进口"), ("未配置", "", ""), ("站门", "门禁", "门"), ("出口阀", "切断阀", "出口") },
                named.Values.Cast<UnitRelating>().OrderBy(u => u.UnitCode).Select(u => (u.UnitName, u.UnitType, u.Addre)));
        }

        [Fact]
        public void SetUnitCode_inserts_updates_and_with_an_empty_code_deletes()
        {
            Assert.True(units.SetUnitCode("进口压力", "P0305"));
            // Repeating the call for the same name replaces the code instead of adding a second
            // row.
            Assert.True(units.SetUnitCode("进口压力", "P0306"));
            Assert.Equal("P0306", ((UnitRelating)units.GetRelating()["进口压力"]).UnitCode);
            Assert.True(units.SetUnitCode("进口压力", ""));
            Assert.Empty(units.GetRelating());
            // An empty code for a name that has no row returns false.
            Assert.False(units.SetUnitCode("进口压力", ""));
        }

        [Fact]
        public void Deleting_one_unit_code_is_true_for_exactly_one_row_and_deleting_all_whenever_the_table_is_emptied()
        {
            foreach (string name in new[] { "a", "b", "c" }) Insert("UnitRelating", "UnitName, UnitCode", name, "P0101");

            // All three rows share code P0101, yet only row "a" is removed because deletion goes
            // by name; a second delete finds nothing and returns false.
            Assert.True(units.delunitrelating("a"));
            Assert.False(units.delunitrelating("a"));
            Assert.True(units.delAllUnitRelating());
            Assert.Empty(units.GetRelating());
            // Deleting everything returns true even when the table is already empty.
            Assert.True(units.delAllUnitRelating());
        }
    }
}
