using System;
using ComputeEngine;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Compute
{
    /// <summary>
    /// Pairs a native collect-data object with a managed event array; the two are not synchronised.
    /// </summary>
    public class CollectData : IDisposable
    {

        unsafe private ComputeEngine.CECollectData* m_CollectData;
        private int[] m_CollectEvent;


        unsafe private void Destroy()
        {
            if (m_CollectData != null)
            {
                NativeMethods.Delete(m_CollectData);

                m_CollectData = null;
            }
        }

        unsafe internal ComputeEngine.CECollectData* GetCollectData()
        {
            return m_CollectData;
        }



        /// <summary>
        /// Reads the first pointer-sized field of the native object as the event buffer, so it
        /// needs a live native object.
        /// </summary>
        unsafe internal int* GetCollectEvent()
        {
            return *(int**)m_CollectData;
        }
        /// <summary>
        /// Only the pointer is stored; the memory it points to must outlive its use by the native
        /// side.
        /// </summary>
        unsafe internal void SetCollectEvent(int* collectEvent)
        {
            *(int**)m_CollectData = collectEvent;
        }
        ~CollectData()
        {
            Destroy();
        }


        /// <summary>
        /// Only the managed array is held here; the native buffer is untouched.
        /// </summary>
        public int[] CollectEvent
        {
            get
            {
                return m_CollectEvent;
            }
            set
            {
                m_CollectEvent = value;
            }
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
                Destroy();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
