using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Compute
{
	public partial class ComputeEngineSegmentSection : IDisposable
	{
		/// <summary>
		/// Pointer to the native segment section, owned by this wrapper until Destroy releases it.
		/// </summary>
		private unsafe ComputeEngine.ICESegmentSection* m_ceSegmentSection;

		public unsafe ComputeEngineSegmentSection()
		{
			this.m_ceSegmentSection = null;
			if (this.m_ceSegmentSection == null)
			{
				// The preceding null check always passes, so every instance gets a fresh section
				// from the factory.
				this.m_ceSegmentSection = ComputeEngineFactory.CreateCESegmentSection();
			}
		}

		private unsafe void Destroy()
		{
			if (this.m_ceSegmentSection != null)
			{
				NativeMethods.Delete(this.m_ceSegmentSection);
				this.m_ceSegmentSection = null;
			}
		}

		~ComputeEngineSegmentSection()
		{
			this.ReleaseOnFinalize();
		}

		private void ReleaseOnDispose()
		{
			this.Destroy();
		}

		private void ReleaseOnFinalize()
		{
			this.Destroy();
		}

		/// <summary>
		/// Both branches call Destroy, so disposal and finalization take the same release path.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Destroy();
			}
			else
			{
				this.Destroy();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
