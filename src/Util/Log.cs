using System;

namespace Dalvolia.Util
{
    /// <summary>
    /// minimal logging class. Write log items, get lines out
    /// </summary>
    public class Log
    {
        public static void LogMessage(string msg, object obj1, object obj2)
        {
            LogMessage(String.Format(msg, obj1, obj2));
        }
        public static void LogMessage(string msg, object obj)
        {
            LogMessage(String.Format(msg, obj));
        }
        /// <summary>
        /// All overloads end here and write to the console.
        /// </summary>
        public static void LogMessage(string msg)
        {
            Console.WriteLine(msg);
        }
    }

}
