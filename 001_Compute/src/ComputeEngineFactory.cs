using ComputeEngine;
using System.Security.Permissions;

namespace Compute
{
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
    }
}
