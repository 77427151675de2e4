// Stand-in for the operating system's file-mapping calls that the native ComputeEngine library makes
// for reading FCS files: handles are GCHandles over .NET's FileStream and MemoryMappedFile, and a
// view is a MemoryMappedViewAccessor kept until it is unmapped.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace Compute
{
    internal static unsafe partial class NativeMethods
    {
        private static readonly Dictionary<IntPtr, MemoryMappedViewAccessor> m_Views = new Dictionary<IntPtr, MemoryMappedViewAccessor>();

        internal static uint GetAllocationGranularity()
        {
            return 65536;
        }

        /// <summary>Opens an existing file; a missing one throws the .NET exception.</summary>
        internal static void* CreateFile(string fileName, bool write)
        {
            FileStream file = new FileStream(fileName, FileMode.Open, write ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite);
            return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(file));
        }

        internal static ulong GetFileSize(void* file)
        {
            return (ulong)((FileStream)GCHandle.FromIntPtr((IntPtr)file).Target).Length;
        }

        internal static void* CreateFileMapping(void* file)
        {
            FileStream stream = (FileStream)GCHandle.FromIntPtr((IntPtr)file).Target;
            MemoryMappedFile mapping = MemoryMappedFile.CreateFromFile(stream, null, 0, MemoryMappedFileAccess.Read, HandleInheritability.None, true);
            return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(mapping));
        }

        internal static byte* MapViewOfFile(void* fileMapping, uint offsetHigh, uint offsetLow, uint size)
        {
            MemoryMappedFile mapping = (MemoryMappedFile)GCHandle.FromIntPtr((IntPtr)fileMapping).Target;
            MemoryMappedViewAccessor view = mapping.CreateViewAccessor(((long)offsetHigh << 32) | offsetLow, size, MemoryMappedFileAccess.Read);
            byte* pointer = null;
            view.SafeMemoryMappedViewHandle.AcquirePointer(ref pointer);
            pointer += view.PointerOffset;
            m_Views.Add((IntPtr)pointer, view);
            return pointer;
        }

        /// <summary>
        /// A pointer that is not a view's start throws KeyNotFoundException in this stub, unlike
        /// Windows UnmapViewOfFile, which returns FALSE.
        /// </summary>
        internal static void UnmapViewOfFile(byte* pointer)
        {
            MemoryMappedViewAccessor view = m_Views[(IntPtr)pointer];
            m_Views.Remove((IntPtr)pointer);
            view.SafeMemoryMappedViewHandle.ReleasePointer();
            view.Dispose();
        }

        internal static void CloseHandle(void* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr((IntPtr)handle);
            ((IDisposable)gcHandle.Target).Dispose();
            gcHandle.Free();
        }
    }
}
