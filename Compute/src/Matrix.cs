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
            ComputeEngine.CEMatrix* newMatrix = null;
            if (memory != null)
            {
                try
                {
                    // If construction throws, the block is freed and the exception goes on, so a
                    // half-built matrix is never kept.
                    newMatrix = NativeMethods.ConstructMatrix(memory, rowNum, columnNum);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceMatrix = newMatrix;
        }

        unsafe public Matrix()
        {
            ComputeEngine.CEMatrix* memory = (ComputeEngine.CEMatrix*)NativeMethods.New(16);
            ComputeEngine.CEMatrix* newMatrix = null;
            if (memory != null)
            {
                try
                {
                    newMatrix = NativeMethods.ConstructMatrix(memory);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceMatrix = newMatrix;
        }


        /// <summary>
        /// Builds a new native matrix from an existing one; this wrapper owns only the new copy,
        /// never the source pointer.
        /// </summary>
        unsafe internal Matrix(ComputeEngine.CEMatrix* matrix)
        {
            ComputeEngine.CEMatrix* memory = (ComputeEngine.CEMatrix*)NativeMethods.New(16);
            ComputeEngine.CEMatrix* newMatrix = null;
            if (memory != null)
            {
                try
                {
                    newMatrix = NativeMethods.ConstructMatrix(memory, matrix);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            this.m_ceMatrix = newMatrix;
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
                return NativeMethods.GetMatrixRow(this.m_ceMatrix);
            }
            set
            {
                NativeMethods.SetMatrixRow(this.m_ceMatrix, value);
            }
        }

        unsafe public int Column
        {
            get
            {
                return NativeMethods.GetMatrixColumn(this.m_ceMatrix);
            }
            set
            {
                NativeMethods.SetMatrixColumn(this.m_ceMatrix, value);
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
                return NativeMethods.GetMatrixData(this.m_ceMatrix);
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
            return NativeMethods.GetMatrixValue(this.m_ceMatrix, iRow, iCol);
        }

        unsafe public void SetValue(int iRow, int iCol, double dataValue)
        {
            NativeMethods.SetMatrixValue(this.m_ceMatrix, iRow, iCol, dataValue);
        }

        unsafe public void InitMatrix(int rowNum, int columnNum)
        {
            NativeMethods.InitMatrix(this.m_ceMatrix, rowNum, columnNum);
        }

        /// <summary>
        /// The native bool is marshalled as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] 
        unsafe public bool IsCanDeterminant()
        {
            return NativeMethods.IsCanDeterminant(this.m_ceMatrix);
        }

        unsafe public double Determinant()
        {
            return NativeMethods.Determinant(this.m_ceMatrix);
        }

        unsafe public void Zero()
        {
            NativeMethods.ZeroMatrix(this.m_ceMatrix);
        }

        unsafe public void Identity()
        {
            NativeMethods.IdentityMatrix(this.m_ceMatrix);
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
