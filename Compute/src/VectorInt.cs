using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Compute
{
    //1. No copy constructor.
    //2. No assignment operator.
    public class VListInt : IDisposable
    {
        /// <summary>
        /// Owns a 24-byte native int vector; copying the wrapper would lead to a double free.
        /// </summary>
        private unsafe std.IntVectorHandle* m_Vector;

        unsafe private void Destroy()
        {
            if (m_Vector != null)
            {
                std.IntVectorHandle* vector = m_Vector;
                NativeMethods.DestroyIntVector(vector);
                NativeMethods.Delete(vector);
                m_Vector = null;
            }
        }


        /// <summary>
        /// A negative capacity, cast to ulong, becomes a huge value.
        /// </summary>
        unsafe public VListInt(int capacity)
        {
            std.IntVectorHandle* memory = (std.IntVectorHandle*)NativeMethods.New(24);
            std.IntVectorHandle* vector = null;
            if (memory != null)
            {
                try
                {
                    // If construction throws, the block is freed before rethrowing so no memory
                    // leaks.
                    vector = NativeMethods.ConstructIntVector(memory, (ulong)capacity);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            m_Vector = vector;
        }

        public VListInt() : this(0)
        {
        }

        unsafe public void Add(int value)
        {
            NativeMethods.PushBackIntVector(m_Vector, value);
        }

        /// <summary>
        /// Releases the vector if Dispose was never called, and runs only once.
        /// </summary>
        ~VListInt()
        {
            Destroy();
        }

        //Postcondition:Clear the mySection.
        unsafe public void Clear()
        {
            // Passes the handle through without a null check, so it must not be called after
            // Dispose.
            NativeMethods.ClearIntVector(m_Vector);
        }

        /// <summary>
        /// The pointer stays owned by this wrapper and becomes invalid after Dispose.
        /// </summary>
        unsafe public std.IntVectorHandle* GetVector()
        {
            return m_Vector;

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






    /// <summary>
    /// Owns a native float vector with the same rules as VListInt.
    /// </summary>
    public class VListFloat : IDisposable
    {
        private unsafe std.FloatVectorHandle* m_Vector;

        unsafe private void Destroy()
        {
            if (m_Vector != null)
            {
                std.FloatVectorHandle* vector = m_Vector;
                NativeMethods.DestroyFloatVector(vector);
                NativeMethods.Delete(vector);
                m_Vector = null;
            }
        }

        
        /// <summary>
        /// A negative capacity wraps around to a huge number when cast to ulong.
        /// </summary>
        unsafe public VListFloat(int capacity)
        {
            std.FloatVectorHandle* memory = (std.FloatVectorHandle*)NativeMethods.New(24);
            std.FloatVectorHandle* vector = null;
            if (memory != null)
            {
                try
                {
                    vector = NativeMethods.ConstructFloatVector(memory, (ulong)capacity);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            m_Vector = vector;
        }

        ~VListFloat()
        {
            Destroy();
        }

        //Postcondition:Clear the mySection.
        unsafe public void Clear()
        {
            NativeMethods.ClearFloatVector(m_Vector);
        }

        unsafe public std.FloatVectorHandle* GetVector()
        {
            return m_Vector;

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






    /// <summary>
    /// Owns a native double vector with the same rules as VListInt.
    /// </summary>
    public class VListDouble : IDisposable
    {
        private unsafe std.DoubleVectorHandle* m_Vector;

        unsafe private void Destroy()
        {
            if (m_Vector != null)
            {
                std.DoubleVectorHandle* vector = m_Vector;
                NativeMethods.DestroyDoubleVector(vector);
                NativeMethods.Delete(vector);
                m_Vector = null;
            }
        }

        
        /// <summary>
        /// The capacity is cast to ulong, so it must not be negative.
        /// </summary>
        unsafe public VListDouble(int capacity)
        {
            std.DoubleVectorHandle* memory = (std.DoubleVectorHandle*)NativeMethods.New(24);
            std.DoubleVectorHandle* vector = null;
            if (memory != null)
            {
                try
                {
                    vector = NativeMethods.ConstructDoubleVector(memory, (ulong)capacity);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            m_Vector = vector;
        }

        ~VListDouble()
        {
            Destroy();
        }

        //Postcondition:Clear the mySection.
        unsafe public void Clear()
        {
            NativeMethods.ClearDoubleVector(m_Vector);
        }

        unsafe public std.DoubleVectorHandle* GetVector()
        {
            return m_Vector;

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






    public partial class VListBool : IDisposable
    {
        /// <summary>
        /// The bool vector takes a 32-byte block rather than 24.
        /// </summary>
        private unsafe std.BoolVectorHandle* m_Vector;

        unsafe public VListBool()
        {
            std.BoolVectorHandle* memory = (std.BoolVectorHandle*)NativeMethods.New(32);
            std.BoolVectorHandle* vector = null;
            if (memory != null)
            {
                try
                {
                    // If construction throws, the block is freed and the exception goes on.
                    vector = NativeMethods.ConstructBoolVector(memory);
                }
                catch
                {
                    NativeMethods.Delete(memory);
                    throw;
                }
            }
            m_Vector = vector;
        }

        unsafe public VListBool(int capacity)
        {
            m_Vector = NativeMethods.ConstructBoolVector((std.BoolVectorHandle*)NativeMethods.New(32), (ulong)capacity);
        }

        unsafe private void Destroy()
        {
            if (m_Vector != null)
            {
                std.BoolVectorHandle* vector = m_Vector;
                NativeMethods.DestroyBoolVector(vector);
                NativeMethods.Delete(vector);
                m_Vector = null;
            }
        }

        ~VListBool()
        {
            Destroy();
        }

        //Postcondition:Clear the mySection.
        unsafe public void Clear()
        {
            NativeMethods.ClearBoolVector(m_Vector);
        }

        unsafe public std.BoolVectorHandle* GetVector()
        {
            return m_Vector;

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
