using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Compute
{
    /// <summary>
    /// Wraps a native model vector handle; the handle is released once, either by Dispose or by the
    /// finalizer.
    /// </summary>
    public class VListModelSection : IDisposable
    {
        private unsafe std.ModelVectorHandle* m_Vector;

        unsafe private void Destroy()
        {
            // The null check and the reset below make a second call do nothing, so Dispose
            // followed by finalization frees the handle only once.
            if (m_Vector != null)
            {
                std.ModelVectorHandle* vector = m_Vector;
                // The contents are destroyed before the block is freed; freeing first would leave
                // the destroy call working on released memory.
                NativeMethods.DestroyModelVector(vector);
                NativeMethods.Delete(vector);
                m_Vector = null;
            }
        }

        unsafe public VListModelSection()
        {
            m_Vector = NativeMethods.ConstructModelVector((std.ModelVectorHandle*)NativeMethods.New(24));
        }

        unsafe public void Add(ModelSection section)
        {
            NativeMethods.PushBackModelVector(m_Vector, section.Section);
        }

        unsafe public void Remove(ModelSection section)
        {
            NativeMethods.RemoveModelVector(m_Vector, section.Section);
        }

        unsafe public int Count
        {
            get
            {
                return NativeMethods.GetModelVectorCount(m_Vector);
            }
        }

        unsafe public int Capacity
        {
            get
            {
                return NativeMethods.GetModelVectorCapacity(m_Vector);
            }
        }

        ~VListModelSection()
        {
            Destroy();
        }

        //Postcondition:Clear the mySection.
        unsafe public void Clear()
        {
            // Passes the handle straight through, so calling this after Dispose hands null to the
            // native side.
            NativeMethods.ClearModelVector(m_Vector);
        }

        /// <summary>
        /// The pointer stays owned by this object and becomes invalid once it is disposed.
        /// </summary>
        unsafe public std.ModelVectorHandle* GetVector()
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
            // The handle is already released here, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
    }






    /// <summary>
    /// Wraps a native segment vector handle with the same release-once rule as the model section.
    /// </summary>
    public class VListSegmentSection : IDisposable
    {
        private unsafe std.SegmentVectorHandle* m_Vector;

        unsafe private void Destroy()
        {
            if (m_Vector != null)
            {
                std.SegmentVectorHandle* vector = m_Vector;
                // Contents are destroyed first, then the block is freed, then the field is nulled
                // so a repeat call is a no-op.
                NativeMethods.DestroySegmentVector(vector);
                NativeMethods.Delete(vector);
                m_Vector = null;
            }
        }


        unsafe public VListSegmentSection()
        {
            m_Vector = NativeMethods.ConstructSegmentVector((std.SegmentVectorHandle*)NativeMethods.New(24));
        }

        //Postcondition:Clear the mySection.
        unsafe public void Clear()
        {
            NativeMethods.ClearSegmentVector(m_Vector);
        }

        /// <summary>
        /// The caller must not free this pointer, and must not use it after Dispose.
        /// </summary>
        unsafe public std.SegmentVectorHandle* GetVector()
        {
            return m_Vector;
        }

        ~VListSegmentSection()
        {
            Destroy();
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
