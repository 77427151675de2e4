// Stand-in for the native ComputeEngine library: its memory manager, which hands out blocks of
// Capacity floats from a free list and takes them back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ComputeEngine;

namespace Compute
{
    internal static unsafe class UnmanagedMethods
    {
        private static int m_SegmentSize;
        private static int m_BlockCount;
        private static int m_InitCount;
        private static int m_Capacity;
        private static int m_CapacityInt;
        private static long m_UpperSize;
        private static readonly Stack<IntPtr> m_FreeBlocks = new Stack<IntPtr>();
        private static readonly HashSet<IntPtr> m_UsedBlocks = new HashSet<IntPtr>();

        internal static void* @new(ulong size)
        {
            return NativeMethods.New(size);
        }

        internal static void delete(void* pointer)
        {
            NativeMethods.Delete(pointer);
        }

        internal static CENthElementSection* ConstructNthElementSection(CENthElementSection* section)
        {
            return section;
        }

        /// <summary>Starts the manager anew: blocks made under earlier values are freed first.</summary>
        internal static void InitMemoryManage(int segmentSize, int blockCount, int initCount, int capacity, int capacityInt)
        {
            ReleaseAll();
            m_SegmentSize = segmentSize;
            m_BlockCount = blockCount;
            m_InitCount = initCount;
            m_Capacity = capacity;
            m_CapacityInt = capacityInt;
            ReleaseToInit();
        }

        private static long BlockSize
        {
            get { return (long)m_Capacity * sizeof(float); }
        }

        internal static float* AllocateBlock()
        {
            if (m_UpperSize != 0 && GetUseSize() + BlockSize > m_UpperSize)
            {
                throw new OutOfMemoryException("The memory manager's upper size is reached.");
            }
            float* block = m_FreeBlocks.Count > 0 ? (float*)m_FreeBlocks.Pop() : (float*)NativeMemory.Alloc((nuint)BlockSize);
            NativeMemory.Clear(block, (nuint)BlockSize);
            m_UsedBlocks.Add((IntPtr)block);
            return block;
        }

        /// <summary>Takes back a block it handed out; any other pointer, or one given back already, is ignored.</summary>
        internal static void FreeBlock(void* block)
        {
            if (m_UsedBlocks.Remove((IntPtr)block))
            {
                m_FreeBlocks.Push((IntPtr)block);
            }
        }

        internal static void ReleaseAll()
        {
            foreach (IntPtr block in m_FreeBlocks)
            {
                NativeMemory.Free((void*)block);
            }
            foreach (IntPtr block in m_UsedBlocks)
            {
                NativeMemory.Free((void*)block);
            }
            m_FreeBlocks.Clear();
            m_UsedBlocks.Clear();
        }

        internal static void ReleaseToInit()
        {
            ReleaseAll();
            for (int i = 0; i < m_InitCount; i++)
            {
                m_FreeBlocks.Push((IntPtr)NativeMemory.Alloc((nuint)BlockSize));
            }
        }

        internal static void SetUpperSize(long upperSize)
        {
            m_UpperSize = upperSize;
        }

        internal static long GetUpperSize()
        {
            return m_UpperSize;
        }

        internal static long GetUseSize()
        {
            return m_UsedBlocks.Count * BlockSize;
        }

        internal static int GetSegmentSize()
        {
            return m_SegmentSize;
        }

        internal static int GetCapacity()
        {
            return m_Capacity;
        }

        internal static int GetCapacityInt()
        {
            return m_CapacityInt;
        }
    }
}
