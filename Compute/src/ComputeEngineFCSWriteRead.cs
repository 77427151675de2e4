using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ComputeEngine;

namespace Compute
{
	public interface IFCSWriteRead
	{
	}

	public partial class ComputeEngineFCSWriteRead : IFCSWriteRead, IDisposable
	{
		/// <summary>
		/// Native pointers owned by this wrapper; the file-stream pair must be non-null before file
		/// operations run.
		/// </summary>
		private unsafe ICEFCSWriteRead* m_ceFCSWriteRead;
		private unsafe ICESegmentSection* m_ceSegmentSection;
		private unsafe std.fstream* m_pFileStreamFCS;
		private unsafe std.fstream* m_pFileStreamFCSBak;

		/// <summary>
		/// Guard for operations that need an open file: throws IOException when no stream pointer
		/// is set.
		/// </summary>
		private unsafe void CheckOpenFCSFile()
		{
			if (this.m_pFileStreamFCS == null)
			{
				throw new IOException("Currently no FCS file is opened.");
			}
		}

		private unsafe void Destroy()
		{
			if (this.m_ceFCSWriteRead != null)
			{
				NativeMethods.Delete(this.m_ceFCSWriteRead);
				this.m_ceFCSWriteRead = null;
			}
			if (this.m_ceSegmentSection != null)
			{
				NativeMethods.Delete(this.m_ceSegmentSection);
				this.m_ceSegmentSection = null;
			}
			if (this.m_pFileStreamFCS != null)
			{
				NativeMethods.Delete(this.m_pFileStreamFCS);
				this.m_pFileStreamFCS = null;
			}
			if (this.m_pFileStreamFCSBak != null)
			{
				NativeMethods.Delete(this.m_pFileStreamFCSBak);
				this.m_pFileStreamFCSBak = null;
			}
		}

		~ComputeEngineFCSWriteRead()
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
		/// Both branches call Destroy, so explicit disposal and finalization release native state
		/// the same way.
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
