using System.Drawing;
using System.Runtime.InteropServices;

namespace Compute
{
	/// <summary>
	/// Describes one gate shown in a plot: its identifier, filtered events, colour and display
	/// state.
	/// </summary>
	public class PlotData_GateInfo
	{
		private string m_GateUID;
		private VListFilterSection m_FilterData;
		private Color m_Color;
		private int m_Count_Comp;
		private bool m_CanDisplayInPlotView;
		private object m_Graph;
		private int m_IndexOfPart;

		/// <summary>
		/// A new gate starts with no filter data, a count of zero, no graph, and is hidden from the
		/// plot view.
		/// </summary>
		public PlotData_GateInfo()
		{
			this.m_FilterData = null;
			this.m_Count_Comp = 0;
			this.m_CanDisplayInPlotView = false;
			this.m_Graph = null;
		}

		public string GateUID
		{
			get
			{
				return this.m_GateUID;
			}
			set
			{
				this.m_GateUID = value;
			}
		}

		public VListFilterSection FilterData
		{
			get
			{
				return this.m_FilterData;
			}
			set
			{
				this.m_FilterData = value;
			}
		}

		public object Graph
		{
			get
			{
				return this.m_Graph;
			}
			set
			{
				this.m_Graph = value;
			}
		}

		public int IndexOfPart
		{
			get
			{
				return this.m_IndexOfPart;
			}
			set
			{
				this.m_IndexOfPart = value;
			}
		}

		public Color Color
		{
			get
			{
				return this.m_Color;
			}
			set
			{
				this.m_Color = value;
			}
		}

		public int Count_Comp
		{
			get
			{
				return this.m_Count_Comp;
			}
			set
			{
				this.m_Count_Comp = value;
			}
		}

		public bool CanDisplayInPlotView
		{
			// Marshalled as a one-byte boolean for the native side.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_CanDisplayInPlotView;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.m_CanDisplayInPlotView = value;
			}
		}
	}
}
