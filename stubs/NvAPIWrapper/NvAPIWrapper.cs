/*
 * Stand-in for the NVAPI wrapper library and the NVIDIA GPU and driver behind it, which can't be
 * had here. Only the members this project calls are present.
 *
 * GPUs come from the setting NVAPI_GPUS, "Name=0,1;Other name=2": each GPU by its full name with
 * the indices in Screen.AllScreens of the screens it drives; empty, Initialize fails as it does
 * without an NVIDIA GPU. Unset, one professional GPU drives every screen. Every driven screen is an active, available and connected display whose scan-out
 * size is the screen's size. EDID overrides are files "<display id>.edid" in one state folder,
 * NVAPI_STUB_STATE, else "nvapi-stub" in the temp folder; the lockEdid stand-in reads the same
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NvAPIWrapper.Display;
using NvAPIWrapper.GPU;

namespace NvAPIWrapper
{
    public static class NVIDIA
    {
        private static PhysicalGPU[] gpus;

        public static void Initialize()
        {
            string setting = Environment.GetEnvironmentVariable("NVAPI_GPUS");
            if (setting == null)
            {
                gpus = new[] { new PhysicalGPU("NVIDIA RTX A4000", Enumerable.Range(0, Screen.AllScreens.Length)) };
                return;
            }

            var list = new List<PhysicalGPU>();
            foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = entry.LastIndexOf('=');
                string name = eq < 0 ? entry : entry.Substring(0, eq);
                string indices = eq < 0 ? "" : entry.Substring(eq + 1);
                list.Add(new PhysicalGPU(name.Trim(), indices.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim()))));
            }
            if (list.Count == 0)
            {
                // As the driver does on a machine without an NVIDIA GPU.
                throw new InvalidOperationException("NVAPI_NVIDIA_DEVICE_NOT_FOUND");
            }
            gpus = list.ToArray();
        }

        internal static PhysicalGPU[] GPUs
        {
            get
            {
                if (gpus == null)
                {
                    throw new InvalidOperationException("NVAPI_API_NOT_INITIALIZED");
                }
                return gpus;
            }
        }

        internal static uint DisplayIdOfScreen(int screenIndex)
        {
            return 0x80061080u + (uint)screenIndex;
        }

        internal static string OverridePath(uint displayId)
        {
            string folder = Environment.GetEnvironmentVariable("NVAPI_STUB_STATE");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "nvapi-stub");
            }
            return Path.Combine(folder, displayId + ".edid");
        }
    }
}

namespace NvAPIWrapper.Native
{
    public static class DisplayApi
    {
        /// <summary>Throws for a screen that no GPU drives, as the driver does for other adapters' screens.</summary>
        public static uint GetDisplayIdByDisplayName(string displayName)
        {
            Screen[] screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i].DeviceName == displayName && NVIDIA.GPUs.Any(gpu => gpu.ScreenIndices.Contains(i)))
                {
                    return NVIDIA.DisplayIdOfScreen(i);
                }
            }
            throw new InvalidOperationException("NVAPI_NVIDIA_DEVICE_NOT_FOUND: " + displayName);
        }
    }
}

namespace NvAPIWrapper.GPU
{
    public class GPUOutput
    {
        internal GPUOutput(PhysicalGPU gpu, uint displayId)
        {
            PhysicalGPU = gpu;
            DisplayId = displayId;
        }

        internal uint DisplayId { get; }

        public PhysicalGPU PhysicalGPU { get; }
    }

    public class PhysicalGPU
    {
        internal PhysicalGPU(string fullName, IEnumerable<int> screenIndices)
        {
            FullName = fullName;
            ScreenIndices = screenIndices.ToArray();
        }

        internal int[] ScreenIndices { get; }

        public string FullName { get; }

        public GPUOutput[] ActiveOutputs
        {
            get { return GetDisplayDevices().Select(d => d.Output).ToArray(); }
        }

        public static PhysicalGPU[] GetPhysicalGPUs()
        {
            return NVIDIA.GPUs;
        }

        public DisplayDevice[] GetDisplayDevices()
        {
            Screen[] screens = Screen.AllScreens;
            return ScreenIndices.Where(i => i < screens.Length)
                .Select(i => new DisplayDevice(this, NVIDIA.DisplayIdOfScreen(i), screens[i].Bounds.Width, screens[i].Bounds.Height))
                .ToArray();
        }

        /// <summary>The stored override, else a 128-byte base EDID of the display.</summary>
        public byte[] ReadEDIDData(GPUOutput output)
        {
            string path = NVIDIA.OverridePath(output.DisplayId);
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
            DisplayDevice display = GetDisplayDevices().First(d => d.DisplayId == output.DisplayId);
            return BaseEdid(display.DisplayId, display.ScanOutInformation.TargetDisplayWidth, display.ScanOutInformation.TargetDisplayHeight);
        }

        public void WriteEDIDData(DisplayDevice display, byte[] edidData)
        {
            WriteEDIDData(display.Output, edidData);
        }

        /// <summary>Stores the bytes as the display's override; empty data removes the override.</summary>
        public void WriteEDIDData(GPUOutput output, byte[] edidData)
        {
            string path = NVIDIA.OverridePath(output.DisplayId);
            if (edidData.Length == 0)
            {
                File.Delete(path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, edidData);
        }

        private static byte[] BaseEdid(uint displayId, int width, int height)
        {
            var edid = new byte[128];
            new byte[] { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 }.CopyTo(edid, 0);
            BitConverter.GetBytes(displayId).CopyTo(edid, 12); // serial number
            edid[18] = 1; // EDID 1.3
            edid[19] = 3;
            // First detailed timing descriptor: 148.5 MHz pixel clock and the active size.
            edid[54] = 0x02;
            edid[55] = 0x3A;
            edid[56] = (byte)(width & 0xFF);
            edid[58] = (byte)((width >> 8) << 4);
            edid[59] = (byte)(height & 0xFF);
            edid[61] = (byte)((height >> 8) << 4);
            edid[127] = (byte)(256 - edid.Take(127).Sum(b => b) % 256);
            return edid;
        }
    }
}

namespace NvAPIWrapper.Display
{
    public class ScanOutInformation
    {
        internal ScanOutInformation(int width, int height)
        {
            TargetDisplayWidth = width;
            TargetDisplayHeight = height;
        }

        public int TargetDisplayWidth { get; }

        public int TargetDisplayHeight { get; }
    }

    public class DisplayDevice
    {
        internal DisplayDevice(PhysicalGPU gpu, uint displayId, int width, int height)
        {
            DisplayId = displayId;
            Output = new GPUOutput(gpu, displayId);
            ScanOutInformation = new ScanOutInformation(width, height);
        }

        public uint DisplayId { get; }

        public GPUOutput Output { get; }

        public ScanOutInformation ScanOutInformation { get; }

        public bool IsActive { get { return true; } }

        public bool IsAvailable { get { return true; } }

        public bool IsConnected { get { return true; } }
    }
}
