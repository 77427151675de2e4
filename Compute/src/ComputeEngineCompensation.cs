using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;


namespace Compute
{
    public partial class ComputeEngineCompensation : IDisposable
    {
        private unsafe ComputeEngine.ICECompensation* m_ceCompensation;

        /// <summary>
        /// The factory returns the native object, and from then on this wrapper owns it.
        /// </summary>
        unsafe public ComputeEngineCompensation()
        {
            this.m_ceCompensation = null;
            this.m_ceCompensation = Compute.ComputeEngineFactory.CreateCECompensation();
        }

        unsafe private void Destroy()
        {
            if (this.m_ceCompensation != null)
            {
                NativeMethods.Delete(this.m_ceCompensation);
                this.m_ceCompensation = null;
            }
        }

        /// <summary>
        /// The finalizer frees the native object if Dispose was never called.
        /// </summary>
        ~ComputeEngineCompensation()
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
        /// The object is already released here, so the finalizer is skipped.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
