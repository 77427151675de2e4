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
            ComputeEngine.CEConvertLinearAndLog* convertLinearAndLog = this.m_ceConvertLinearAndLog;
            return NativeMethods.LinearConvertToAsinh(convertLinearAndLog, linearData, alpha);
        }

        unsafe public double AsinhConvertToLinear(double logData, double alpha)
        {
            ComputeEngine.CEConvertLinearAndLog* convertLinearAndLog = this.m_ceConvertLinearAndLog;
            return NativeMethods.AsinhConvertToLinear(convertLinearAndLog, logData, alpha);
        }

        /// <summary>
        /// This goes through the native converter, which must still be alive.
        /// </summary>
        unsafe public double LinearConvertToLog10(double dLinearData)
        {
            ComputeEngine.CEConvertLinearAndLog* convertLinearAndLog = this.m_ceConvertLinearAndLog;
            return NativeMethods.LinearConvertToLog10(convertLinearAndLog, dLinearData);
        }

        unsafe public double Log10ConvertToLinear(double dLogData)
        {
            ComputeEngine.CEConvertLinearAndLog* convertLinearAndLog = this.m_ceConvertLinearAndLog;
            return NativeMethods.Log10ConvertToLinear(convertLinearAndLog, dLogData);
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
