using ComputeEngine;

using std;

using System;

using System.Runtime.CompilerServices;

using System.Runtime.ExceptionServices;

using System.Runtime.InteropServices;

using System.Security;

namespace Compute
{
	public class VListCountSection : System.IDisposable
	{
		/// <summary>
		/// Made by the constructor; null once the list is disposed.
		/// </summary>
		private unsafe CountVectorHandle* m_Vector;

		public unsafe VListCountSection()
		{
			m_Vector = Module1.ConstructSectionVector((CountVectorHandle*)Module1.@new(24UL));
		}

		public unsafe void Add(CountSection section)
		{
			Module1.AddSectionVector(m_Vector, section.Section);
		}

		public unsafe void Remove(CountSection section)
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

		~VListCountSection()
		{
			DestroyOnFinalize();
		}

		/// <summary>
		/// The field is nulled after the native teardown and delete, so repeated calls do nothing.
		/// </summary>
		private unsafe void Destroy()
		{
			CountVectorHandle* vector = m_Vector;
			if (null != vector)
			{
				Module1.DestroyCountVector(vector);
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
			Module1.ClearCountVector(m_Vector);
		}

		public unsafe CountVectorHandle* GetVector()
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
