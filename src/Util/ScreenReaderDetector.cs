using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace WelneZa.Util
{
    /// <summary>
    /// Tells whether JAWS or NVDA is installed and whether a screen reader runs now. Every answer
    /// is false off Windows or when the system can't be asked.
    /// </summary>
    public static class ScreenReaderDetector
    {
        private const uint SPI_GETSCREENREADER = 0x0046;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref bool pvParam, uint fWinIni);

        public static bool IsJawsInstalled() => HasMachineKey(@"SOFTWARE\Freedom Scientific\JAWS");

        public static bool IsNvdaInstalled() => HasMachineKey(@"SOFTWARE\NVDA");

        /// <summary>
        /// The system's screen reader flag, which JAWS, NVDA and Narrator set while they run.
        /// </summary>
        public static bool IsScreenReaderActive()
        {
            if (!OperatingSystem.IsWindows()) return false;
            try
            {
                bool active = false;
                return SystemParametersInfo(SPI_GETSCREENREADER, 0, ref active, 0) && active;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool HasMachineKey(string path)
        {
            if (!OperatingSystem.IsWindows()) return false;
            try
            {
                foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                {
                    using RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(path);
                    if (key != null) return true;
                }
            }
            catch (Exception) { }
            return false;
        }
    }
}
