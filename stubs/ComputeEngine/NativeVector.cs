// Stand-in for the native ComputeEngine library: the one vector routine behind every std vector
// handle, laid out like a C++ vector as First, Last and End pointers.
using System;
using System.Runtime.InteropServices;

namespace ComputeEngine
{
    internal static unsafe class NativeVector
    {
        private struct Layout { public byte* First; public byte* Last; public byte* End; }

        internal static T* Construct<T>(T* handle, ulong count, int size) where T : unmanaged
        {
            Layout* vector = (Layout*)handle;
            vector->First = (byte*)NativeMemory.AllocZeroed((nuint)(count * (ulong)size));
            vector->Last = vector->End = vector->First + count * (ulong)size;
            return handle;
        }

        internal static void Destroy(void* handle)
        {
            Layout* vector = (Layout*)handle;
            NativeMemory.Free(vector->First);
            vector->First = vector->Last = vector->End = null;
        }

        internal static void Clear(void* handle)
        {
            ((Layout*)handle)->Last = ((Layout*)handle)->First;
        }

        internal static int Count(void* handle, int size)
        {
            return (int)((((Layout*)handle)->Last - ((Layout*)handle)->First) / size);
        }

        internal static int Capacity(void* handle, int size)
        {
            return (int)((((Layout*)handle)->End - ((Layout*)handle)->First) / size);
        }

        /// <summary>Appends one element of size bytes, doubling the storage when it is full.</summary>
        internal static void PushBack(void* handle, void* element, int size)
        {
            Layout* vector = (Layout*)handle;
            if (vector->Last == vector->End)
            {
                int count = Count(handle, size);
                int capacity = Math.Max(1, 2 * count);
                vector->First = (byte*)NativeMemory.Realloc(vector->First, (nuint)(capacity * size));
                vector->Last = vector->First + count * size;
                vector->End = vector->First + capacity * size;
            }
            Buffer.MemoryCopy(element, vector->Last, size, size);
            vector->Last += size;
        }

        /// <summary>Erases the first element that holds the given pointer; none found, nothing changes.</summary>
        internal static void ErasePointer(void* handle, void* pointer)
        {
            Layout* vector = (Layout*)handle;
            for (void** item = (void**)vector->First; item < (void**)vector->Last; item++)
            {
                if (*item == pointer)
                {
                    Buffer.MemoryCopy(item + 1, item, vector->Last - (byte*)item, vector->Last - (byte*)(item + 1));
                    vector->Last -= sizeof(void*);
                    return;
                }
            }
        }
    }
}
