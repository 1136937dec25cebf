/*
 * Reads, through user32, the handles of the process's window station and of the calling thread's
 * desktop, both returned as raw IntPtr values.
 */
using System;
using System.Runtime.InteropServices;

namespace RoboLibrary.Native
{
    public static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetProcessWindowStation();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr GetThreadDesktop(int dwThreadId);

        /// <summary>
        /// The desktop of the calling thread.
        /// </summary>
        public static IntPtr GetProcessDesktop()
        {
            // Passes the operating-system ID of the thread making the call.
            return GetThreadDesktop(AppDomain.GetCurrentThreadId());
        }
    }
}
