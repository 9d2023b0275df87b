using System;
using System.Runtime.InteropServices;

namespace WelneZa.Util
{
    /// <summary>
    /// Lets a 32-bit process on 64-bit Windows reach the real System32 folder; in a 64-bit
    /// process the calls change nothing and answer false.
    /// </summary>
    public static class Wow64Interop
    {
        [DllImport("kernel32.dll", EntryPoint = "Wow64DisableWow64FsRedirection", SetLastError = true)]
        public static extern bool DisableWow64FSRedirection(ref IntPtr oldValue);

        [DllImport("kernel32.dll", EntryPoint = "Wow64RevertWow64FsRedirection", SetLastError = true)]
        public static extern bool RevertWow64FSRedirection(IntPtr oldValue);
    }
}
