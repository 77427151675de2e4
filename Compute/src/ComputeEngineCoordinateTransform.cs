using System;
using ComputeEngine;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Compute
{
    public enum CoordinateType
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Frees the native transform with Delete alone, and nulls the field so a repeat call does
    /// nothing.
    /// </summary>
    public class ComputeEngineCoordinateTransform : IDisposable
    {
        private unsafe ComputeEngine.CECoordinateTransform* m_ceCoordinateTransform;

        unsafe private void Destroy()
        {
            ComputeEngine.CECoordinateTransform* coordinateTransform = this.m_ceCoordinateTransform;
            if (coordinateTransform != null)
            {
                NativeMethods.Delete(coordinateTransform);
                m_ceCoordinateTransform = null;
            }
        }

        ~ComputeEngineCoordinateTransform()
        {
            Destroy();
        }

        /// <summary>
        /// Maps the managed axis type to the engine's type; any value other than Horizontal becomes
        /// Vertical.
        /// </summary>
        private ComputeEngine.CoordinateType ConvertType(Compute.CoordinateType axisType)
        {
            switch (axisType)
            {
                case Compute.CoordinateType.Horizontal:
                    return ComputeEngine.CoordinateType.Horizontal;
                case Compute.CoordinateType.Vertical:
                default:
                    return ComputeEngine.CoordinateType.Vertical;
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
