using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Compute
{
	public class EventSection : EventSectionBase, IDisposable
	{
		public EventSection(int capacity)
		{
			Capacity = capacity;
		}

		~EventSection()
		{
			DestroyOnFinalize();
		}

		public virtual void Destroy()
		{
		}

		/// <summary>
		/// An existing section is kept and signalCount is then ignored; the count is applied only
		/// once the block is initialized.
		/// </summary>
		public virtual unsafe void CreateSection_Share(int signalCount)
		{
			if (m_pSection == null)
			{
				ComputeEngine.EventSection* section;
				ComputeEngine.EventSection* newSection = (ComputeEngine.EventSection*)Module1.@new(32UL);
				bool needDelete = true;
				try
				{
					if (newSection != null)
					{
						// The native block is freed only if this initializer throws.
						section = Module1.ConstructEventSection(newSection);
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
					if (needDelete)
					{
						Module1.delete(newSection);
					}
				}

				this.m_pSection = section;
				// The signal count is applied only to a section that was successfully created.
				if (section != null)
				{
					Module1.AddSignals(section, signalCount);
				}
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

		public unsafe void AddValue(int signalIdx, float addValue)
		{
			Module1.AddSignalValue(m_pSection, signalIdx, addValue);
		}

		public unsafe void InsertSignal(int idxSignal)
		{
			Module1.InsertSignal(m_pSection, idxSignal);
		}

		/// <summary>
		/// eventSectionRef must hold a section, since its pointer is read directly.
		/// </summary>
		public unsafe void InsertSignalRef(int idxSignal, int idxSignalRef, EventSection eventSectionRef)
		{
			Module1.InsertSignalRef(m_pSection, idxSignal, idxSignalRef, eventSectionRef.m_pSection);
		}

		public unsafe void RemoveSignal(int idxSignal)
		{
			Module1.RemoveSignal(m_pSection, idxSignal);
		}

		public unsafe void RemoveSignalRef(int idxSignal)
		{
			Module1.RemoveSignalRef(m_pSection, idxSignal);
		}

		/// <summary>
		/// Pair this with CreateSection_Share; Release runs a different native teardown.
		/// </summary>
		public unsafe void Release_Share()
		{
			ComputeEngine.EventSection* section = this.m_pSection;
			if (null != section)
			{
				Module1.ReleaseEventSectionShare(section);
			}

			// Delete runs even when the pointer is null, and the field is cleared afterwards, so a
			// second call finds null.
			Module1.delete(m_pSection);
			this.m_pSection = null;
		}

		public unsafe void Release()
		{
			ComputeEngine.EventSection* section = this.m_pSection;
			if (null != section)
			{
				Module1.ReleaseEventSection(section);
			}

			Module1.delete(m_pSection);
			// Delete runs even when the pointer is null, and the field is cleared afterwards, so a
			// second call finds null.
			this.m_pSection = null;
		}

		/// <summary>
		/// Destroy is empty here, so disposal does not free the section; Release or Release_Share
		/// must be called.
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
