// Stand-in for the native ComputeEngine library: the entry points the wrapper calls through
// Module1, for section vectors, sections and coordinate transformers.
using System;
using Compute;
using ComputeEngine;
using std;

internal unsafe partial class Module1
{
    internal static void* @new(ulong size)
    {
        return NativeMethods.New(size);
    }

    internal static void delete(void* pointer)
    {
        NativeMethods.Delete(pointer);
    }

    internal static int GetSignalSize()
    {
        return sizeof(float);
    }

    internal static int GetSegmentSectionSize()
    {
        return UnmanagedMethods.GetSegmentSize();
    }

    internal static T* ConstructSectionVector<T>(T* vector) where T : unmanaged { return NativeVector.Construct(vector, 0, sizeof(void*)); }
    internal static void AddSectionVector(void* vector, void* section) { NativeVector.PushBack(vector, &section, sizeof(void*)); }
    internal static void RemoveSectionVector(void* vector, void* section) { NativeVector.ErasePointer(vector, section); }
    internal static int GetSectionVectorCount(void* vector) { return NativeVector.Count(vector, sizeof(void*)); }
    internal static int GetSectionVectorCapacity(void* vector) { return NativeVector.Capacity(vector, sizeof(void*)); }

    internal static void cns(m* vector) { NativeVector.Destroy(vector); }
    internal static void ckm(m* vector) { NativeVector.Clear(vector); }
    internal static void cov(s* vector) { NativeVector.Destroy(vector); }
    internal static void clq(s* vector) { NativeVector.Clear(vector); }
    internal static void cog(p* vector) { NativeVector.Destroy(vector); }
    internal static void clb(p* vector) { NativeVector.Clear(vector); }
    internal static void cpj(w* vector) { NativeVector.Destroy(vector); }
    internal static void cmf(w* vector) { NativeVector.Clear(vector); }

    /// <summary>An empty signal section holding one block from the memory manager.</summary>
    internal static ComputeEngine.SignalSection* elf(ComputeEngine.SignalSection* section)
    {
        section->Count = 0;
        section->Capacity = UnmanagedMethods.GetCapacity();
        section->Data = UnmanagedMethods.AllocateBlock();
        return section;
    }

    /// <summary>An empty event section of the memory manager's capacity, with no signals yet.</summary>
    internal static ComputeEngine.EventSection* eku(ComputeEngine.EventSection* section)
    {
        section->Count = 0;
        section->SignalCount = 0;
        section->Capacity = UnmanagedMethods.GetCapacity();
        section->Signals = null;
        return section;
    }

    internal static void eks(ComputeEngine.EventSection* section, int signalCount)
    {
        for (int i = 0; i < signalCount; i++)
        {
            InsertSignal(section, section->SignalCount, UnmanagedMethods.AllocateBlock());
        }
    }

    internal static void ekq(ComputeEngine.EventSection* section, int signalIdx, float addValue)
    {
        float* signal = section->Signals[signalIdx];
        for (int i = 0; i < section->Count; i++)
        {
            signal[i] += addValue;
        }
    }

    internal static void ekp(ComputeEngine.EventSection* section, int idxSignal)
    {
        InsertSignal(section, idxSignal, UnmanagedMethods.AllocateBlock());
    }

    /// <summary>Inserts the other section's signal block itself, so both sections share it.</summary>
    internal static void eko(ComputeEngine.EventSection* section, int idxSignal, int idxSignalRef, ComputeEngine.EventSection* sectionRef)
    {
        InsertSignal(section, idxSignal, sectionRef->Signals[idxSignalRef]);
    }

    internal static void ekn(ComputeEngine.EventSection* section, int idxSignal)
    {
        UnmanagedMethods.FreeBlock(section->Signals[idxSignal]);
        ekm(section, idxSignal);
    }

    internal static void ekm(ComputeEngine.EventSection* section, int idxSignal)
    {
        float** signals = section->Signals;
        Buffer.MemoryCopy(signals + idxSignal + 1, signals + idxSignal, (section->SignalCount - idxSignal) * sizeof(float*), (section->SignalCount - idxSignal - 1) * sizeof(float*));
        section->SignalCount--;
    }

    internal static void ekl(ComputeEngine.EventSection* section)
    {
        ekk(section);
    }

    internal static void ekk(ComputeEngine.EventSection* section)
    {
        for (int i = 0; i < section->SignalCount; i++)
        {
            UnmanagedMethods.FreeBlock(section->Signals[i]);
        }
        NativeMethods.Delete(section->Signals);
        section->Signals = null;
        section->SignalCount = 0;
    }

    private static void InsertSignal(ComputeEngine.EventSection* section, int idxSignal, float* signal)
    {
        float** signals = (float**)NativeMethods.New((ulong)(section->SignalCount + 1) * (ulong)sizeof(float*));
        Buffer.MemoryCopy(section->Signals, signals, idxSignal * sizeof(float*), idxSignal * sizeof(float*));
        Buffer.MemoryCopy(section->Signals + idxSignal, signals + idxSignal + 1, (section->SignalCount - idxSignal) * sizeof(float*), (section->SignalCount - idxSignal) * sizeof(float*));
        signals[idxSignal] = signal;
        NativeMethods.Delete(section->Signals);
        section->Signals = signals;
        section->SignalCount++;
    }

    internal static bool ekw(ComputeEngine.FilterSection* section, int index)
    {
        return section->Flags[index];
    }

    internal static void ekv(ComputeEngine.FilterSection* section, int index, bool flag)
    {
        section->Flags[index] = flag;
    }

    /// <summary>Copies Count and the values, as many as the target can hold.</summary>
    internal static void ejy(BaseSection* target, BaseSection* source)
    {
        target->Count = Math.Min(source->Count, target->Capacity);
        Buffer.MemoryCopy(source->Data, target->Data, target->Count * sizeof(float), target->Count * sizeof(float));
    }

    internal static void ejx(ComputeEngine.FilterSection* target, ComputeEngine.FilterSection* source)
    {
        target->Count = Math.Min(source->Count, target->Capacity);
        Buffer.MemoryCopy(source->Flags, target->Flags, target->Count, target->Count);
    }

    internal static ICECoordinateTransformerX* emd(float screenMin, float screenMax, double worldMin, double worldMax, double alpha, bool log, bool inScreen)
    {
        ICECoordinateTransformerX* transformer = (ICECoordinateTransformerX*)NativeMethods.New((ulong)sizeof(ICECoordinateTransformerX));
        *transformer = new ICECoordinateTransformerX { ScreenMin = screenMin, ScreenMax = screenMax, WorldMin = worldMin, WorldMax = worldMax, Alpha = alpha, Log = log, InScreen = inScreen };
        return transformer;
    }

    internal static ICECoordinateTransformerY* eme(float screenMin, float screenMax, double worldMin, double worldMax, double alpha, bool log, bool inScreen)
    {
        ICECoordinateTransformerY* transformer = (ICECoordinateTransformerY*)NativeMethods.New((ulong)sizeof(ICECoordinateTransformerY));
        *transformer = new ICECoordinateTransformerY { ScreenMin = screenMin, ScreenMax = screenMax, WorldMin = worldMin, WorldMax = worldMax, Alpha = alpha, Log = log, InScreen = inScreen };
        return transformer;
    }
}
