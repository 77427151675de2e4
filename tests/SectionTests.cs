using System;
using System.Collections.Generic;
using Compute;
using Xunit;

namespace Tests
{
    public unsafe class SectionTests : IDisposable
    {
        // Blocks of 16 floats, 64 bytes each.
        public SectionTests()
        {
            // Clears any cap left by an earlier test before the manager is set up again.
            MemoryManage.SetUpperSize(0);
            // The getters below read 100 back as the segment size, 16 as the capacity and 8 as the
            // int capacity.
            MemoryManage.InitMemoryManage(100, 4, 2, 16, 8);
        }

        public void Dispose()
        {
            // Frees everything so the next test starts with a use size of zero.
            MemoryManage.ReleaseAll();
        }

        private static ComputeEngine.FilterSection* NewFilterSection(int count)
        {
            ComputeEngine.FilterSection* section = (ComputeEngine.FilterSection*)NativeMethods.New((ulong)sizeof(ComputeEngine.FilterSection));
            section->Count = count;
            section->Capacity = 16;
            // The flags take one managed block, so each filter section made here adds 64 bytes to
            // the use size.
            section->Flags = (bool*)UnmanagedMethods.AllocateBlock();
            return section;
        }

        [Fact]
        public void MemoryManagerCountsTheBlocksItHandsOutAndKeepsItsCap()
        {
            Assert.Equal(100, MemoryManage.GetSegmentSize());
            Assert.Equal(16, MemoryManage.GetCapacity());
            Assert.Equal(8, MemoryManage.GetCapacityInt());
            Assert.Equal(0, MemoryManage.GetUseSize());

            SignalSection first = new SignalSection();
            first.CreateSection();
            first.CreateSection();
            EventSection second = new EventSection(16);
            second.CreateSection_Share(2);
            // Calling CreateSection twice on one section still counts one block; with the two
            // shared signals that gives 1 + 2 = 3 blocks.
            Assert.Equal(3 * 64, MemoryManage.GetUseSize());

            // Under a four-block cap one more section fits and a fifth throws.
            MemoryManage.SetUpperSize(4 * 64);
            Assert.Equal(4 * 64, MemoryManage.GetUpperSize());
            new SignalSection().CreateSection();
            Assert.Throws<OutOfMemoryException>(() => new SignalSection().CreateSection());

            // Releasing the event section frees its two signal blocks: 4 - 2 = 2.
            second.Release();
            Assert.Equal(2 * 64, MemoryManage.GetUseSize());
            // Brings the use size back to zero even though the signal sections were never
            // released.
            MemoryManage.ReleaseToInit();
            Assert.Equal(0, MemoryManage.GetUseSize());
            MemoryManage.ReleaseAll();
            Assert.Equal(0, MemoryManage.GetUseSize());
        }

        [Fact]
        public void EventSectionSignalsAreAddedInsertedSharedAndRemoved()
        {
            EventSection section = new EventSection(16);
            Assert.Equal(16, section.Capacity);
            section.CreateSection_Share(2);
            section.Count = 3;
            section.AddValue(1, 1.5f);
            Assert.Equal(1.5f, section.Section->Signals[1][2]);
            Assert.Equal(0f, section.Section->Signals[0][0]);

            // Inserting gives the new signal its own block, and the existing signals move up by
            // one index.
            section.InsertSignal(0);
            Assert.Equal(3, section.Section->SignalCount);
            Assert.Equal(1.5f, section.Section->Signals[2][0]);

            EventSection other = new EventSection(16);
            other.CreateSection_Share(1);
            other.Count = 3;
            // A shared reference allocates no block, so the use size stays at 4 blocks: 3 for
            // section and 1 for other.
            other.InsertSignalRef(0, 2, section);
            other.AddValue(0, 1f);
            // AddValue adds rather than sets: 1.5 + 1 = 2.5, written into section's block through
            // the shared reference.
            Assert.Equal(2.5f, section.Section->Signals[2][1]);
            Assert.Equal(4 * 64, MemoryManage.GetUseSize());

            // Removing a reference frees nothing; only RemoveSignal below gives a block back and
            // moves later signals down.
            other.RemoveSignalRef(0);
            Assert.Equal(1, other.Section->SignalCount);
            Assert.Equal(4 * 64, MemoryManage.GetUseSize());
            section.RemoveSignal(0);
            Assert.Equal(2, section.Section->SignalCount);
            Assert.Equal(2.5f, section.Section->Signals[1][1]);
            Assert.Equal(3 * 64, MemoryManage.GetUseSize());

            other.Release_Share();
            section.Release();
            // A second Release must be a no-op.
            section.Release();
            Assert.True(section.Section == null);
            Assert.Equal(0, MemoryManage.GetUseSize());
        }

        [Fact]
        public void SectionsCopyAsManyValuesAsTheTargetHolds()
        {
            SignalSection source = new SignalSection();
            SignalSection target = new SignalSection();
            source.CreateSection();
            target.CreateSection();
            source.Section->Data[1] = 7;
            source.Count = 2;
            // Copy takes the source count as long as the target can hold it.
            target.Copy(source);
            Assert.Equal(2, target.Count);
            Assert.Equal(7, target.Section->Data[1]);

            source.Count = 16;
            target.Section->Capacity = 8;
            target.Copy(source);
            // The source count of 16 is capped at the target capacity of 8.
            Assert.Equal(8, target.Count);

            // The same block is viewed as each other section type to check that every Copy applies
            // the same cap.
            foreach (Action<IntPtr, IntPtr> copy in new Action<IntPtr, IntPtr>[] {
                (to, from) => new ModelSection { Section = (ComputeEngine.ModelSection*)to }.Copy(new ModelSection { Section = (ComputeEngine.ModelSection*)from }),
                (to, from) => new CountSection { Section = (ComputeEngine.CountSection*)to }.Copy(new CountSection { Section = (ComputeEngine.CountSection*)from }),
                (to, from) => new SegmentSection { Section = (ComputeEngine.SegmentSection*)to }.Copy(new SegmentSection { Section = (ComputeEngine.SegmentSection*)from }) })
            {
                // Reset so each copy has to set the count again.
                target.Count = 0;
                copy((IntPtr)target.Section, (IntPtr)source.Section);
                Assert.Equal(8, target.Count);
            }
        }

