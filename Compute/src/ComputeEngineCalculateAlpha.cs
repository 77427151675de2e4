using System;
using ComputeEngine;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Compute
{
    /// <summary>
    /// Owns one native alpha calculator, built into memory allocated here.
    /// </summary>
    public class ComputeEngineCalculateAlpha : IDisposable
    {
        private unsafe ComputeEngine.CECalculateAlpha* m_ceCalculateAlpha;

        unsafe private void Destroy()
        {
            if (m_ceCalculateAlpha != null)
            {
                ComputeEngine.CECalculateAlpha* calculateAlpha = m_ceCalculateAlpha;
                NativeMethods.DestroyCalculateAlpha(calculateAlpha);
                NativeMethods.Delete(calculateAlpha);
                m_ceCalculateAlpha = null;
            }
        }

        /// <summary>
        /// If the native constructor throws, the raw block is freed before rethrowing so nothing
        /// leaks; a failed allocation leaves the pointer null.
        /// </summary>
        unsafe public ComputeEngineCalculateAlpha()
        {
            this.m_ceCalculateAlpha = null;
            ComputeEngine.CECalculateAlpha* memory = (ComputeEngine.CECalculateAlpha*)NativeMethods.New(1);
            ComputeEngine.CECalculateAlpha* calculateAlpha = null;
            if (memory != null)
            {
                try
                {
                    calculateAlpha = NativeMethods.ConstructCalculateAlpha(memory);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceCalculateAlpha = calculateAlpha;
        }

        ~ComputeEngineCalculateAlpha()
        {
            this.Destroy();
        }

        /// <summary>
        /// Reads and writes a single native value that is not tied to this instance, so every
        /// instance sees the same coefficient.
        /// </summary>
        unsafe public float AlphaCoefficient
        {
            get
            {
                return *NativeMethods.AlphaCoefficient;
            }
            set
            {
                *NativeMethods.AlphaCoefficient = value;
            }
        }



        /// <summary>
        /// Horizontal picks the axis; the other two methods fix it.
        /// </summary>
        unsafe public double CalculateCustomAlpha(float fMaxScreenValue, float fAlphaScreenValue, double dWorld_Max, [MarshalAs(UnmanagedType.U1)] bool Horizontal)
        {
            return NativeMethods.CalculateCustomAlpha(this.m_ceCalculateAlpha, fMaxScreenValue, fAlphaScreenValue, dWorld_Max, Horizontal);
        }

        unsafe public double CalculateHorizontalAlpha(float fMaxScreenValue, float fAlphaScreenValue, double dWorld_Max)
        {
            return NativeMethods.CalculateHorizontalAlpha(this.m_ceCalculateAlpha, fMaxScreenValue, fAlphaScreenValue, dWorld_Max);
        }

        unsafe public double CalculateVerticalAlpha(float fMaxScreenValue, float fAlphaScreenValue, double dWorld_Max)
        {
            return NativeMethods.CalculateVerticalAlpha(this.m_ceCalculateAlpha, fMaxScreenValue, fAlphaScreenValue, dWorld_Max);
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

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
