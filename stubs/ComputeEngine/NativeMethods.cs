// Stand-in for the native ComputeEngine library: the entry points the wrapper calls through
// NativeMethods, for memory, vectors, matrices, scale conversions and the alpha calculation.
using System;
using System.Runtime.InteropServices;
using ComputeEngine;
using std;

namespace Compute
{
    internal static unsafe partial class NativeMethods
    {
        /// <summary>The one process-wide alpha coefficient, 1 at start.</summary>
        internal static readonly float* AlphaCoefficient = InitAlphaCoefficient();

        private static float* InitAlphaCoefficient()
        {
            float* coefficient = (float*)New(sizeof(float));
            *coefficient = 1;
            return coefficient;
        }

        internal static void* New(ulong size)
        {
            return NativeMemory.AllocZeroed((nuint)size);
        }

        internal static void Delete(void* pointer)
        {
            NativeMemory.Free(pointer);
        }

        internal static IntVectorHandle* ConstructIntVector(IntVectorHandle* vector, ulong count) { return NativeVector.Construct(vector, count, sizeof(int)); }
        internal static FloatVectorHandle* ConstructFloatVector(FloatVectorHandle* vector, ulong count) { return NativeVector.Construct(vector, count, sizeof(float)); }
        internal static DoubleVectorHandle* ConstructDoubleVector(DoubleVectorHandle* vector, ulong count) { return NativeVector.Construct(vector, count, sizeof(double)); }
        internal static BoolVectorHandle* ConstructBoolVector(BoolVectorHandle* vector, ulong count) { return NativeVector.Construct(vector, count, sizeof(bool)); }
        internal static BoolVectorHandle* ConstructBoolVector(BoolVectorHandle* vector) { return NativeVector.Construct(vector, 0, sizeof(bool)); }
        internal static ModelVectorHandle* ConstructModelVector(ModelVectorHandle* vector) { return NativeVector.Construct(vector, 0, sizeof(void*)); }
        internal static SegmentVectorHandle* ConstructSegmentVector(SegmentVectorHandle* vector) { return NativeVector.Construct(vector, 0, sizeof(void*)); }

        internal static void DestroyIntVector(IntVectorHandle* vector) { NativeVector.Destroy(vector); }
        internal static void DestroyFloatVector(FloatVectorHandle* vector) { NativeVector.Destroy(vector); }
        internal static void DestroyDoubleVector(DoubleVectorHandle* vector) { NativeVector.Destroy(vector); }
        internal static void DestroyBoolVector(BoolVectorHandle* vector) { NativeVector.Destroy(vector); }
        internal static void DestroyModelVector(ModelVectorHandle* vector) { NativeVector.Destroy(vector); }
        internal static void DestroySegmentVector(SegmentVectorHandle* vector) { NativeVector.Destroy(vector); }

        internal static void ClearIntVector(IntVectorHandle* vector) { NativeVector.Clear(vector); }
        internal static void ClearFloatVector(FloatVectorHandle* vector) { NativeVector.Clear(vector); }
        internal static void ClearDoubleVector(DoubleVectorHandle* vector) { NativeVector.Clear(vector); }
        internal static void ClearBoolVector(BoolVectorHandle* vector) { NativeVector.Clear(vector); }
        internal static void ClearModelVector(ModelVectorHandle* vector) { NativeVector.Clear(vector); }
        internal static void ClearSegmentVector(SegmentVectorHandle* vector) { NativeVector.Clear(vector); }

        internal static void PushBackIntVector(IntVectorHandle* vector, int value) { NativeVector.PushBack(vector, &value, sizeof(int)); }
        internal static void PushBackModelVector(ModelVectorHandle* vector, ComputeEngine.ModelSection* section) { NativeVector.PushBack(vector, &section, sizeof(void*)); }
        internal static void RemoveModelVector(ModelVectorHandle* vector, ComputeEngine.ModelSection* section) { NativeVector.ErasePointer(vector, section); }
        internal static int GetModelVectorCount(ModelVectorHandle* vector) { return NativeVector.Count(vector, sizeof(void*)); }
        internal static int GetModelVectorCapacity(ModelVectorHandle* vector) { return NativeVector.Capacity(vector, sizeof(void*)); }

        /// <summary>Gives each listed section's block back, frees the section and empties the list.</summary>
        internal static void ReleaseListSectionShare(ICESignalSection* signalSection, SignalVectorHandle* list)
        {
            for (ComputeEngine.SignalSection** section = list->First; section < list->Last; section++)
            {
                UnmanagedMethods.FreeBlock((*section)->Data);
                Delete(*section);
            }
            NativeVector.Clear(list);
        }

        internal static void ReleaseListSection(ICEFilterSection* filterSection, FilterVectorHandle* list)
        {
            for (ComputeEngine.FilterSection** section = list->First; section < list->Last; section++)
            {
                UnmanagedMethods.FreeBlock((*section)->Flags);
                Delete(*section);
            }
            NativeVector.Clear(list);
        }

        internal static CEMatrix* ConstructMatrix(CEMatrix* matrix)
        {
            return matrix;
        }

        internal static CEMatrix* ConstructMatrix(CEMatrix* matrix, int row, int column)
        {
            InitMatrix(matrix, row, column);
            return matrix;
        }

        internal static CEMatrix* ConstructMatrix(CEMatrix* matrix, CEMatrix* source)
        {
            InitMatrix(matrix, source->Row, source->Column);
            Buffer.MemoryCopy(source->Data, matrix->Data, (long)source->Row * source->Column * sizeof(double), (long)source->Row * source->Column * sizeof(double));
            return matrix;
        }

