using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ComputeEngine;

namespace Compute
{
	public partial class ComputeEngineFilter : IDisposable
	{
		/// <summary>
		/// Native filter and its section, both released through Destroy.
		/// </summary>
		private unsafe CEFilter* m_ceFilter;
		private unsafe CEFilterSection* m_ceFilterSection;

		private unsafe void Destroy()
		{
			if (this.m_ceFilter != null)
			{
				NativeMethods.Delete(this.m_ceFilter);
				this.m_ceFilter = null;
			}
			if (this.m_ceFilterSection != null)
			{
				NativeMethods.Delete(this.m_ceFilterSection);
				this.m_ceFilterSection = null;
			}
		}

		~ComputeEngineFilter()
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
		/// Both branches run Destroy, so disposal and finalization release the native filter the
		/// same way.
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
