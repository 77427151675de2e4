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

    internal static void DestroyEventVector(EventVectorHandle* vector) { NativeVector.Destroy(vector); }
    internal static void ClearEventVector(EventVectorHandle* vector) { NativeVector.Clear(vector); }
    internal static void DestroyFilterVector(FilterVectorHandle* vector) { NativeVector.Destroy(vector); }
    internal static void ClearFilterVector(FilterVectorHandle* vector) { NativeVector.Clear(vector); }
    internal static void DestroySignalVector(SignalVectorHandle* vector) { NativeVector.Destroy(vector); }
    internal static void ClearSignalVector(SignalVectorHandle* vector) { NativeVector.Clear(vector); }
    internal static void DestroyCountVector(CountVectorHandle* vector) { NativeVector.Destroy(vector); }
    internal static void ClearCountVector(CountVectorHandle* vector) { NativeVector.Clear(vector); }

    /// <summary>An empty signal section holding one block from the memory manager.</summary>
    internal static ComputeEngine.SignalSection* ConstructSignalSection(ComputeEngine.SignalSection* section)
    {
        section->Count = 0;
        section->Capacity = UnmanagedMethods.GetCapacity();
        section->Data = UnmanagedMethods.AllocateBlock();
        return section;
    }

    /// <summary>An empty event section of the memory manager's capacity, with no signals yet.</summary>
    internal static ComputeEngine.EventSection* ConstructEventSection(ComputeEngine.EventSection* section)
    {
        section->Count = 0;
        section->SignalCount = 0;
        section->Capacity = UnmanagedMethods.GetCapacity();
        section->Signals = null;
        return section;
    }

    internal static void AddSignals(ComputeEngine.EventSection* section, int signalCount)
    {
        for (int i = 0; i < signalCount; i++)
        {
            InsertSignalBlock(section, section->SignalCount, UnmanagedMethods.AllocateBlock());
        }
    }

    internal static void AddSignalValue(ComputeEngine.EventSection* section, int signalIdx, float addValue)
    {
        float* signal = section->Signals[signalIdx];
        for (int i = 0; i < section->Count; i++)
        {
            signal[i] += addValue;
        }
    }

    internal static void InsertSignal(ComputeEngine.EventSection* section, int idxSignal)
    {
        InsertSignalBlock(section, idxSignal, UnmanagedMethods.AllocateBlock());
    }

    /// <summary>Inserts the other section's signal block itself, so both sections share it.</summary>
    internal static void InsertSignalRef(ComputeEngine.EventSection* section, int idxSignal, int idxSignalRef, ComputeEngine.EventSection* sectionRef)
    {
        InsertSignalBlock(section, idxSignal, sectionRef->Signals[idxSignalRef]);
    }

    internal static void RemoveSignal(ComputeEngine.EventSection* section, int idxSignal)
    {
        UnmanagedMethods.FreeBlock(section->Signals[idxSignal]);
        RemoveSignalRef(section, idxSignal);
    }

    internal static void RemoveSignalRef(ComputeEngine.EventSection* section, int idxSignal)
    {
        float** signals = section->Signals;
        Buffer.MemoryCopy(signals + idxSignal + 1, signals + idxSignal, (section->SignalCount - idxSignal) * sizeof(float*), (section->SignalCount - idxSignal - 1) * sizeof(float*));
        section->SignalCount--;
    }

    internal static void ReleaseEventSectionShare(ComputeEngine.EventSection* section)
    {
        ReleaseEventSection(section);
    }

    internal static void ReleaseEventSection(ComputeEngine.EventSection* section)
    {
        for (int i = 0; i < section->SignalCount; i++)
        {
            UnmanagedMethods.FreeBlock(section->Signals[i]);
        }
        NativeMethods.Delete(section->Signals);
        section->Signals = null;
        section->SignalCount = 0;
    }

    private static void InsertSignalBlock(ComputeEngine.EventSection* section, int idxSignal, float* signal)
    {
        float** signals = (float**)NativeMethods.New((ulong)(section->SignalCount + 1) * (ulong)sizeof(float*));
        Buffer.MemoryCopy(section->Signals, signals, idxSignal * sizeof(float*), idxSignal * sizeof(float*));
        Buffer.MemoryCopy(section->Signals + idxSignal, signals + idxSignal + 1, (section->SignalCount - idxSignal) * sizeof(float*), (section->SignalCount - idxSignal) * sizeof(float*));
        signals[idxSignal] = signal;
        NativeMethods.Delete(section->Signals);
        section->Signals = signals;
        section->SignalCount++;
    }

    internal static bool GetFilterFlag(ComputeEngine.FilterSection* section, int index)
    {
        return section->Flags[index];
    }

    internal static void SetFilterFlag(ComputeEngine.FilterSection* section, int index, bool flag)
    {
        section->Flags[index] = flag;
    }

    /// <summary>Copies Count and the values, as many as the target can hold.</summary>
    internal static void CopySection(BaseSection* target, BaseSection* source)
    {
        target->Count = Math.Min(source->Count, target->Capacity);
        Buffer.MemoryCopy(source->Data, target->Data, target->Count * sizeof(float), target->Count * sizeof(float));
    }

    internal static void CopyFilterSection(ComputeEngine.FilterSection* target, ComputeEngine.FilterSection* source)
    {
        target->Count = Math.Min(source->Count, target->Capacity);
        Buffer.MemoryCopy(source->Flags, target->Flags, target->Count, target->Count);
    }

    internal static ICECoordinateTransformerX* CreateCoordinateTransformerX(float screenMin, float screenMax, double worldMin, double worldMax, double alpha, bool log, bool inScreen)
    {
        ICECoordinateTransformerX* transformer = (ICECoordinateTransformerX*)NativeMethods.New((ulong)sizeof(ICECoordinateTransformerX));
        *transformer = new ICECoordinateTransformerX { ScreenMin = screenMin, ScreenMax = screenMax, WorldMin = worldMin, WorldMax = worldMax, Alpha = alpha, Log = log, InScreen = inScreen };
        return transformer;
    }

    internal static ICECoordinateTransformerY* CreateCoordinateTransformerY(float screenMin, float screenMax, double worldMin, double worldMax, double alpha, bool log, bool inScreen)
    {
        ICECoordinateTransformerY* transformer = (ICECoordinateTransformerY*)NativeMethods.New((ulong)sizeof(ICECoordinateTransformerY));
        *transformer = new ICECoordinateTransformerY { ScreenMin = screenMin, ScreenMax = screenMax, WorldMin = worldMin, WorldMax = worldMax, Alpha = alpha, Log = log, InScreen = inScreen };
        return transformer;
    }
}
