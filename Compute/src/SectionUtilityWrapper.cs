namespace Compute
{
	public class SectionUtilityWrapper
	{
		/// <summary>
		/// Created by the factory and never released by this class.
		/// </summary>
		private unsafe ComputeEngine.ISectionUtility* m_pSectionUtility;

		public unsafe SectionUtilityWrapper()
		{
			this.m_pSectionUtility = ComputeEngineFactory.CreateSectionUtility();
		}
	}
}
