using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ComputeEngine;

namespace Compute
{
	public class ComputeEngineNthElementSection : IDisposable
	{
		private unsafe CENthElementSection* m_ceNthElementSection;

		/// <summary>
		/// Deletes the native object at most once: clearing the pointer makes repeat calls do
		/// nothing.
		/// </summary>
		private unsafe void Destroy()
		{
			if (this.m_ceNthElementSection != null)
			{
				UnmanagedMethods.delete(this.m_ceNthElementSection);
				this.m_ceNthElementSection = null;
			}
		}

		public unsafe ComputeEngineNthElementSection()
		{
			CENthElementSection* section;
			this.m_ceNthElementSection = null;
			// Allocates 4 bytes of raw native memory, then constructs the section in place in that
			// memory.
			CENthElementSection* memory = (CENthElementSection*)UnmanagedMethods.@new(4ul);
			// If the allocation returns null, the wrapper keeps a null pointer instead of
			// constructing.
			if (memory != null)
			{
				section = UnmanagedMethods.ConstructNthElementSection(memory);
			}
			else
			{
				section = null;
			}
			this.m_ceNthElementSection = section;
		}

		~ComputeEngineNthElementSection()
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
