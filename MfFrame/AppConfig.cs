using System.Configuration;

namespace IXVOTEC.MfMis.MfFrame
{
    /// <summary>
    /// 读取程序配置文件
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// The connection string of that name from the running program's configuration file
        /// (the connectionStrings section of its App.config).
        /// </summary>
        public static string GetConnectionString(string name)
        {
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }
    }
}
