using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Compute
{
	public partial class ComputeEngineFilterSection : IDisposable
	{
		/// <summary>
		/// Pointer to the native filter section, owned by this wrapper until Destroy releases it.
		/// </summary>
		private unsafe ComputeEngine.ICEFilterSection* m_ceFilterSection;

		public unsafe ComputeEngineFilterSection()
		{
			this.m_ceFilterSection = null;
			if (this.m_ceFilterSection == null)
			{
				// The preceding null check always passes, so every instance gets a fresh section
				// from the factory.
				this.m_ceFilterSection = ComputeEngineFactory.CreateCEFilterSection();
			}
		}

		private unsafe void Destroy()
		{
			if (this.m_ceFilterSection != null)
			{
				NativeMethods.Delete(this.m_ceFilterSection);
				this.m_ceFilterSection = null;
			}
		}

		public unsafe void ReleaseListSection(VListFilterSection listSection)
		{
			NativeMethods.ReleaseListSection(this.m_ceFilterSection, listSection.GetVector());
		}

		~ComputeEngineFilterSection()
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
