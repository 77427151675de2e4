// Reads an FCS file, the one named on the command line or the sample beside this program, through
// ComputeEngineFCSRead, and prints its event count and each parameter's first values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Compute;

namespace ReadFCS
{
    unsafe class Program
    {
        static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "sample.fcs");
            // The memory manager is set up before any read, since the DATA read fills event
            // sections sized by its capacity.
            MemoryManage.InitMemoryManage(1 << 20, 16, 4, 1024, 1024);
            using (ComputeEngineFCSRead reader = new ComputeEngineFCSRead())
            {
                reader.OpenFCSFile(path, OpenFileMode.Read);

                // HEADER: the TEXT and DATA offsets, eight characters each from byte 10.
                byte[] head = null;
                // 42 bytes reach the end of the fourth offset field: i = 3 reads bytes 34 to 41.
                reader.ReadFCSHead(ref head, 42);
                ulong[] offsets = new ulong[4];
                for (int i = 0; i < 4; i++)
                {
                    // Space padding is accepted, but a field of only spaces throws
                    // FormatException.
                    offsets[i] = ulong.Parse(Encoding.ASCII.GetString(head, 10 + 8 * i, 8));
                }

                // TEXT: keyword and value pairs, split by the delimiter that starts it.
                byte[] textBytes = null;
                // The TEXT end offset is inclusive, so TEXT at bytes 58 to 1000 is 943 bytes long.
                reader.ReadFCSText(ref textBytes, offsets[1] - offsets[0] + 1, offsets[0]);
                string text = Encoding.ASCII.GetString(textBytes, 0, (int)(offsets[1] - offsets[0] + 1));
                // "/A/1/B/2/" gives A, 1, B, 2 and an empty last part, which the pair loop drops.
                string[] parts = text.Substring(1).Split(text[0]);
                // Keywords match in any case, and a repeated keyword keeps its last value.
                Dictionary<string, string> keywords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    keywords[parts[i]] = parts[i + 1];
                }

                // A missing required keyword throws KeyNotFoundException; every parameter's width
                // is read from $P1B.
                FCSPara fcsPara = new FCSPara
                {
                    Mode = keywords["$MODE"],
                    DataType = keywords["$DATATYPE"],
                    Order = keywords["$BYTEORD"],
                    Par = int.Parse(keywords["$PAR"]),
                    PnB = int.Parse(keywords["$P1B"]),
                    Place = int.Parse(keywords["$TOT"]),
                    DataStartPos = offsets[2],
                    DataEndPos = offsets[3],
                };
                if (fcsPara.DataType == "I")
                {
                    // Linear parameters are divided by their gain; log ones span $PnE decades over $PnR.
                    fcsPara.IntParFormat = new FCSIntParFormat(fcsPara.Par);
                    for (int i = 0; i < fcsPara.Par; i++)
                    {
                        string[] amplification = keywords["$P" + (i + 1) + "E"].Split(',');
                        float decades = float.Parse(amplification[0], CultureInfo.InvariantCulture);
                        float logZero = float.Parse(amplification[1], CultureInfo.InvariantCulture);
                        string gain;
                        fcsPara.IntParFormat.LogFlag.GetVector()->First[i] = decades > 0;
                        // A log-zero of 0 or less becomes 1, so it never multiplies a log value by
                        // 0.
                        fcsPara.IntParFormat.LogZero.GetVector()->First[i] = logZero > 0 ? logZero : 1;
                        fcsPara.IntParFormat.LogZeroScaling.GetVector()->First[i] = decades;
                        fcsPara.IntParFormat.ParRange.GetVector()->First[i] = float.Parse(keywords["$P" + (i + 1) + "R"], CultureInfo.InvariantCulture);
                        // A parameter without $PnG keeps scaling 1.
                        fcsPara.IntParFormat.ParScaling.GetVector()->First[i] = keywords.TryGetValue("$P" + (i + 1) + "G", out gain)
                            ? 1 / float.Parse(gain, CultureInfo.InvariantCulture) : 1;
                    }
                }

                VListEventSection sections = null;
                reader.ReadFCSData(ref sections, ref fcsPara);
                int events = 0;
                for (ComputeEngine.EventSection** section = sections.GetVector()->First; section < sections.GetVector()->Last; section++)
                {
                    events += (*section)->Count;
                }
                Console.WriteLine("{0}: {1} events", Path.GetFileName(path), events);
                // Only the first section's values are printed, at most five per parameter; with no
                // events, each line is empty.
                ComputeEngine.EventSection* first = events > 0 ? sections.GetVector()->First[0] : null;
                for (int i = 0; i < fcsPara.Par; i++)
                {
                    List<string> values = new List<string>();
                    for (int e = 0; first != null && e < Math.Min(5, first->Count); e++)
                    {
                        values.Add(first->Signals[i][e].ToString("G6", CultureInfo.InvariantCulture));
                    }
                    Console.WriteLine("P{0}: {1}", i + 1, string.Join(" ", values));
                }
            }
        }
    }
}
