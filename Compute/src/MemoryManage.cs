using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Compute
{
	public delegate void OutOfManage();

	/// <summary>
	/// Static pass-through to the native memory manager; every call acts on process-wide native
	/// state.
	/// </summary>
	public class MemoryManage
	{
		private static OutOfManage m_CallOutOfMemory;

		private static object m_oHost;

		/// <summary>
		/// Handle that can keep a callback delegate alive while native code holds a pointer to it.
		/// </summary>
		private static GCHandle m_gcHandleOfCallbackDelegate;

		public MemoryManage()
		{
		}

		/// <summary>
		/// Passes the segment, block and capacity settings to the native memory manager unchanged;
		/// no values are checked here.
		/// </summary>
		public static void InitMemoryManage(int segmentSize, int blockCount, int initCount, int capacity, int capacityInt)
		{
			UnmanagedMethods.InitMemoryManage(segmentSize, blockCount, initCount, capacity, capacityInt);
		}

		public static void ReleaseAll()
		{
			UnmanagedMethods.ReleaseAll();
		}

		/// <summary>
		/// Unlike ReleaseAll, this returns the native memory manager to its initial state instead
		/// of freeing everything.
		/// </summary>
		public static void ReleaseToInit()
		{
			UnmanagedMethods.ReleaseToInit();
		}

		/// <summary>
		/// The upper size is a 64-bit value, so limits larger than int can be set.
		/// </summary>
		public static void SetUpperSize(long upperSize)
		{
			UnmanagedMethods.SetUpperSize(upperSize);
		}

		public static long GetUpperSize()
		{
			return UnmanagedMethods.GetUpperSize();
		}

		public static long GetUseSize()
		{
			return UnmanagedMethods.GetUseSize();
		}

		public static int GetSegmentSize()
		{
			return UnmanagedMethods.GetSegmentSize();
		}

		public static int GetCapacity()
		{
			return UnmanagedMethods.GetCapacity();
		}

		public static int GetCapacityInt()
		{
			return UnmanagedMethods.GetCapacityInt();
		}
	}
}
