using System;
using ComputeEngine;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;




public partial class ComputeEngineBinConstructor : IDisposable
{
    private unsafe ComputeEngine.ICEBinConstructor* m_ceBinConstructor;

    /// <summary>
    /// The engine object comes from the factory, so this wrapper owns it and frees it in Destroy.
    /// </summary>
    unsafe public ComputeEngineBinConstructor()
    {
        this.m_ceBinConstructor = null;
        this.m_ceBinConstructor = Compute.ComputeEngineFactory.CreateBinConstructor();
    }

    unsafe private void Destroy()
    {
        if (this.m_ceBinConstructor != null)
        {
            Compute.NativeMethods.Delete(this.m_ceBinConstructor);
            this.m_ceBinConstructor = null;
        }
    }

    ~ComputeEngineBinConstructor()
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
    /// After an explicit Dispose the finalizer is suppressed, so the native object is released only
    /// once.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
