using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Compute
{
	public partial class ComputeEngineEventSection : IDisposable
	{
		/// <summary>
		/// Pointer to the native event section; owned by this wrapper and released through Destroy.
		/// </summary>
		private unsafe ComputeEngine.ICEEventSection* m_ceEventSection;

		public unsafe ComputeEngineEventSection()
		{
			this.m_ceEventSection = null;
			if (this.m_ceEventSection == null)
			{
				// The null check right after the assignment always passes, so construction always
				// asks the factory for a new native section.
				this.m_ceEventSection = ComputeEngineFactory.CreateCEEventSection();
			}
		}

		private unsafe void Destroy()
		{
			if (this.m_ceEventSection != null)
			{
				NativeMethods.Delete(this.m_ceEventSection);
				this.m_ceEventSection = null;
			}
		}

		~ComputeEngineEventSection()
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
		/// Both branches call Destroy, so disposal and finalization release the native section in
		/// the same way.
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
