using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Compute
{
    public partial class ComputeEngineCountSection : IDisposable
    {
        private unsafe ComputeEngine.ICECountSection* m_ceCountSection;


        /// <summary>
        /// The field is always null at this point, so the factory is always called.
        /// </summary>
        unsafe public ComputeEngineCountSection()
        {
            this.m_ceCountSection = null;
            if (this.m_ceCountSection == null)
            {
                this.m_ceCountSection = Compute.ComputeEngineFactory.CreateCECountSection();
            }
        }

        unsafe private void Destroy()
        {
            if (this.m_ceCountSection != null)
            {
                NativeMethods.Delete(this.m_ceCountSection);
                this.m_ceCountSection = null;
            }
        }

        /// <summary>
        /// The finalizer releases the native object if the caller never disposed it.
        /// </summary>
        ~ComputeEngineCountSection()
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
        /// Suppressing the finalizer prevents a second release.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
