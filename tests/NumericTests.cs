using System;
using Compute;
using Xunit;

namespace Tests
{
    public unsafe class NumericTests
    {
        [Fact]
        public void NativeListsAreMadeWithTheirCountClearedAndDisposed()
        {
            VListInt ints = new VListInt(3);
            VListFloat floats = new VListFloat(2);
            VListDouble doubles = new VListDouble(4);
            VListBool bools = new VListBool(5);
            // A list made with a count holds that many elements, all zero.
            Assert.Equal(3, ints.GetVector()->Last - ints.GetVector()->First);
            Assert.Equal(0, ints.GetVector()->First[2]);
            Assert.Equal(2, floats.GetVector()->Last - floats.GetVector()->First);
            Assert.Equal(4, doubles.GetVector()->Last - doubles.GetVector()->First);
            Assert.Equal(5, bools.GetVector()->Last - bools.GetVector()->First);
            VListBool empty = new VListBool();
            // The default constructor makes an empty list.
            Assert.True(empty.GetVector()->Last == empty.GetVector()->First);

            ints.Clear();
            bools.Clear();
            Assert.True(ints.GetVector()->Last == ints.GetVector()->First);
            Assert.True(bools.GetVector()->Last == bools.GetVector()->First);

            // Disposing a second time must not throw. Afterwards GetVector() returns null.
            foreach (IDisposable list in new IDisposable[] { ints, floats, doubles, bools, empty })
            {
                list.Dispose();
                list.Dispose();
            }
            Assert.True(ints.GetVector() == null && bools.GetVector() == null);
        }

        [Fact]
        public void AddAppendsToAnEmptyIntListAndGrowsIt()
        {
            Module1.TestIntList();
            using (VListInt list = new VListInt())
            {
                for (int i = 1; i <= 10; i++)
                {
                    list.Add(i);
                }
                Assert.Equal(10, list.GetVector()->Last - list.GetVector()->First);
                Assert.Equal(1, list.GetVector()->First[0]);
                Assert.Equal(10, list.GetVector()->First[9]);
            }
        }

        [Fact]
        public void MatrixHoldsValuesAndReshapesToZeroes()
        {
            using (Matrix matrix = new Matrix(2, 3))
            {
                Assert.Equal(2, matrix.Row);
                Assert.Equal(3, matrix.Column);
                matrix[1, 2] = 5;
                Assert.Equal(5, matrix.GetValue(1, 2));
                // Data is row-major: [1,2] of a 2x3 matrix is Data[1 * 3 + 2] = Data[5].
                Assert.Equal(5, matrix.Data[5]);

                // Changing Row keeps Column and zeroes the values.
                matrix.Row = 3;
                Assert.Equal(3, matrix.Column);
                Assert.Equal(0, matrix[1, 2]);
                matrix.Column = 4;
                Assert.Equal(3, matrix.Row);

                matrix.InitMatrix(2, 2);
                matrix.Identity();
                Assert.Equal(1, matrix[1, 1]);
                Assert.Equal(0, matrix[0, 1]);
                matrix.Zero();
                Assert.Equal(0, matrix[1, 1]);
            }
        }

        [Fact]
        public void DeterminantNeedsASquareMatrixAndPivots()
        {
            using (Matrix matrix = new Matrix(3, 3))
            {
                // The rows are (2,-3,1), (2,0,-1) and (1,4,5). Expanding along the first row gives
                // 2*4 + 3*11 + 1*8 = 49.
                double[] values = { 2, -3, 1, 2, 0, -1, 1, 4, 5 };
                for (int i = 0; i < 9; i++)
                {
                    matrix[i / 3, i % 3] = values[i];
                }
                Assert.True(matrix.IsCanDeterminant());
                Assert.Equal(49, matrix.Determinant(), 9);

                // The copy must not share storage with the source, so a later change to the source
                // leaves the copy's 2 and 49.
                using (Matrix copy = new Matrix(matrix.GetMatrix()))
                {
                    matrix[0, 0] = 0;
                    Assert.Equal(2, copy[0, 0]);
                    Assert.Equal(49, copy.Determinant(), 9);
                }

                matrix.InitMatrix(2, 2);
                // [[0,1],[1,0]] has a zero first pivot, so a row swap is needed, which gives -1.
                matrix[0, 1] = 1;
                matrix[1, 0] = 1;
                Assert.Equal(-1, matrix.Determinant(), 9);
                // [[0,1],[0,0]] has no nonzero pivot in its first column, so the result is 0.
                matrix[1, 0] = 0;
                Assert.Equal(0, matrix.Determinant());
            }
            using (Matrix wide = new Matrix(2, 3))
            using (Matrix empty = new Matrix())
            {
                // A non-square matrix cannot take a determinant, and Determinant returns 0 for it.
                // An empty matrix cannot take one either.
                wide[0, 0] = 1;
                Assert.False(wide.IsCanDeterminant());
                Assert.Equal(0, wide.Determinant());
                Assert.False(empty.IsCanDeterminant());
            }
        }

