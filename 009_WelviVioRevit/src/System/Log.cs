/*
 * Static file logger. The type initializer fixes one log path under the working location, named
 * after the executing assembly and the start date, and creates its folder. Info, Warning and Error
 * turn each string into a timestamped, tab-separated line and append it to that file, but only
 * while Enabled is true, and Enabled starts false.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace System
{
    public static class Log
    {
        private static readonly string WorkingLocation;
        private static readonly string LogFile;

        static Log()
        {
            WorkingLocation = string.IsNullOrEmpty(WelviVio.LIB.Product.WorkingLocation) ? Environment.ExpandEnvironmentVariables(@"%appdata%\WelviVio\HYRME2016") : WelviVio.LIB.Product.WorkingLocation;
            // The date is taken when the type initializes, so a session that runs past midnight
            // keeps writing to the first day's file.
            LogFile = Path.Combine(WorkingLocation, string.Format(@"log\{0}\{1}.log", Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location), DateTime.Now.ToString("yyyy-MM-dd")));

            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));

            Enabled = false;
        }

        public static bool Enabled { get; set; }

        public static void Element(Element element)
        {
            if (element == null)
            {
                Warning("Element is Null ");
                return;
            }

            Info(string.Format("Element Name = {0} , Mark={1}, Type =  {2}, Id = {3}", element.Name, element.GetMark(), element.GetType(), element.Id.IntegerValue));
        }

        public static void XYZ(XYZ point)
        {
            if (point == null)
            {
                Warning("Point is Null ");
                return;
            }

            Info(string.Format("Point  = [{0} , {1},  {2}]", point.X, point.Y, point.Z));
        }


        /// <summary>
        /// 写入日志文件
        /// </summary>
        /// <param name="msgs">写入消息，一个字符串代表一行</param>
        private static void WriteLog(IEnumerable<string> msgs)
        {
            // Formatting is deferred: timestamps are taken when these lines are enumerated below,
            // and nothing is formatted while logging is off. An empty message list arrives here as
            // null, and ForEach treats null as empty.
            if (!Enabled) return;

            //写日志记录
            StreamWriter sw = File.Exists(LogFile) ? File.AppendText(LogFile) : File.CreateText(LogFile);

            msgs.ForEach(s => sw.WriteLine(s));

            sw.Close();
        }

        private static string FormatMessage(string msgType, string msg)
        {
            // Joins time, type and message with a tab and then two tabs; the time has second
            // precision.
            return string.Format("{0}\t{1}\t\t{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msgType, msg);
        }

        public static void Info(params string[] msgs)
        {
            Info(msgs.AsEnumerable());
        }

        public static void Info(IEnumerable<string> msgs)
        {
            var formatMsgs = msgs.ForEach(s => FormatMessage("Info", s));
            WriteLog(formatMsgs);
        }

        public static void Warning(params string[] msgs)
        {
            Warning(msgs.AsEnumerable());
        }

        public static void Warning(IEnumerable<string> msgs)
        {
            var formatMsgs = msgs.ForEach(s => FormatMessage("Warning", s));
            WriteLog(formatMsgs);
        }

        public static void Error(params string[] msgs)
        {
            Error(msgs.AsEnumerable());
        }

        public static void Error(IEnumerable<string> msgs)
        {
            var formatMsgs = msgs.ForEach(s => FormatMessage("Error", s));
            WriteLog(formatMsgs);
        }
    }
}
