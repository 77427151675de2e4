using ComputeEngine;

using std;

using System;

using System.Runtime.CompilerServices;

using System.Runtime.ExceptionServices;

using System.Runtime.InteropServices;

using System.Security;

namespace Compute
{
	public class VListEventSection : System.IDisposable
	{
		/// <summary>
		/// Made by the constructor; null once the list is disposed.
		/// </summary>
		private unsafe EventVectorHandle* m_Vector;

		public unsafe VListEventSection()
		{
			m_Vector = Module1.ConstructSectionVector((EventVectorHandle*)Module1.@new(24UL));
		}

		public unsafe void Add(EventSection section)
		{
			Module1.AddSectionVector(m_Vector, section.Section);
		}

		public unsafe void Remove(EventSection section)
		{
			Module1.RemoveSectionVector(m_Vector, section.Section);
		}

		public unsafe int Count
		{
			get
			{
				return Module1.GetSectionVectorCount(m_Vector);
			}
		}

		public unsafe int Capacity
		{
			get
			{
				return Module1.GetSectionVectorCapacity(m_Vector);
			}
		}

		~VListEventSection()
		{
			DestroyOnFinalize();
		}

		/// <summary>
		/// The field is nulled after the native teardown and delete, so repeated calls do nothing.
		/// </summary>
		private unsafe void Destroy()
		{
			EventVectorHandle* vector = m_Vector;
			if (null != vector)
			{
				Module1.DestroyEventVector(vector);
				Module1.delete(vector);
				m_Vector = null;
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

		public unsafe void Clear()
		{
			// Clear passes the vector unchecked, so it needs a vector that is still alive, unlike
			// Destroy.
			Module1.ClearEventVector(m_Vector);
		}

		public unsafe EventVectorHandle* GetVector()
		{
			return m_Vector;
		}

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
			System.GC.SuppressFinalize(this);
		}
	}
}
