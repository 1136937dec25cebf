using System;
using System.Runtime.InteropServices;

namespace RoboLibrary.Native
{
    /// <summary>
    /// Holds a handle that belongs to someone else, such as the process's window station, so
    /// that it can be passed where a SafeHandle is asked for; it is never closed.
    /// </summary>
    public class GenericSafeHandle : SafeHandle
    {
        public GenericSafeHandle(IntPtr handle)
            : base(IntPtr.Zero, false)
        {
            SetHandle(handle);
        }

        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            return true;
        }
    }
}