        [Fact]
        public void ScalesConvertBothWays()
        {
            using (ComputeEngineConvertLinearAndLog convert = new ComputeEngineConvertLinearAndLog())
            {
                // The input is multiplied by the coefficient before asinh: asinh(10 * 0.5) =
                // asinh(5).
                Assert.Equal(Math.Asinh(5), convert.LinearConvertToAsinh(10, 0.5), 12);
                Assert.Equal(10, convert.AsinhConvertToLinear(convert.LinearConvertToAsinh(10, 0.5), 0.5), 9);
                Assert.Equal(3, convert.LinearConvertToLog10(1000), 12);
                Assert.Equal(100, convert.Log10ConvertToLinear(2), 9);
            }
        }

        [Fact]
        public void AlphaPutsItsInverseAtTheAlphaScreenValueScaledByTheSharedCoefficient()
        {
            using (ComputeEngineCalculateAlpha first = new ComputeEngineCalculateAlpha())
            using (ComputeEngineCalculateAlpha second = new ComputeEngineCalculateAlpha())
            {
                Assert.Equal(1, first.AlphaCoefficient);
                // The horizontal divisor is 200 and the vertical one is 800. For example, sinh(5 *
                // asinh(1)) / 1e5 is about 4.1e-4.
                double horizontal = Math.Sinh(1000 * Math.Asinh(1) / 200) / 1e5;
                double vertical = Math.Sinh(1000 * Math.Asinh(1) / 800) / 1e5;
                Assert.Equal(horizontal, first.CalculateHorizontalAlpha(1000, 200, 1e5), 12);
                Assert.Equal(vertical, first.CalculateVerticalAlpha(1000, 200, 1e5), 12);
                // The flag picks the horizontal formula when true and the vertical one when false.
                Assert.Equal(vertical, first.CalculateCustomAlpha(1000, 200, 1e5, false), 12);
                Assert.Equal(horizontal, first.CalculateCustomAlpha(1000, 200, 1e5, true), 12);
                // AlphaCoefficient is shared by every instance. It is restored to 1 so that later
                // tests see the default.
                try
                {
                    first.AlphaCoefficient = 2;
                    Assert.Equal(2, second.AlphaCoefficient);
                    Assert.Equal(2 * horizontal, second.CalculateHorizontalAlpha(1000, 200, 1e5), 12);
                }
                finally
                {
                    first.AlphaCoefficient = 1;
                }
            }
        }

        [Fact]
        public void InstructTypeFollowsTheEnvironment()
        {
            // The override holds until CalcInstructType runs, which re-detects AVX, then SSE2,
            // then falls back to CXX.
            ComputeEngineFactory.SetInstructType(InstructType.AVX);
            Assert.Equal(InstructType.AVX, ComputeEngineFactory.GetInstructType());
            ComputeEngineFactory.CalcInstructType();
            InstructType expected = System.Runtime.Intrinsics.X86.Avx.IsSupported ? InstructType.AVX
                : System.Runtime.Intrinsics.X86.Sse2.IsSupported ? InstructType.SSE : InstructType.CXX;
            Assert.Equal(expected, ComputeEngineFactory.GetInstructType());
        }
    }
}
