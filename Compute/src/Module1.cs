using Compute;

internal partial class Module1
{
    internal static void TestIntList()
    {
        new VListInt().Add(1);
    }

    /// <summary>
    /// Returns the number of segment sections needed to hold signalSize * signalCount * place,
    /// rounded up and never below 1. For example, a section size of 100 and a need of 250 gives 3.
    /// </summary>
    internal static int CalcNeedSegmentSectionCount(int signalCount, int place)
    {
        int signalSize = GetSignalSize();
        int sectionSize = GetSegmentSectionSize();
        int needSize = signalSize * signalCount * place;

        // One section is always counted, so a need of zero or less still yields 1.
        int count = 1;
        if (sectionSize < needSize)
        {
            // The running total starts at one section and grows by one section per extra count
            // until it reaches the need.
            int total = sectionSize;
            do
            {
                ++count;
                total += sectionSize;
            } while (total < needSize);
        }
        return count;
    }

    internal static void TestEvent()
    {
        VListEventSection list = new VListEventSection();
        EventSection section = new EventSection(16);
        list.Add(section);
        list.Remove(section);
        // Count is never negative, so this Clear always runs, after Remove has already emptied the
        // list.
        if (list.Count >= 0)
        {
            list.Clear();
        }
        // Capacity is never negative either, so Clear runs a second time on an already empty list.
        if (list.Capacity >= 0)
        {
            list.Clear();
        }
    }

    internal static void Test()
    {
        TestSignalSectionList();
        TestFilterSectionList();
        TestModelSectionList();
        TestCountSectionList();
    }

    internal static void TestSignalSectionList()
    {
        VListSignalSection list = new VListSignalSection();
        SignalSection section = new SignalSection();
        list.Add(section);
        list.Remove(section);
        if (list.Count >= 0)
        {
            list.Clear();
        }
        if (list.Capacity >= 0)
        {
            list.Clear();
        }
    }

    internal static void TestFilterSectionList()
    {
        VListFilterSection list = new VListFilterSection();
        FilterSection section = new FilterSection();
        list.Add(section);
        list.Remove(section);
        if (list.Count >= 0)
        {
            list.Clear();
        }
        if (list.Capacity >= 0)
        {
            list.Clear();
        }
    }

    internal static void TestModelSectionList()
    {
        VListModelSection list = new VListModelSection();
        ModelSection section = new ModelSection();
        list.Add(section);
        list.Remove(section);
        if (list.Count >= 0)
        {
            list.Clear();
        }
        if (list.Capacity >= 0)
        {
            list.Clear();
        }
    }

    internal static void TestCountSectionList()
    {
        VListCountSection list = new VListCountSection();
        CountSection section = new CountSection();
        list.Add(section);
        list.Remove(section);
        if (list.Count >= 0)
        {
            list.Clear();
        }
        if (list.Capacity >= 0)
        {
            list.Clear();
        }
    }
}
