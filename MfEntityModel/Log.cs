/*
 * A plain data record of one time and two strings, all set by the constructor and each settable
 * afterwards.
 */
using System;

namespace IXVOTEC.MfMis.MfEntityModel
{
    /// <summary>
    /// 调压站运行日志
    /// </summary>
    public class Log
    {
        public Log(DateTime logTime, string logContent, string logBackup)
        {
            LogTime = logTime;
            LogContent = logContent;
            LogBackup = logBackup;
        }

        public DateTime LogTime { get; set; }
        public string LogContent { get; set; }
        public string LogBackup { get; set; }
    }
}
