/*
 * Keeps the user's settings in a JSON file in the working directory and the trial start time in
 * the current user's registry. getCfg and saveCfg round-trip CfgFileSettins through Json.NET.
 * Every failure ends in null or a log line instead of an exception, so callers must handle a null
 * settings object. The registry value is stored in a scrambled text form that only DecryptTime
 * reverses.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using Newtonsoft.Json;

namespace EdidTool
{
    public class CfgFileSettins
    {
    
        /// <summary>
        /// 0 selects Chinese texts and the first advert list elsewhere in the program; any other
        /// value selects English.
        /// </summary>
        public int Lang { get; set; }

        public int display_count { get; set; }
        
        /// <summary>
        /// 首次运行时间（格式：yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public string FirstRunTime { get; set; }

        /// <summary>
        /// Parameterless constructor that lets Json.NET create the object before filling its
        /// properties.
        /// </summary>
        public CfgFileSettins()
        {

        }
    }

    class CfgFileSettinsUtils
    {
        /// <summary>
        /// A relative name, so the file is read and written in the process's current working
        /// directory.
        /// </summary>
        static string cfg_file = "cfg.json";

        /// <summary>
        /// Returns null when the file is missing or unreadable and when its contents are not valid
        /// JSON for this type. Properties absent from the file keep their defaults of 0 or null.
        /// </summary>
        public static CfgFileSettins getCfg()
        {
            string filename = cfg_file;
            string doc = string.Empty;

            try
            {
                doc = File.ReadAllText(filename);
            }
            catch (Exception ex)
            {
                // 不写日志，直接返回null即可
                return null;
            }

            CfgFileSettins cfg = null;
            try
            {
               cfg = (CfgFileSettins)JsonConvert.DeserializeObject(doc, typeof(CfgFileSettins));
            }
            catch (Exception ex)
            {
                // 不写日志，直接返回null即可
                return null;
            }

            return cfg;
        }

        /// <summary>
        /// Writes indented JSON and replaces the whole file. A write failure is only logged, so the
        /// caller is not told.
        /// </summary>
        public static void saveCfg( CfgFileSettins cfg )
        {
            string json = JsonConvert.SerializeObject(cfg, Formatting.Indented);
            try
            {
                File.WriteAllText(cfg_file, json);
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("写配置文件失败：" + ex.Message);
                return;
            }
        }
    }

    /// <summary>
    /// 试用期注册表管理
    /// 简单加密防止用户轻易修改
    /// </summary>
    class RegistryTrialHelper
    {
        private const string REG_KEY_PATH = @"Software\SuperEDID";
        private const string REG_VALUE_NAME = "InstallTime";
        
        /// <summary>
        /// 获取首次运行时间
        /// </summary>
        public static string GetFirstRunTime()
        {
            // Returns null when the key or value is missing, when the stored text lacks the
            // markers or is not valid Base64, and when reading the registry throws, which is
            // logged.
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_PATH))
                {
                    if (key != null)
                    {
                        object value = key.GetValue(REG_VALUE_NAME);
                        if (value != null)
                        {
                            // 解密
                            return DecryptTime(value.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("读取注册表失败：" + ex.Message);
            }
            
            return null;
        }
        
        /// <summary>
        /// 保存首次运行时间到注册表
        /// </summary>
        public static void SetFirstRunTime(string time)
        {
            // Creates the key under the current user if needed and overwrites the value; errors
            // are logged, not thrown.
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REG_KEY_PATH))
                {
                    if (key != null)
                    {
                        // 加密后再保存
                        string encrypted = EncryptTime(time);
                        key.SetValue(REG_VALUE_NAME, encrypted, Microsoft.Win32.RegistryValueKind.String);
                        LogHelper.Instance.Write("已保存试用期信息到注册表");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("写入注册表失败：" + ex.Message);
            }
        }
        
        /// <summary>
        /// 简单加密（防止用户直接看到时间，不是为了安全）
        /// </summary>
        private static string EncryptTime(string time)
        {
            // Example: "abc" becomes Base64 "YWJj", reversed "jJWY", and is stored as
            // "SYS_jJWY_CFG". If encoding throws, for example on a null time, the input is
            // returned unchanged, and such a value reads back as null because it lacks the
            // markers.
            try
            {
                // 1. Base64编码
                var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(time));
                
                // 2. 反转字符串
                var reversed = new string(base64.ToCharArray().Reverse().ToArray());
                
                // 3. 加头尾标记
                return "SYS_" + reversed + "_CFG";
            }
            catch
            {
                return time; // 加密失败则返回原文
            }
        }
        
        /// <summary>
        /// 解密
        /// </summary>
        private static string DecryptTime(string encrypted)
        {
            // Reverses EncryptTime: Substring(4, Length - 8) drops the 4-character prefix and
            // suffix, so "SYS_jJWY_CFG" (12 characters) gives "jJWY", which is reversed and
            // decoded back to "abc". A string shorter than 8 characters that still matches both
            // markers makes Substring throw, which also ends in null.
            try
            {
                // 检查格式
                if (encrypted.StartsWith("SYS_") && encrypted.EndsWith("_CFG"))
                {
                    // 去掉头尾
                    encrypted = encrypted.Substring(4, encrypted.Length - 8);
                    
                    // 反转回来
                    var reversed = new string(encrypted.ToCharArray().Reverse().ToArray());
                    
                    // Base64解码
                    var bytes = Convert.FromBase64String(reversed);
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            catch
            {
                // 解密失败
            }
            
            return null;
        }
    }
}
