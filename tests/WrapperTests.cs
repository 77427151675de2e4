using System;
using Compute;
using Xunit;

namespace Tests
{
    public unsafe class WrapperTests
    {
        [Fact]
        public void CoordinateTransformersHoldTheirSevenValues()
        {
            ComputeEngineCoordinateTransformerX x = new ComputeEngineCoordinateTransformerX(1, 2, 3, 4, 5, true, false);
            ComputeEngineCoordinateTransformerY y = new ComputeEngineCoordinateTransformerY(6, 7, 8, 9, 10, false, true);
            // The transformers are copied out before Dispose, because Dispose sets the pointer to
            // null.
            ComputeEngine.ICECoordinateTransformerX tx = *x.GetTransformer();
            ComputeEngine.ICECoordinateTransformerY ty = *y.GetTransformer();
            // Screen bounds are float; world bounds and alpha are double; then the log and
            // in-screen flags.
            Assert.Equal((1f, 2f, 3.0, 4.0, 5.0, true, false), (tx.ScreenMin, tx.ScreenMax, tx.WorldMin, tx.WorldMax, tx.Alpha, tx.Log, tx.InScreen));
            Assert.Equal((6f, 7f, 8.0, 9.0, 10.0, false, true), (ty.ScreenMin, ty.ScreenMax, ty.WorldMin, ty.WorldMax, ty.Alpha, ty.Log, ty.InScreen));
            x.Dispose();
            y.Dispose();
            Assert.True(x.GetTransformer() == null && y.GetTransformer() == null);
        }

        [Fact]
        public void EveryWrapperIsMadeAndDisposedTwice()
        {
            // This type is only constructed, because it is not disposable.
            new SectionUtilityWrapper();
            IDisposable[] wrappers = {
                new ComputeEngineBinConstructor(), new ComputeEngineCompensation(), new ComputeEngineCountSection(),
                new ComputeEngineCustomSignal(), new ComputeEngineEventSection(), new ComputeEngineFilterSection(),
                new ComputeEngineModelSection(), new ComputeEngineSegmentSection(), new ComputeEngineSignalSection(),
                new ComputeEngineNthElementSection(), new ComputeEngineFilter(), new ComputeEngineStatisticsSignalSection(),
                new ComputeEnginePlotViewDot(), new ComputeEnginePlotViewDot_MultiSample(), new ComputeEnginePlotViewDensity(),
                new ComputeEnginePlotViewContour(), new ComputeEnginePlotViewHistogram(), new ComputeEnginePlotViewHistogram_MultiSample(),
                new ComputeEngineFCSWriteRead(), new ComputeEngineCoordinateTransform(), new ComputeEngineConvertLinearAndLog(),
                new CollectData(), new ComputeEngineCoordinateTransformerX(0, 1, 0, 1, 1, false, false) };
            // Each wrapper must tolerate a second Dispose without throwing.
            foreach (IDisposable wrapper in wrappers)
            {
                wrapper.Dispose();
                wrapper.Dispose();
            }
        }
    }
}