        internal static void DestroyMatrix(CEMatrix* matrix)
        {
            NativeMemory.Free(matrix->Data);
            matrix->Data = null;
        }

        /// <summary>Reallocates the matrix as row x column zeroes.</summary>
        internal static void InitMatrix(CEMatrix* matrix, int row, int column)
        {
            DestroyMatrix(matrix);
            matrix->Row = row;
            matrix->Column = column;
            matrix->Data = (double*)NativeMemory.AllocZeroed((nuint)((long)row * column), sizeof(double));
        }

        internal static int GetMatrixRow(CEMatrix* matrix) { return matrix->Row; }
        internal static int GetMatrixColumn(CEMatrix* matrix) { return matrix->Column; }
        internal static void SetMatrixRow(CEMatrix* matrix, int row) { InitMatrix(matrix, row, matrix->Column); }
        internal static void SetMatrixColumn(CEMatrix* matrix, int column) { InitMatrix(matrix, matrix->Row, column); }
        internal static double* GetMatrixData(CEMatrix* matrix) { return matrix->Data; }
        internal static double GetMatrixValue(CEMatrix* matrix, int row, int column) { return matrix->Data[row * matrix->Column + column]; }
        internal static void SetMatrixValue(CEMatrix* matrix, int row, int column, double value) { matrix->Data[row * matrix->Column + column] = value; }

        internal static bool IsCanDeterminant(CEMatrix* matrix)
        {
            return matrix->Row == matrix->Column && matrix->Row > 0;
        }

        /// <summary>Gaussian elimination with partial pivoting on a copy; 0 where no determinant can be taken.</summary>
        internal static double Determinant(CEMatrix* matrix)
        {
            if (!IsCanDeterminant(matrix))
            {
                return 0;
            }
            int n = matrix->Row;
            double[] a = new double[n * n];
            Marshal.Copy((IntPtr)matrix->Data, a, 0, n * n);
            double determinant = 1;
            for (int column = 0; column < n; column++)
            {
                int pivot = column;
                for (int row = column + 1; row < n; row++)
                {
                    if (Math.Abs(a[row * n + column]) > Math.Abs(a[pivot * n + column]))
                    {
                        pivot = row;
                    }
                }
                if (a[pivot * n + column] == 0)
                {
                    return 0;
                }
                if (pivot != column)
                {
                    for (int k = 0; k < n; k++)
                    {
                        (a[pivot * n + k], a[column * n + k]) = (a[column * n + k], a[pivot * n + k]);
                    }
                    determinant = -determinant;
                }
                determinant *= a[column * n + column];
                for (int row = column + 1; row < n; row++)
                {
                    double factor = a[row * n + column] / a[column * n + column];
                    for (int k = column; k < n; k++)
                    {
                        a[row * n + k] -= factor * a[column * n + k];
                    }
                }
            }
            return determinant;
        }

        internal static void ZeroMatrix(CEMatrix* matrix)
        {
            NativeMemory.Clear(matrix->Data, (nuint)((long)matrix->Row * matrix->Column * sizeof(double)));
        }

        internal static void IdentityMatrix(CEMatrix* matrix)
        {
            for (int row = 0; row < matrix->Row; row++)
            {
                for (int column = 0; column < matrix->Column; column++)
                {
                    matrix->Data[row * matrix->Column + column] = row == column ? 1 : 0;
                }
            }
        }

        internal static double LinearConvertToAsinh(CEConvertLinearAndLog* convert, double linearData, double alpha) { return Math.Asinh(alpha * linearData); }
        internal static double AsinhConvertToLinear(CEConvertLinearAndLog* convert, double logData, double alpha) { return Math.Sinh(logData) / alpha; }
        internal static double LinearConvertToLog10(CEConvertLinearAndLog* convert, double linearData) { return Math.Log10(linearData); }
        internal static double Log10ConvertToLinear(CEConvertLinearAndLog* convert, double logData) { return Math.Pow(10, logData); }

        internal static CECalculateAlpha* ConstructCalculateAlpha(CECalculateAlpha* calculateAlpha) { return calculateAlpha; }
        internal static void DestroyCalculateAlpha(CECalculateAlpha* calculateAlpha) { }

        /// <summary>
        /// The alpha that puts world value 1/alpha at screen value alphaScreen on an asinh axis of
        /// maxScreen; a vertical axis counts the screen from its top.
        /// </summary>
        internal static double CalculateCustomAlpha(CECalculateAlpha* calculateAlpha, float maxScreen, float alphaScreen, double worldMax, bool horizontal)
        {
            double distance = horizontal ? alphaScreen : maxScreen - alphaScreen;
            return *AlphaCoefficient * Math.Sinh(maxScreen * Math.Asinh(1) / distance) / worldMax;
        }

        internal static double CalculateHorizontalAlpha(CECalculateAlpha* calculateAlpha, float maxScreen, float alphaScreen, double worldMax) { return CalculateCustomAlpha(calculateAlpha, maxScreen, alphaScreen, worldMax, true); }
        internal static double CalculateVerticalAlpha(CECalculateAlpha* calculateAlpha, float maxScreen, float alphaScreen, double worldMax) { return CalculateCustomAlpha(calculateAlpha, maxScreen, alphaScreen, worldMax, false); }
    }
}
