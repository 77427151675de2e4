using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using ComputeEngine;
using System.Security.Permissions;

namespace Compute
{
    /// <summary>
    /// Owns a native matrix built into a 16-byte block; all accessors pass the pointer through
    /// unchecked.
    /// </summary>
    public class Matrix : IDisposable 
    {
        private unsafe ComputeEngine.CEMatrix* m_ceMatrix;

        unsafe private void Destroy()
        {
            if (m_ceMatrix != null)
            {
                ComputeEngine.CEMatrix* matrix = m_ceMatrix;
                NativeMethods.DestroyMatrix(matrix);
                NativeMethods.Delete(matrix);
                m_ceMatrix = null;
            }
        }

        unsafe public Matrix(int rowNum, int columnNum)
        {
            ComputeEngine.CEMatrix* memory = (ComputeEngine.CEMatrix*)NativeMethods.New(16);
            ComputeEngine.CEMatrix* ptr1 = null;
            if (memory != null)
            {
                try
                {
                    // If construction throws, the block is freed and the exception goes on, so a
                    // half-built matrix is never kept.
                    ptr1 = NativeMethods.ConstructMatrix(memory, rowNum, columnNum);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceMatrix = ptr1;
        }

        unsafe public Matrix()
        {
            ComputeEngine.CEMatrix* memory = (ComputeEngine.CEMatrix*)NativeMethods.New(16);
            ComputeEngine.CEMatrix* ptr1 = null;
            if (memory != null)
            {
                try
                {
                    ptr1 = NativeMethods.ConstructMatrix(memory);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceMatrix = ptr1;
        }


        /// <summary>
        /// Builds a new native matrix from an existing one; this wrapper owns only the new copy,
        /// never the source pointer.
        /// </summary>
        unsafe internal Matrix(ComputeEngine.CEMatrix* matrix)
        {
            ComputeEngine.CEMatrix* memory = (ComputeEngine.CEMatrix*)NativeMethods.New(16);
            ComputeEngine.CEMatrix* ptr1 = null;
            if (memory != null)
            {
                try
                {
                    ptr1 = NativeMethods.ConstructMatrix(memory, matrix);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceMatrix = ptr1;
        }

        /// <summary>
        /// The pointer remains owned by this wrapper and is invalid after Dispose.
        /// </summary>
        unsafe internal ComputeEngine.CEMatrix* GetMatrix()
        {
            return m_ceMatrix;
        }

        ~Matrix()
        {
            Destroy();
        }

        unsafe public int Row
        {
            get
            {
                ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
                return NativeMethods.GetMatrixRow(matrix);
            }
            set
            {
                ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
                NativeMethods.SetMatrixRow(matrix, value);
            }
        }

        unsafe public int Column
        {
            get
            {
                ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
                return NativeMethods.GetMatrixColumn(matrix);
            }
            set
            {
                ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
                NativeMethods.SetMatrixColumn(matrix, value);
            }
        }

        /// <summary>
        /// Points into native memory owned by the matrix, so it is invalid once the matrix is
        /// disposed or re-initialised.
        /// </summary>
        unsafe public double* Data
        {
            get
            {
                ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
                return NativeMethods.GetMatrixData(matrix);
            }
        }


        /// <summary>
        /// Forwards to GetValue and SetValue, so index checking is left to the native side.
        /// </summary>
        public double this[int iRow, int iCol]
        {
            get
            {
                return GetValue(iRow, iCol);
            }
            set
            {
                SetValue(iRow, iCol, value);
            }
        }

        unsafe public double GetValue(int iRow, int iCol)
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            return NativeMethods.GetMatrixValue(matrix, iRow, iCol);
        }

        unsafe public void SetValue(int iRow, int iCol, double dataValue)
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            NativeMethods.SetMatrixValue(matrix, iRow, iCol, dataValue);
        }

        unsafe public void InitMatrix(int rowNum, int columnNum)
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            NativeMethods.InitMatrix(matrix, rowNum, columnNum);
        }

        /// <summary>
        /// The native bool is marshalled as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] 
        unsafe public bool IsCanDeterminant()
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            return NativeMethods.IsCanDeterminant(matrix);
        }

        unsafe public double Determinant()
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            return NativeMethods.Determinant(matrix);
        }

        unsafe public void Zero()
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            NativeMethods.ZeroMatrix(matrix);
        }

        unsafe public void Identity()
        {
            ComputeEngine.CEMatrix* matrix = this.m_ceMatrix;
            NativeMethods.IdentityMatrix(matrix);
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
    /// The finalizer is suppressed once the matrix has been freed.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
    }
}
