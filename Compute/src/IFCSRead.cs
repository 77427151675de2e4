using System;
using Compute;

namespace Compute
{
public enum OpenFileMode
{
    Read,
    ReadWrite
}

/// <summary>
/// Abstract reader contract; CloseFCSFile must be callable even when nothing is open.
/// </summary>
public abstract class IFCSRead
{
    public abstract void OpenFCSFile(string fileName, OpenFileMode openMode);
    public abstract void CloseFCSFile();
    public abstract UInt64 GetFileLength();
    public abstract void ReadFCSHead(ref byte[] headBuffer, UInt64 headLength);
    public abstract void ReadFCSText(ref byte[] textBuffer, UInt64 textLength, UInt64 textOffset);
    /// <summary>
    /// Both arguments are passed by ref, so an implementation may replace them.
    /// </summary>
    public abstract void ReadFCSData(ref VListEventSection listEventSection, ref FCSPara fcsPara);
}
}
