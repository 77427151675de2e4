using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using ComputeEngine;
using System.Security.Permissions;


namespace Compute
{
    public partial class ComputeEngineFCSRead : IFCSRead, IDisposable
    {
        /// <summary>
        /// These handles are public, so outside code can change them; CloseFCSFile only acts on
        /// non-null ones.
        /// </summary>
        public unsafe ComputeEngine.ICEFCSWriteRead* m_ceFCSWriteRead;
        public unsafe ComputeEngine.ICESegmentSection* m_ceSegmentSection;
        public unsafe void* m_hFile;
        public unsafe void* m_hFileMapping;

        public uint m_SystemSize;

        unsafe public ComputeEngineFCSRead()
        {
            m_SystemSize = NativeMethods.GetAllocationGranularity();
            m_ceFCSWriteRead = ComputeEngineFactory.CreateCEFCSWriteRead();
        }

        unsafe private void Destroy()
        {
            CloseFCSFile();
            if (m_ceFCSWriteRead != null)
            {
                NativeMethods.Delete(m_ceFCSWriteRead);
                m_ceFCSWriteRead = null;
            }
            if (m_ceSegmentSection != null)
            {
                NativeMethods.Delete(m_ceSegmentSection);
                m_ceSegmentSection = null;
            }
        }

        /// <summary>
        /// Closes any open file first; a missing file throws the .NET exception.
        /// </summary>
        unsafe public override void OpenFCSFile(string fileName, OpenFileMode openMode)
        {
            CloseFCSFile();
            m_hFile = NativeMethods.CreateFile(fileName, openMode == OpenFileMode.ReadWrite);
            m_hFileMapping = NativeMethods.CreateFileMapping(m_hFile);
        }

        unsafe public override UInt64 GetFileLength()
        {
            return NativeMethods.GetFileSize(m_hFile);
        }

        public override void ReadFCSHead(ref byte[] headBuffer, UInt64 headLength)
        {
            ReadFCSText(ref headBuffer, headLength, 0);
        }

        /// <summary>
        /// A null or too short buffer is replaced by one of textLength bytes.
        /// </summary>
        unsafe public override void ReadFCSText(ref byte[] textBuffer, UInt64 textLength, UInt64 textOffset)
        {
            if (textBuffer == null || (UInt64)textBuffer.Length < textLength)
            {
                textBuffer = new byte[textLength];
            }
            UInt32 offset;
            byte* view = MapView((long)textOffset, (long)(textOffset + textLength), &offset);
            Marshal.Copy((IntPtr)(view + offset), textBuffer, 0, (int)textLength);
            NativeMethods.UnmapViewOfFile(view);
        }

        /// <summary>
        /// Appends the events of DataStartPos..DataEndPos (both inclusive) to the list, or to a new
        /// list where it is null.
        /// </summary>
        unsafe public override void ReadFCSData(ref VListEventSection listEventSection, ref FCSPara fcsPara)
        {
            if (listEventSection == null)
            {
                listEventSection = new VListEventSection();
            }
            long readEnd = (long)fcsPara.DataEndPos + 1;
            UInt32 offset;
            byte* view = MapView((long)fcsPara.DataStartPos, readEnd, &offset);
            try
            {
                FCSIntParFormat format = fcsPara.IntParFormat;
                NativeMethods.ReadFCSData(m_ceFCSWriteRead, view + offset, (UInt64)(readEnd - (long)fcsPara.DataStartPos), listEventSection.GetVector(),
                    fcsPara.GetMode(), fcsPara.GetType(), fcsPara.IsPositiveOrder(), fcsPara.Par, fcsPara.PnB, fcsPara.Place,
                    format == null ? null : format.ParScaling.GetVector(), format == null ? null : format.LogFlag.GetVector(),
                    format == null ? null : format.LogZero.GetVector(), format == null ? null : format.LogZeroScaling.GetVector(),
                    format == null ? null : format.ParRange.GetVector());
            }
            finally
            {
                NativeMethods.UnmapViewOfFile(view);
            }
        }

        /// <summary>
        /// Maps readStart..readEnd from an aligned position; offset is where readStart lies in the view.
        /// </summary>
        unsafe private byte* MapView(long readStart, long readEnd, UInt32* offset)
        {
            UInt32 positionHigh, positionLow, readSize;
            CalcOffset(readStart, readEnd, m_SystemSize, &positionHigh, &positionLow, offset, &readSize);
            long position = ((long)positionHigh << 32) | positionLow;
            // Rounded up to the system size but not past the file's end, unless the read itself runs
            // past it, which the mapping then refuses.
            UInt32 viewSize = (UInt32)Math.Max(readSize, Math.Min(CalcSize(readSize, m_SystemSize), (long)GetFileLength() - position));
            return NativeMethods.MapViewOfFile(m_hFileMapping, positionHigh, positionLow, viewSize);
        }

        ~ComputeEngineFCSRead()
        {
            Destroy();
        }


        unsafe public override void CloseFCSFile()
        {
            // The mapping is closed before the file handle it was created from.
            if (m_hFileMapping != null)
            {
                NativeMethods.CloseHandle(m_hFileMapping);
                m_hFileMapping = null;
            }
            if (m_hFile != null)
            {
                NativeMethods.CloseHandle(m_hFile);
                m_hFile = null;
            }
        }

        /// <summary>
        /// Rounds up to the next multiple of systemSize, for example 5000 with 4096 gives 8192 and
        /// 8192 stays 8192; systemSize must not be zero.
        /// </summary>
        private UInt32 CalcSize(UInt32 sizeIn, UInt32 systemSize)
        {

            if (sizeIn % systemSize == 0)
            {
                return sizeIn;
            }
            else
            {
                return (sizeIn / systemSize + 1) * systemSize;
            }
        }

        /// <summary>
        /// Aligns the read start down to a multiple of systemSize and splits it into high and low
        /// 32-bit halves. For example, start 5000, end 9000 and size 4096 give position 4096,
        /// offset 904 and read size 4904.
        /// </summary>
        unsafe private void CalcOffset(long readStart, long readEnd, UInt32 systemSize, UInt32* positionHigh, UInt32* positionLow, UInt32* offset, UInt32* readSize)
        {
            long temporary;
            if (readStart % systemSize == 0)
            {
                *positionHigh = (UInt32)((readStart >> 32) & 0xFFFFFFFFU);
                *positionLow = (UInt32)((readStart >> 0) & 0xFFFFFFFFU);
                *offset = 0;
                *readSize = (UInt32)(readEnd - readStart);
            }
            else
            {
                // This is the aligned base; the part cut off from readStart becomes the offset
                // inside the mapped view.
                temporary = (readStart / systemSize) * systemSize;
                *positionHigh = (UInt32)(temporary >> 32);
                *positionLow = (UInt32)(temporary >> 0);
                // The read size covers the offset bytes as well, so the view still reaches
                // readEnd.
                temporary = readStart - temporary;
                *offset = (UInt32)temporary;
                *readSize = (UInt32)(temporary - readStart + readEnd);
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
