// Stand-in for the operating system's file-mapping calls that the native ComputeEngine library makes
// for reading FCS files: handles are GCHandles over .NET's FileStream and MemoryMappedFile.
using System.Runtime.InteropServices;

namespace Compute
{
    internal static unsafe partial class NativeMethods
    {
        internal static uint GetAllocationGranularity()
        {
            return 65536;
        }

        internal static void CloseHandle(void* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr((System.IntPtr)handle);
            ((System.IDisposable)gcHandle.Target).Dispose();
            gcHandle.Free();
        }
    }
}
