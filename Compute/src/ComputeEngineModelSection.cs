using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Compute
{
	public partial class ComputeEngineModelSection : IDisposable
	{
		/// <summary>
		/// Pointer to the native model section, owned by this wrapper until Destroy releases it.
		/// </summary>
		private unsafe ComputeEngine.ICEModelSection* m_ceModelSection;

		public unsafe ComputeEngineModelSection()
		{
			this.m_ceModelSection = null;
			if (this.m_ceModelSection == null)
			{
				// The preceding null check always passes, so every instance gets a fresh section
				// from the factory.
				this.m_ceModelSection = ComputeEngineFactory.CreateCEModelSection();
			}
		}

		private unsafe void Destroy()
		{
			if (this.m_ceModelSection != null)
			{
				NativeMethods.Delete(this.m_ceModelSection);
				this.m_ceModelSection = null;
			}
		}

		~ComputeEngineModelSection()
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
