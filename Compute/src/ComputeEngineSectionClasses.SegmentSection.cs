using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Compute
{
	public class SegmentSection : SegmentSectionBase, IDisposable
	{
		~SegmentSection()
		{
			DestroyOnFinalize();
		}

		public virtual void Destroy()
		{
		}

		private void DestroyOnFinalize()
		{
			Destroy();
		}

		private void DestroyUnmanaged()
		{
			Destroy();
		}

		/// <summary>
		/// Both branches call the same Destroy, so disposal and finalization behave alike.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Destroy();
			}
			else
			{
				Destroy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