        [Fact]
        public void FilterFlagsAreReadSetAndCopied()
        {
            FilterSection source = new FilterSection { Section = NewFilterSection(3) };
            FilterSection target = new FilterSection { Section = NewFilterSection(0) };
            // The indexer and SetFlag write the same flags.
            source[1] = true;
            source.SetFlag(2, true);
            source.SetFlag(1, false);
            Assert.False(source.GetFlag(1));
            Assert.True(source[2]);

            target.Copy(source);
            Assert.Equal(3, target.Count);
            Assert.True(target[2]);
            Assert.False(target[0]);
        }

        [Fact]
        public void SectionListsAddRemoveCountAndClear()
        {
            Module1.Test();
            Module1.TestEvent();

            // The same section is added twice, and both entries are counted.
            SignalSection signal = new SignalSection();
            signal.CreateSection();
            using (VListSignalSection signals = new VListSignalSection())
            using (VListModelSection models = new VListModelSection())
            using (VListSegmentSection segments = new VListSegmentSection())
            {
                signals.Add(new SignalSection());
                signals.Add(signal);
                signals.Add(signal);
                Assert.Equal(3, signals.Count);
                Assert.True(signals.Capacity >= 3);
                Assert.True(signals.GetVector()->First[1] == signal.Section);
                // Removes one matching entry and keeps the others in order.
                signals.Remove(signal);
                Assert.Equal(2, signals.Count);
                Assert.True(signals.GetVector()->First[0] == null && signals.GetVector()->First[1] == signal.Section);
                signals.Clear();
                Assert.Equal(0, signals.Count);

                models.Add(new ModelSection());
                Assert.Equal(1, models.Count);
                // Sections are matched by their pointer, so a fresh empty section removes the
                // stored one; the capacity stays at 1.
                models.Remove(new ModelSection());
                Assert.Equal(0, models.Count);
                Assert.Equal(1, models.Capacity);
                segments.Clear();
            }
        }

        [Fact]
        public void PlotDataReleasesItsListsThroughTheSectionManagers()
        {
            PlotData plot = new PlotData { ListSignal_X = new VListSignalSection(), ListSignal_Y = new VListSignalSection(), ShowEventFilter = new VListFilterSection() };
            foreach (VListSignalSection list in new[] { plot.ListSignal_X, plot.ListSignal_Y })
            {
                SignalSection section = new SignalSection();
                section.CreateSection();
                list.Add(section);
            }
            plot.ShowEventFilter.Add(new FilterSection { Section = NewFilterSection(1) });
            // Kept so the lists can still be checked after Release sets the properties to null.
            VListSignalSection x = plot.ListSignal_X;
            VListFilterSection filter = plot.ShowEventFilter;
            Assert.Equal(3 * 64, MemoryManage.GetUseSize());

            using (ComputeEngineSignalSection signalSection = new ComputeEngineSignalSection())
            using (ComputeEngineFilterSection filterSection = new ComputeEngineFilterSection())
            {
                plot.Release(signalSection, filterSection);
                // A second Release, with the lists already null, must not throw.
                plot.Release(signalSection, filterSection);
            }
            Assert.Equal(0, MemoryManage.GetUseSize());
            Assert.Equal(0, x.Count);
            Assert.Equal(0, filter.Count);
            Assert.Null(plot.ListSignal_X);
            Assert.Null(plot.ListSignal_Y);
            Assert.Null(plot.ShowEventFilter);
        }

        [Fact]
        public void BackgroundIsTheShownGateOrTheFirstWithoutAGate()
        {
            PlotData plot = new PlotData();
            // With no gates the index is 0.
            Assert.Equal(0, plot.GetIndexOfBackGround());
            plot.ListGateInfo = new List<PlotData_GateInfo> {
                new PlotData_GateInfo { GateUID = "a" }, new PlotData_GateInfo { GateUID = "b" }, new PlotData_GateInfo() };
            // With no shown gate, the first gate without a GateUID is chosen.
            Assert.Equal(2, plot.GetIndexOfBackGround());
            plot.ShowGateInfo = new PlotData_GateInfo { GateUID = "b" };
            Assert.Equal(1, plot.GetIndexOfBackGround());
            plot.ShowGateInfo = new PlotData_GateInfo { GateUID = "c" };
            // A shown gate that matches no listed gate falls back to 0.
            Assert.Equal(0, plot.GetIndexOfBackGround());
        }

        [Fact]
        public void SegmentSectionCountCoversTheNeedRoundedUp()
        {
            Assert.Equal(3, Module1.CalcNeedSegmentSectionCount(1, 60));
            Assert.Equal(2, Module1.CalcNeedSegmentSectionCount(2, 25));
            Assert.Equal(1, Module1.CalcNeedSegmentSectionCount(1, 25));
            // Even a need of zero asks for one section.
            Assert.Equal(1, Module1.CalcNeedSegmentSectionCount(0, 0));
        }
    }
}
