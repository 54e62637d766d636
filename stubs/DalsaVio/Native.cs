/*
 * Stand-in for the licence library, which can't be had here. get_code gives this machine's code
 * as an ANSI string in unmanaged memory, derived from the machine's name and id; verify_key always
 * refuses, so no key activates the program here.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace DalsaVio
{
    public static class Native
    {
        private static IntPtr code = IntPtr.Zero;

        public static IntPtr get_code()
        {
            if (code == IntPtr.Zero)
            {
                string machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                byte[] hash;
                using (SHA256 sha = SHA256.Create())
                {
                    hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + machineId));
                }
                string hex = BitConverter.ToString(hash, 0, 8).Replace("-", "");
                code = Marshal.StringToHGlobalAnsi(hex);
            }
            return code;
        }

        public static bool verify_key(string key, string machineCode)
        {
            return false;
        }
    }
}
