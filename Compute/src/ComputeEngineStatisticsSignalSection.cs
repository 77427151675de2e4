using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ComputeEngine;

namespace Compute
{
	public partial class ComputeEngineStatisticsSignalSection : IDisposable
	{
		/// <summary>
		/// Pointer to the native statistics section, released through Destroy.
		/// </summary>
		private unsafe CEStatisticsSignalSection* m_ceStatisticsSignalSection;

		private unsafe void Destroy()
		{
			if (this.m_ceStatisticsSignalSection != null)
			{
				NativeMethods.Delete(this.m_ceStatisticsSignalSection);
				this.m_ceStatisticsSignalSection = null;
			}
		}

		~ComputeEngineStatisticsSignalSection()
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
