using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ComputeEngine;

namespace Compute
{
	public partial class ComputeEnginePlotViewDot_MultiSample : IDisposable
	{
		/// <summary>
		/// Pointer to the native multi-sample dot view, released through Destroy.
		/// </summary>
		private unsafe CEPlotViewDot_MultiSample* m_cePlotViewDot_MultiSample;

		private unsafe void Destroy()
		{
			if (this.m_cePlotViewDot_MultiSample != null)
			{
				NativeMethods.Delete(this.m_cePlotViewDot_MultiSample);
				this.m_cePlotViewDot_MultiSample = null;
			}
		}

		~ComputeEnginePlotViewDot_MultiSample()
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
