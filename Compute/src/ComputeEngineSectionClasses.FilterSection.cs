using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Compute
{
	public class FilterSection : FilterSectionBase, IDisposable
	{
		~FilterSection()
		{
			DestroyOnFinalize();
		}

		public virtual void Destroy()
		{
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
		/// The indexer and GetFlag/SetFlag reach the same native calls; the index is passed through
		/// unchecked.
		/// </summary>
		public unsafe bool this[int index]
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.GetFilterFlag(m_pSection, index);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.SetFilterFlag(m_pSection, index, value);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetFlag(int index)
		{
			return Module1.GetFilterFlag(m_pSection, index);
		}

		public unsafe void SetFlag(int index, [MarshalAs(UnmanagedType.U1)] bool flag)
		{
			Module1.SetFilterFlag(m_pSection, index, flag);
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
