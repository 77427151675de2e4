using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Compute
{
    public partial class ComputeEngineCustomSignal : IDisposable
    {
        private unsafe ComputeEngine.ICECustomSignal* m_ceCustomSignal;

        /// <summary>
        /// The field has just been set to null, so the factory call always runs.
        /// </summary>
        unsafe public ComputeEngineCustomSignal()
        {
            this.m_ceCustomSignal = null;
            if (this.m_ceCustomSignal == null)
            {
                this.m_ceCustomSignal = Compute.ComputeEngineFactory.CreateCECustomSignal();
            }
        }

        unsafe private void Destroy()
        {
            if (this.m_ceCustomSignal != null)
            {
                NativeMethods.Delete(this.m_ceCustomSignal);
                this.m_ceCustomSignal = null;
            }
        }

        /// <summary>
        /// This backs up Dispose when the caller forgets it.
        /// </summary>
        ~ComputeEngineCustomSignal()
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
        /// <summary>
        /// Once the object is freed, finalization is skipped.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
