/*
 * Log entry fields: time, module name and message text, all strings.
 */
using System;

namespace EdidTool
{
    public class LogItem
    {
        public String time;
        public string module;
        public String content;
    }
}
