// Stand-in for the native ComputeEngine library: the engine's types, laid out so that each fits the
// block the wrapper allocates for it.
using System.Runtime.Intrinsics.X86;

namespace ComputeEngine
{
    public enum CEInstructType { CXX, SSE, AVX }
    public enum CoordinateType { Horizontal, Vertical }
    public enum Mode { List, PlateU, PlateC }
    public enum DataType { Int, Float, Double, Ascii, Unknown }

    public static class ComputeEnvironment
    {
        public static CEInstructType GetInstructType()
        {
            if (Avx.IsSupported)
            {
                return CEInstructType.AVX;
            }
            return Sse2.IsSupported ? CEInstructType.SSE : CEInstructType.CXX;
        }
    }

    public unsafe struct CEMatrix { public int Row; public int Column; public double* Data; }

    public unsafe struct BaseSection { public int Count; public int Capacity; public float* Data; }
    public unsafe struct SignalSection { public int Count; public int Capacity; public float* Data; }
    public unsafe struct ModelSection { public int Count; public int Capacity; public float* Data; }
    public unsafe struct CountSection { public int Count; public int Capacity; public float* Data; }
    public unsafe struct SegmentSection { public int Count; public int Capacity; public float* Data; }
    public unsafe struct FilterSection { public int Count; public int Capacity; public bool* Flags; }
    /// <summary>One block of Capacity values a signal; a block may be shared with another section.</summary>
    public unsafe struct EventSection { public int Count; public int SignalCount; public int Capacity; public float** Signals; }

    public struct ICECoordinateTransformerX
    {
        public float ScreenMin; public float ScreenMax; public double WorldMin; public double WorldMax;
        public double Alpha; public bool Log; public bool InScreen;
    }
    public struct ICECoordinateTransformerY
    {
        public float ScreenMin; public float ScreenMax; public double WorldMin; public double WorldMax;
        public double Alpha; public bool Log; public bool InScreen;
    }

    public unsafe struct CECollectData { public int* CollectEvent; }

    public struct ICEEventSection { }
    public struct ICESignalSection { }
    public struct ICEFilterSection { }
    public struct ICEModelSection { }
    public struct ICESegmentSection { }
    public struct ICECountSection { }
    public struct ICEBinConstructor { }
    public struct ICECompensation { }
    public struct ICECustomSignal { }
    public struct ICEFCSWriteRead { }
    public struct ISectionUtility { }
    public struct CEFilter { }
    public struct CEFilterSection { }
    public struct CEPlotViewDot { }
    public struct CEPlotViewDot_MultiSample { }
    public struct CEPlotViewDensity { }
    public struct CEPlotViewContour { }
    public struct CEPlotViewHistogram { }
    public struct CEPlotViewHistogram_MultiSample { }
    public struct CEStatisticsSignalSection { }
    public struct CEConvertLinearAndLog { }
    public struct CECoordinateTransform { }
    public struct CECalculateAlpha { }
    public struct CENthElementSection { }
}

namespace std
{
    public unsafe struct IntVectorHandle { public int* First; public int* Last; public int* End; }
    public unsafe struct FloatVectorHandle { public float* First; public float* Last; public float* End; }
    public unsafe struct DoubleVectorHandle { public double* First; public double* Last; public double* End; }
    public unsafe struct BoolVectorHandle { public bool* First; public bool* Last; public bool* End; }
    public unsafe struct EventVectorHandle { public ComputeEngine.EventSection** First; public ComputeEngine.EventSection** Last; public ComputeEngine.EventSection** End; }
    public unsafe struct FilterVectorHandle { public ComputeEngine.FilterSection** First; public ComputeEngine.FilterSection** Last; public ComputeEngine.FilterSection** End; }
    public unsafe struct SignalVectorHandle { public ComputeEngine.SignalSection** First; public ComputeEngine.SignalSection** Last; public ComputeEngine.SignalSection** End; }
    public unsafe struct CountVectorHandle { public ComputeEngine.CountSection** First; public ComputeEngine.CountSection** Last; public ComputeEngine.CountSection** End; }
    public unsafe struct ModelVectorHandle { public ComputeEngine.ModelSection** First; public ComputeEngine.ModelSection** Last; public ComputeEngine.ModelSection** End; }
    public unsafe struct SegmentVectorHandle { public ComputeEngine.SegmentSection** First; public ComputeEngine.SegmentSection** Last; public ComputeEngine.SegmentSection** End; }
    public struct fstream { }
}
