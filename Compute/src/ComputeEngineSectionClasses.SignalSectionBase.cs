namespace Compute
{
	public class SignalSectionBase
	{
		/// <summary>
		/// Count reads and writes the first int of this block, so it needs a non-null section.
		/// </summary>
		protected unsafe ComputeEngine.SignalSection* m_pSection;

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

		/// <summary>
		/// Capacity and the index properties are managed-only values and are never written to the
		/// native block.
		/// </summary>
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

		public unsafe ComputeEngine.SignalSection* Section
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

		public unsafe void Copy(SignalSectionBase section)
		{
			// Both sides are cast to BaseSection, so the source must also hold a non-null section.
			Module1.CopySection((ComputeEngine.BaseSection*)m_pSection, (ComputeEngine.BaseSection*)section.m_pSection);
		}
	}
}
