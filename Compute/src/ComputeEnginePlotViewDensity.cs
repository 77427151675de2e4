using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ComputeEngine;

namespace Compute
{
	public partial class ComputeEnginePlotViewDensity : IDisposable
	{
		/// <summary>
		/// Pointer to the native density view, released through Destroy.
		/// </summary>
		private unsafe CEPlotViewDensity* m_cePlotViewDensity;

		private unsafe void Destroy()
		{
			if (this.m_cePlotViewDensity != null)
			{
				NativeMethods.Delete(this.m_cePlotViewDensity);
				this.m_cePlotViewDensity = null;
			}
		}

		~ComputeEnginePlotViewDensity()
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
