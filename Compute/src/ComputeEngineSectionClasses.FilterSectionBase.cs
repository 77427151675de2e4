using System.Runtime.CompilerServices;

namespace Compute
{
	public class FilterSectionBase
	{
		/// <summary>
		/// Count reads and writes the first int of this block, so it needs a non-null section.
		/// </summary>
		protected unsafe ComputeEngine.FilterSection* m_pSection;

		public unsafe int Count
		{
			get
			{
				return *(int*)m_pSection;
			}

			set
			{
				*(int*)m_pSection = value;
			}
		}

		public int Capacity
		{
			get;
			set;
		}

		public int IndexBegin
		{
			get;
			set;
		}

		public int IndexEnd
		{
			get;
			set;
		}

		public int IndexSection
		{
			get;
			set;
		}

		public unsafe ComputeEngine.FilterSection* Section
		{
			get
			{
				return m_pSection;
			}

			set
			{
				m_pSection = value;
			}
		}

		public unsafe void Copy(FilterSectionBase section)
		{
			// Unlike the other section kinds, filter copy uses its own typed native routine with
			// no BaseSection cast.
			Module1.CopyFilterSection(m_pSection, section.m_pSection);
		}
	}
}
