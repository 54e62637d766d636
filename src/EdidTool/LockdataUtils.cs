/*
 * Loads and saves the per-monitor lock list as indented JSON in data.json, a relative path
 * resolved against the current working directory. getCfg turns a missing or unreadable file, or
 * malformed JSON, into an empty list so callers can add entries. saveCfg overwrites the whole file
 * and ignores write errors.
 */
using System;
using System.Collections.Generic;

namespace EdidTool
{
    class WsResult
    {
        public int code { get; set; }

        public bool result { get; set; }

        public String data { get; set; }
        public string message { get; set; }

    }

    class Lockdata
    {
        public List<LoclMonitorItem> list { get; set; }
    }

    class LoclMonitorItem
    {
        public int index { get; set; }
        /// <summary>
        /// Newtonsoft writes byte arrays as base64 strings and reads them back the same way.
        /// </summary>
        public byte[] edid {  get; set; }

        public bool is_lock { get; set; }
    }

    class LockdataUtils
    {
        static string cfg_file = "data.json";

        public static Lockdata getCfg()
        {
            string filepath = cfg_file;
            string content = string.Empty;

            try
            {
                content = System.IO.File.ReadAllText(filepath);
            }
            catch(Exception e0)
            {
                List<LoclMonitorItem> list = new List<LoclMonitorItem>();

                return new Lockdata()
                {
                    list = list
                };
            }
            Lockdata readCfg = null;
            try
            {
                // An empty file or the JSON literal null yields null here, and a document without a
                // list property leaves list null; both get the empty list below.
                readCfg = (Lockdata)Newtonsoft.Json.JsonConvert.DeserializeObject(content, typeof(Lockdata));
            }
            catch (Exception e1)
            {
                List<LoclMonitorItem> list = new List<LoclMonitorItem>();

                return new Lockdata()
                {
                    list = list
                };
            }

            readCfg ??= new Lockdata();
            readCfg.list ??= new List<LoclMonitorItem>();
            return readCfg;
        }

        public static void saveCfg(Lockdata cfg)
        {
            string content = Newtonsoft.Json.JsonConvert.SerializeObject(cfg, Newtonsoft.Json.Formatting.Indented);
            try
            {
                System.IO.File.WriteAllText(cfg_file, content);
            }
            catch (Exception e0)
            {
            }
        }
    }

}
