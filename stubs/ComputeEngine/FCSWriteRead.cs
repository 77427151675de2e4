// Stand-in for the native ComputeEngine library: ICEFCSWriteRead's read of an FCS DATA segment into
// event sections of the memory manager's capacity.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ComputeEngine;
using std;

namespace Compute
{
    internal static unsafe partial class NativeMethods
    {
        /// <summary>
        /// Decodes place events of par values each from data and appends the event sections they
        /// fill to list. The int-format vectors are null where the file has no int format.
        /// </summary>
        internal static void ReadFCSData(ICEFCSWriteRead* fcsWriteRead, byte* data, ulong length, EventVectorHandle* list, Mode mode, DataType type, bool positiveOrder, int par, int pnB, int place,
            FloatVectorHandle* parScaling, BoolVectorHandle* logFlag, FloatVectorHandle* logZero, FloatVectorHandle* logZeroScaling, FloatVectorHandle* parRange)
        {
            if (mode != Mode.List || type == DataType.Unknown)
            {
                throw new NotSupportedException("Only list-mode FCS data of type I, F, D or A can be read.");
            }
            if (UnmanagedMethods.GetCapacity() == 0)
            {
                throw new InvalidOperationException("The memory manager is not initialised.");
            }
            int valueSize = type == DataType.Float ? 4 : type == DataType.Double ? 8 : type == DataType.Int ? pnB / 8 : pnB;
            if (length < (ulong)place * (ulong)par * (ulong)valueSize)
            {
                throw new InvalidDataException("The DATA segment is shorter than its events need.");
            }
            ComputeEngine.EventSection* section = null;
            for (int e = 0; e < place; e++)
            {
                if (section == null || section->Count == section->Capacity)
                {
                    section = Module1.ConstructEventSection((ComputeEngine.EventSection*)New(32));
                    Module1.AddSignals(section, par);
                    Module1.AddSectionVector(list, section);
                }
                for (int i = 0; i < par; i++, data += valueSize)
                {
                    section->Signals[i][section->Count] = ReadValue(data, valueSize, type, positiveOrder, i, parScaling, logFlag, logZero, logZeroScaling, parRange);
                }
                section->Count++;
            }
        }

        private static float ReadValue(byte* data, int size, DataType type, bool positiveOrder, int i,
            FloatVectorHandle* parScaling, BoolVectorHandle* logFlag, FloatVectorHandle* logZero, FloatVectorHandle* logZeroScaling, FloatVectorHandle* parRange)
        {
            if (type == DataType.Ascii)
            {
                return float.Parse(Encoding.ASCII.GetString(data, size), CultureInfo.InvariantCulture);
            }
            ulong raw = 0;
            for (int k = 0; k < size; k++)
            {
                raw |= (ulong)data[positiveOrder ? k : size - 1 - k] << (8 * k);
            }
            if (type == DataType.Float)
            {
                return BitConverter.Int32BitsToSingle((int)raw);
            }
            if (type == DataType.Double)
            {
                return (float)BitConverter.Int64BitsToDouble((long)raw);
            }
            if (parScaling == null)
            {
                return raw;
            }
            if (logFlag->First[i])
            {
                return (float)(logZero->First[i] * Math.Pow(10, logZeroScaling->First[i] * raw / parRange->First[i]));
            }
            return raw * parScaling->First[i];
        }
    }
}
