/*
 * Writes a message through NLog to the logger named by fileName, at a level chosen by an integer
 * code, and swallows any logging error.
 */
using NLog;

namespace M.Common.Helpers
{
    public class LogHelper
    {
        private enum LogLevel
        {
            Debug = 1,
            Info = 2,
            Trace = 3,
            Error = 4
        };

        /// <summary>
        /// logLevel takes the private enum's values 1-4, with Info as the default, and any other
        /// number writes nothing. Callers outside the class must pass the raw integer.
        /// </summary>
        public static void WriteLog(string message, string fileName = "common_all", int logLevel = (int)LogLevel.Info)
        {
            try
            {
                Logger logger = LogManager.GetLogger(fileName);
                switch (logLevel)
                {
                    case (int)LogLevel.Debug:
                        logger.Debug(message);
                        break;
                    case (int)LogLevel.Info:
                        logger.Info(message);
                        break;
                    case (int)LogLevel.Trace:
                        logger.Trace(message);
                        break;
                    case (int)LogLevel.Error:
                        logger.Error(message);
                        break;
                    default: break;
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
