using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Compute
{
	public class SignalSection : SignalSectionBase, IDisposable
	{
		~SignalSection()
		{
			DestroyOnFinalize();
		}

		public virtual void Destroy()
		{
		}

		public virtual unsafe void CreateSection()
		{
			// An existing section is kept, so calling this twice allocates only once.
			if (m_pSection == null)
			{
				// Fixed 32-byte allocation that the native initializer fills in place.
				ComputeEngine.SignalSection* newSection = (ComputeEngine.SignalSection*)Module1.@new(32UL);
				ComputeEngine.SignalSection* section;
				bool needDelete = true;
				try
				{
					if (newSection != null)
					{
						section = Module1.ConstructSignalSection(newSection);
						needDelete = false;
					}
					else
					{
						section = null;
						needDelete = false;
					}
				}
				finally
				{
					// The native block is freed only if the initializer throws; on success the
					// section takes over the block.
					if (needDelete)
					{
						Module1.delete(newSection);
					}
				}

				// A failed allocation leaves the section null, and Count will then fail on first
				// access.
				this.m_pSection = section;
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

		/// <summary>
		/// Both branches call the same Destroy, so disposal and finalization behave alike.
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
				Destroy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
