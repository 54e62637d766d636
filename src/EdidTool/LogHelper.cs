/*
 * Appends time-stamped lines, with the source file that wrote them, to log.txt in the working
 * directory. Write may be called from any thread; one lock keeps lines whole. dispose closes the
 * file, and a later Write opens it again.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace EdidTool
{
    public class LogHelper
    {
        public static LogHelper Instance { get; } = new LogHelper();

        private static string log_file = "log.txt";
        private readonly object locker = new object();
        private StreamWriter writer;

        private LogHelper()
        {
        }

        /// <summary>
        /// Failures to write are ignored, so logging never stops the caller.
        /// </summary>
        public void Write(string content, [CallerFilePath] string source = "")
        {
            LogItem item = new LogItem()
            {
                time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                module = Path.GetFileNameWithoutExtension(source),
                content = content
            };

            lock (locker)
            {
                try
                {
                    if (writer == null)
                    {
                        writer = new StreamWriter(log_file, true, Encoding.UTF8) { AutoFlush = true };
                    }
                    writer.WriteLine(item.time + " [" + item.module + "] " + item.content);
                }
                catch (Exception)
                {
                }
            }
        }

        public void dispose()
        {
            lock (locker)
            {
                writer?.Dispose();
                writer = null;
            }
        }
    }
}
