using System;
using System.Collections;
using IXVOTEC.MfMis.MfDataAccess;
using IXVOTEC.MfMis.MfEntityModel;
using IXVOTEC.MfMis.MfFrame;

// Adds a user and a unit code through the library, then lists what the database holds.
SystemUserAccess users = new SystemUserAccess();
users.AddUser(new UserManage(0, "张工", "zhang", "123456", "管理员"));
UnitRelatingAccess units = new UnitRelatingAccess();
units.SetUnitCode("城东调压站进口压力", "P0101");

Console.WriteLine("用户:");
foreach (UserManage user in users.GetUsers())
    Console.WriteLine($"  {user.Id} {user.UserName} {user.LandName} {user.Ptype}");
Console.WriteLine("单位编号:");
foreach (DictionaryEntry entry in units.GetRelating())
    Console.WriteLine($"  {entry.Key} = {((UnitRelating)entry.Value).UnitCode}");
