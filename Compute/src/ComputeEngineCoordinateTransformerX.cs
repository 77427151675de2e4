using ComputeEngine;

using std;

using System;

using System.Runtime.CompilerServices;

using System.Runtime.ExceptionServices;

using System.Runtime.InteropServices;

using System.Security;

namespace Compute
{
	public partial class ComputeEngineCoordinateTransformerX : System.IDisposable
	{
		/// <summary>
		/// Native transformer built in the constructor and handed out raw by GetTransformer; a
		/// caller holding that pointer must not use it after Dispose or finalization.
		/// </summary>
		private unsafe ICECoordinateTransformerX* m_ceCoordinateTransformerX;

		public unsafe ComputeEngineCoordinateTransformerX(float screenMin_X, float screenMax_X, double worldMin_X, double worldMax_X, double alpha_X, [MarshalAs(UnmanagedType.U1)] bool xLog, [MarshalAs(UnmanagedType.U1)] bool inScreenX)
		{
			m_ceCoordinateTransformerX = null;
			// Every axis parameter is passed straight to the native factory, with no range check
			// here, so screen and world bounds are passed to the engine exactly as given.
			m_ceCoordinateTransformerX = Module1.CreateCoordinateTransformerX(screenMin_X, screenMax_X, worldMin_X, worldMax_X, alpha_X, xLog, inScreenX);
		}

		~ComputeEngineCoordinateTransformerX()
		{
			DestroyOnFinalize();
		}

		private unsafe void Destroy()
		{
			if (this.m_ceCoordinateTransformerX != null)
			{
				NativeMethods.Delete(this.m_ceCoordinateTransformerX);
				this.m_ceCoordinateTransformerX = null;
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

		public unsafe ICECoordinateTransformerX* GetTransformer()
		{
			return m_ceCoordinateTransformerX;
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
