using ComputeEngine;

using std;

using System;

using System.Runtime.CompilerServices;

using System.Runtime.ExceptionServices;

using System.Runtime.InteropServices;

using System.Security;

namespace Compute
{
	public partial class ComputeEngineCoordinateTransformerY : System.IDisposable
	{
		/// <summary>
		/// Native transformer built in the constructor and handed out raw by GetTransformer; a
		/// caller holding that pointer must not use it after Dispose or finalization.
		/// </summary>
		private unsafe ICECoordinateTransformerY* m_ceCoordinateTransformerY;

		public unsafe ComputeEngineCoordinateTransformerY(float screenMin_Y, float screenMax_Y, double worldMin_Y, double worldMax_Y, double alpha_Y, [MarshalAs(UnmanagedType.U1)] bool xLog, [MarshalAs(UnmanagedType.U1)] bool inScreenY)
		{
			m_ceCoordinateTransformerY = null;
			// Every axis parameter is passed straight to the native factory, with no range check
			// here, so screen and world bounds are passed to the engine exactly as given.
			m_ceCoordinateTransformerY = Module1.CreateCoordinateTransformerY(screenMin_Y, screenMax_Y, worldMin_Y, worldMax_Y, alpha_Y, xLog, inScreenY);
		}

		~ComputeEngineCoordinateTransformerY()
		{
			DestroyOnFinalize();
		}

		private unsafe void Destroy()
		{
			if (this.m_ceCoordinateTransformerY != null)
			{
				NativeMethods.Delete(this.m_ceCoordinateTransformerY);
				this.m_ceCoordinateTransformerY = null;
			}
		}

		private void DestroyOnFinalize()
		{
			Destroy();
		}

		private void DestroyUnmanaged()
		{
			Destroy();
		}

		public unsafe ICECoordinateTransformerY* GetTransformer()
		{
			return m_ceCoordinateTransformerY;
		}

		/// <summary>
		/// Both branches end in Destroy, so disposing and finalizing release the same way.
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
				DestroyUnmanaged();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer is skipped, so Destroy is not called a
			// second time from finalization.
			System.GC.SuppressFinalize(this);
		}
	}
}
