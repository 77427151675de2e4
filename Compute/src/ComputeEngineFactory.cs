using ComputeEngine;
using System.Security.Permissions;

namespace Compute
{
    public enum InstructType
    {
        CXX,
        SSE,
        AVX
    }

    /// <summary>
    /// Holds the process-wide instruction set choice used when engine objects are created.
    /// </summary>
    public class ComputeEngineFactory
    {
        /// <summary>
        /// Plain C++ is the default until CalcInstructType or SetInstructType is called.
        /// </summary>
        private static InstructType m_InstructType = InstructType.CXX;

        public static InstructType GetInstructType()
        {
            return m_InstructType;
        }

        public static void SetInstructType(InstructType type)
        {
            m_InstructType = type;
        }

        /// <summary>
        /// Queries the environment once; any value not matched, including SSE, falls back to SSE.
        /// </summary>
        public static void CalcInstructType()
        {
            CEInstructType type = ComputeEngine.ComputeEnvironment.GetInstructType();
            switch (type)
            {
                case CEInstructType.CXX:
                    m_InstructType = InstructType.CXX;
                    break;
                case CEInstructType.AVX:
                    m_InstructType = InstructType.AVX;
                    break;
                case CEInstructType.SSE:
                default:
                    m_InstructType = InstructType.SSE;
                    break;
            }
        }

        /// <summary>
        /// Each engine object is a new native block of its type, released by its wrapper.
        /// </summary>
        private static unsafe T* Create<T>() where T : unmanaged
        {
            return (T*)NativeMethods.New((ulong)sizeof(T));
        }

        public static unsafe ICEEventSection* CreateCEEventSection() { return Create<ICEEventSection>(); }
        public static unsafe ICESignalSection* CreateCESignalSection() { return Create<ICESignalSection>(); }
        public static unsafe ICEFilterSection* CreateCEFilterSection() { return Create<ICEFilterSection>(); }
        public static unsafe ICEModelSection* CreateCEModelSection() { return Create<ICEModelSection>(); }
        public static unsafe ICESegmentSection* CreateCESegmentSection() { return Create<ICESegmentSection>(); }
        public static unsafe ICECountSection* CreateCECountSection() { return Create<ICECountSection>(); }
        public static unsafe ICEBinConstructor* CreateBinConstructor() { return Create<ICEBinConstructor>(); }
        public static unsafe ICECompensation* CreateCECompensation() { return Create<ICECompensation>(); }
        public static unsafe ICECustomSignal* CreateCECustomSignal() { return Create<ICECustomSignal>(); }
        public static unsafe ISectionUtility* CreateSectionUtility() { return Create<ISectionUtility>(); }
        public static unsafe ICEFCSWriteRead* CreateCEFCSWriteRead() { return Create<ICEFCSWriteRead>(); }
    }
}
