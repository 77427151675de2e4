using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using ComputeEngine;
using System.Security.Permissions;

namespace Compute
{
    /// <summary>
    /// Frees the native converter with Delete only; no separate destroy call runs first, unlike the
    /// vector wrappers.
    /// </summary>
    public class ComputeEngineConvertLinearAndLog : IDisposable
    {
        private unsafe ComputeEngine.CEConvertLinearAndLog* m_ceConvertLinearAndLog;

        unsafe private void Destroy()
        {
            ComputeEngine.CEConvertLinearAndLog* convertLinearAndLog = this.m_ceConvertLinearAndLog;
            if (convertLinearAndLog != null)
            {
                NativeMethods.Delete(convertLinearAndLog);
                this.m_ceConvertLinearAndLog = null;
            }
        }
        ~ComputeEngineConvertLinearAndLog()
        {
            this.Destroy();
        }



        /// <summary>
        /// Alpha is the asinh scale factor, and the inverse below needs the same alpha to
        /// round-trip.
        /// </summary>
        unsafe public double LinearConvertToAsinh(double linearData, double alpha)
        {
            return NativeMethods.LinearConvertToAsinh(this.m_ceConvertLinearAndLog, linearData, alpha);
        }

        unsafe public double AsinhConvertToLinear(double logData, double alpha)
        {
            return NativeMethods.AsinhConvertToLinear(this.m_ceConvertLinearAndLog, logData, alpha);
        }

        /// <summary>
        /// This goes through the native converter, which must still be alive.
        /// </summary>
        unsafe public double LinearConvertToLog10(double dLinearData)
        {
            return NativeMethods.LinearConvertToLog10(this.m_ceConvertLinearAndLog, dLinearData);
        }

        unsafe public double Log10ConvertToLinear(double dLogData)
        {
            return NativeMethods.Log10ConvertToLinear(this.m_ceConvertLinearAndLog, dLogData);
        }

        /// <summary>
        /// Disposing and finalizing both take the same release path.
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
