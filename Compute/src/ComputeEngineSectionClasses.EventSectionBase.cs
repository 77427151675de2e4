namespace Compute
{
	public class EventSectionBase
	{
		/// <summary>
		/// Count reads and writes the first int of this block, so it needs a non-null section.
		/// </summary>
		protected unsafe ComputeEngine.EventSection* m_pSection;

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

		public unsafe ComputeEngine.EventSection* Section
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
	}
}
