using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Compute
{
	public partial class ComputeEngineSignalSection : IDisposable
	{
		/// <summary>
		/// Pointer to the native signal section, owned by this wrapper until Destroy releases it.
		/// </summary>
		private unsafe ComputeEngine.ICESignalSection* m_ceSignalSection;

		public unsafe ComputeEngineSignalSection()
		{
			this.m_ceSignalSection = null;
			if (this.m_ceSignalSection == null)
			{
				// The preceding null check always passes, so every instance gets a fresh section
				// from the factory.
				this.m_ceSignalSection = ComputeEngineFactory.CreateCESignalSection();
			}
		}

		private unsafe void Destroy()
		{
			if (this.m_ceSignalSection != null)
			{
				NativeMethods.Delete(this.m_ceSignalSection);
				this.m_ceSignalSection = null;
			}
		}

		public unsafe void ReleaseListSectionShare(VListSignalSection listSection)
		{
			NativeMethods.ReleaseListSectionShare(this.m_ceSignalSection, listSection.GetVector());
		}

		~ComputeEngineSignalSection()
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

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Destroy();
			}
			else
			{
				// ReleaseOnFinalize only calls Destroy, so both branches free the section the same
				// way.
				this.ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
