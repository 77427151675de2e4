namespace Compute
{
	public class CountSectionBase
	{
		/// <summary>
		/// Count reads and writes the first int of this block, so it needs a non-null section.
		/// </summary>
		protected unsafe ComputeEngine.CountSection* m_pSection;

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

		public unsafe ComputeEngine.CountSection* Section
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

		public unsafe void Copy(CountSectionBase section)
		{
			// Both sides are cast to BaseSection, so the source must also hold a non-null section.
			Module1.CopySection((ComputeEngine.BaseSection*)m_pSection, (ComputeEngine.BaseSection*)section.m_pSection);
		}
	}
}
