using System;
using System.IO;
using System.Linq;
using System.Text;
using Compute;
using Xunit;

namespace Tests
{
    public unsafe class FCSReadTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder, and Dispose deletes it with everything
        /// the test wrote.
        /// </summary>
        private readonly string m_Folder = Directory.CreateTempSubdirectory().FullName;
        private readonly ComputeEngineFCSRead m_Reader = new ComputeEngineFCSRead();

        /// <summary>
        /// xUnit builds a new instance for every test, so the memory manager is reset before each
        /// one. The count asserts in the integer test (4 then 1) show that a section holds four
        /// events under these values.
        /// </summary>
        public FCSReadTests()
        {
            // The cap goes first so that a cap left by another test cannot refuse blocks during
            // init.
            MemoryManage.SetUpperSize(0);
            MemoryManage.InitMemoryManage(100, 4, 2, 4, 4);
        }

        public void Dispose()
        {
            m_Reader.Dispose();
            MemoryManage.ReleaseAll();
            Directory.Delete(m_Folder, true);
        }

        /// <summary>Writes a file of the given bytes at the data offset after a head and text filler.</summary>
        private string WriteFile(string name, int dataOffset, byte[] data)
        {
            // The file is filled with spaces and ends two bytes past the data. For example, offset
            // 100 with 2 data bytes gives 104 bytes, and offset 20 with 1 byte gives 23.
            byte[] file = Enumerable.Repeat((byte)' ', dataOffset + data.Length + 2).ToArray();
            Encoding.ASCII.GetBytes("FCS3.0    /$MODE/L/").CopyTo(file, 0);
            data.CopyTo(file, dataOffset);
            string path = Path.Combine(m_Folder, name);
            File.WriteAllBytes(path, file);
            return path;
        }

        /// <summary>
        /// DataEndPos is inclusive. For example, offset 301 with 20 bytes ends at 320.
        /// </summary>
        private static FCSPara Para(string type, string order, int par, int pnB, int place, int dataOffset, int dataLength)
        {
            return new FCSPara { Mode = "L", DataType = type, Order = order, Par = par, PnB = pnB, Place = place,
                DataStartPos = (ulong)dataOffset, DataEndPos = (ulong)(dataOffset + dataLength - 1) };
        }

        private static float Value(VListEventSection list, int section, int signal, int index)
        {
            return list.GetVector()->First[section]->Signals[signal][index];
        }

        [Fact]
        public void IntegerDataIsScaledLinearlyOrLogarithmicallyOverSeveralSections()
        {
            // With Par 2 these values pair into five events: (10,0), (20,256), (30,512), (40,768)
            // and (50,1024).
            ushort[] raw = { 10, 0, 20, 256, 30, 512, 40, 768, 50, 1024 };
            byte[] data = raw.SelectMany(BitConverter.GetBytes).ToArray();
            m_Reader.OpenFCSFile(WriteFile("int.fcs", 301, data), OpenFileMode.Read);
            // PnB 16 means two bytes per value, and order 1,2,3,4 reads them little-endian, as
            // BitConverter wrote them on a little-endian host.
            FCSPara para = Para("I", "1,2,3,4", 2, 16, 5, 301, data.Length);
            para.IntParFormat = new FCSIntParFormat(2);
            // Signal 0 is scaled linearly: 10 * 0.5 = 5, 40 * 0.5 = 20, and 50 * 0.5 = 25 in the
            // second section.
            para.IntParFormat.ParScaling.GetVector()->First[0] = 0.5f;
            // Signal 1 is read as log over 4 decades of range 1024. Raw 0, 512 and 1024 give 1,
            // 10^2 = 100 and 10^4 = 10000.
            para.IntParFormat.LogFlag.GetVector()->First[1] = true;
            para.IntParFormat.LogZero.GetVector()->First[1] = 1;
            para.IntParFormat.LogZeroScaling.GetVector()->First[1] = 4;
            para.IntParFormat.ParRange.GetVector()->First[1] = 1024;
            // A null list is accepted; the read creates one.
            VListEventSection list = null;

            m_Reader.ReadFCSData(ref list, ref para);

            Assert.Equal(2, list.Count);
            Assert.Equal(4, list.GetVector()->First[0]->Count);
            Assert.Equal(1, list.GetVector()->First[1]->Count);
            Assert.Equal(5f, Value(list, 0, 0, 0));
            Assert.Equal(20f, Value(list, 0, 0, 3));
            Assert.Equal(1f, Value(list, 0, 1, 0));
            Assert.Equal(100f, Value(list, 0, 1, 2), 3);
            Assert.Equal(25f, Value(list, 1, 0, 0));
            Assert.Equal(10000f, Value(list, 1, 1, 0), 1);

            // Without an integer format, values are stored unscaled. The second read appends two
            // more sections to the same list object, so section 2 holds the raw 20 of the second
            // event.
            para.IntParFormat = null;
            VListEventSection same = list;
            m_Reader.ReadFCSData(ref list, ref para);
            Assert.Same(same, list);
            Assert.Equal(4, list.Count);
            Assert.Equal(20f, Value(list, 2, 0, 1));
        }

