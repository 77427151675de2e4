using System.Drawing;

namespace Compute
{
	/// <summary>
	/// Histogram bins ready for the screen, with the colour and gate flags used to draw them.
	/// </summary>
	public class HistogramStandardData
	{
		public int[] ArrHistogramScrnData;

		public Color DrawColor;

		public object Graph;

		public bool IsShowGateData;

		public bool GateCanDisplayInView;

		public HistogramStandardData()
		{
			this.Graph = null;
		}
	}
}
