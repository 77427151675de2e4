namespace Compute
{
	/// <summary>
	/// Holds no state and no members beyond its empty constructor.
	/// </summary>
	internal class PlotConvert
	{
		public PlotConvert()
		{
		}
	}
}