        [Fact]
        public void BigEndianFloatsAndDoublesAreReadPastTheFirstMappedBlock()
        {
            float[] values = { 1.5f, -2f, 3.25f, 4f, 5.5f, 6f };
            // Each float's bytes are reversed, and order 4,3,2,1 reads them back as big-endian.
            byte[] floats = values.SelectMany(v => BitConverter.GetBytes(v).Reverse()).ToArray();
            // The data starts at offset 70001, beyond the block the first read maps, as the test
            // name states.
            m_Reader.OpenFCSFile(WriteFile("float.fcs", 70001, floats), OpenFileMode.Read);
            FCSPara para = Para("F", "4,3,2,1", 2, 32, 3, 70001, floats.Length);
            VListEventSection list = new VListEventSection();
            m_Reader.ReadFCSData(ref list, ref para);
            Assert.Equal(1, list.Count);
            // Par 2 alternates signals, so the even values go to signal 0 and the odd ones to
            // signal 1.
            Assert.Equal(new[] { 1.5f, 3.25f, 5.5f }, Enumerable.Range(0, 3).Select(i => Value(list, 0, 0, i)));
            Assert.Equal(new[] { -2f, 4f, 6f }, Enumerable.Range(0, 3).Select(i => Value(list, 0, 1, i)));

            byte[] doubles = BitConverter.GetBytes(2.5).Concat(BitConverter.GetBytes(-7.0)).ToArray();
            // A second file is opened without closing the first. Its two doubles (Par 1, so one
            // per event) land in a new section 1, stored as floats.
            m_Reader.OpenFCSFile(WriteFile("double.fcs", 400, doubles), OpenFileMode.ReadWrite);
            para = Para("D", "1,2,3,4", 1, 64, 2, 400, doubles.Length);
            m_Reader.ReadFCSData(ref list, ref para);
            Assert.Equal(-7f, Value(list, 1, 0, 1));
        }

        [Fact]
        public void HeadTextAndLengthAreCopiedFromTheFile()
        {
            string path = WriteFile("head.fcs", 100, new byte[] { 1, 2 });
            m_Reader.OpenFCSFile(path, OpenFileMode.Read);
            Assert.Equal(104UL, m_Reader.GetFileLength());
            byte[] head = null;
            // The null array is replaced by the 6 bytes read from the start of the file.
            m_Reader.ReadFCSHead(ref head, 6);
            Assert.Equal("FCS3.0", Encoding.ASCII.GetString(head));
            byte[] text = new byte[2];
            // This is a 7-byte read at offset 10. It replaces the 2-byte array, since "/$MODE/"
            // begins after "FCS3.0" and four spaces.
            m_Reader.ReadFCSText(ref text, 7, 10);
            Assert.Equal("/$MODE/", Encoding.ASCII.GetString(text));

            m_Reader.OpenFCSFile(WriteFile("other.fcs", 20, new byte[] { 9 }), OpenFileMode.Read);
            Assert.Equal(23UL, m_Reader.GetFileLength());
            // Closing twice must not throw.
            m_Reader.CloseFCSFile();
            m_Reader.CloseFCSFile();
        }

        [Fact]
        public void UnreadableFilesAndDataAreRefused()
        {
            Assert.Throws<FileNotFoundException>(() => m_Reader.OpenFCSFile(Path.Combine(m_Folder, "none.fcs"), OpenFileMode.Read));
            m_Reader.OpenFCSFile(WriteFile("bad.fcs", 100, new byte[8]), OpenFileMode.Read);
            VListEventSection list = null;
            FCSPara para = Para("X", "1,2,3,4", 1, 16, 4, 100, 8);
            Assert.Throws<NotSupportedException>(() => m_Reader.ReadFCSData(ref list, ref para));
            para = Para("I", "1,2,3,4", 1, 16, 4, 100, 8);
            para.Mode = "C";
            Assert.Throws<NotSupportedException>(() => m_Reader.ReadFCSData(ref list, ref para));
            // Seven bytes are not a whole number of 2-byte values.
            para = Para("I", "1,2,3,4", 1, 16, 4, 100, 7);
            Assert.Throws<InvalidDataException>(() => m_Reader.ReadFCSData(ref list, ref para));
            // The stated end, 119, lies past the 110-byte file.
            para = Para("I", "1,2,3,4", 1, 16, 4, 100, 20);
            Assert.Throws<UnauthorizedAccessException>(() => m_Reader.ReadFCSData(ref list, ref para));
            // A zero capacity leaves nowhere to put events. This re-init lasts only for this test,
            // because the constructor resets the manager.
            MemoryManage.InitMemoryManage(0, 0, 0, 0, 0);
            para = Para("I", "1,2,3,4", 1, 16, 4, 100, 8);
            Assert.Throws<InvalidOperationException>(() => m_Reader.ReadFCSData(ref list, ref para));
        }
    }
}
