using System;
using System.Collections.Generic;
using System.Drawing;

namespace Compute
{
	/// <summary>
	/// Data for one tube's plot: its X and Y signal lists, the event filter shown, and the gates
	/// listed on the plot.
	/// </summary>
	public class PlotData
	{
		private static ComputeEngineSignalSection ceSignalSection;

		private string m_TubeName;
		private VListSignalSection m_ListSignal_X;
		private VListSignalSection m_ListSignal_Y;
		private VListFilterSection m_ShowEventFilter;
		private Color m_Color;
		private int m_Index;

		private List<PlotData_GateInfo> m_ListGateInfo;

		private PlotData_GateInfo m_ShowGateInfo;

		static PlotData()
		{
		}

		public PlotData()
		{
			this.m_TubeName = string.Empty;
			this.m_ListSignal_X = null;
			this.m_ListSignal_Y = null;
			this.m_ShowEventFilter = null;
			this.m_Index = 0;
			this.m_ListGateInfo = new List<PlotData_GateInfo>();
			this.m_ShowGateInfo = null;
		}

		public string TubeName
		{
			get
			{
				return this.m_TubeName;
			}
			set
			{
				this.m_TubeName = value;
			}
		}

		public VListSignalSection ListSignal_X
		{
			get
			{
				return this.m_ListSignal_X;
			}
			set
			{
				this.m_ListSignal_X = value;
			}
		}

		public VListSignalSection ListSignal_Y
		{
			get
			{
				return this.m_ListSignal_Y;
			}
			set
			{
				this.m_ListSignal_Y = value;
			}
		}

		public PlotData_GateInfo ShowGateInfo
		{
			get
			{
				return this.m_ShowGateInfo;
			}
			set
			{
				this.m_ShowGateInfo = value;
			}
		}

		public List<PlotData_GateInfo> ListGateInfo
		{
			get
			{
				return this.m_ListGateInfo;
			}
			set
			{
				this.m_ListGateInfo = value;
			}
		}

		public VListFilterSection ShowEventFilter
		{
			get
			{
				return this.m_ShowEventFilter;
			}
			set
			{
				this.m_ShowEventFilter = value;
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

		public int Index
		{
			get
			{
				return this.m_Index;
			}
			set
			{
				this.m_Index = value;
			}
		}

		/// <summary>
		/// Returns the filter and signal lists to the sections that issued them, then clears each
		/// field so a second call releases nothing twice.
		/// </summary>
		public void Release(ComputeEngineSignalSection ceSignalSection, ComputeEngineFilterSection ceFilterSection)
		{
			if (this.m_ShowEventFilter != null)
			{
				ceFilterSection.ReleaseListSection(this.m_ShowEventFilter);
				this.m_ShowEventFilter = null;
			}
			if (this.m_ListSignal_X != null)
			{
				// X and Y use the shared release, unlike the filter list, which uses the plain
				// release.
				ceSignalSection.ReleaseListSectionShare(this.m_ListSignal_X);
				this.m_ListSignal_X = null;
			}
			if (this.m_ListSignal_Y != null)
			{
				ceSignalSection.ReleaseListSectionShare(this.m_ListSignal_Y);
				this.m_ListSignal_Y = null;
			}
		}

		/// <summary>
		/// Returns the index in ListGateInfo of the gate that supplies the background.
		/// </summary>
		public int GetIndexOfBackGround()
		{
			// With a gate shown, its entry is found by matching GateUID; if no entry matches, the
			// result falls back to 0.
			PlotData_GateInfo showGateInfo = this.m_ShowGateInfo;
			if (showGateInfo != null)
			{
				string gateUID = showGateInfo.GateUID;
				int gateCount = this.m_ListGateInfo.Count;
				for (int index = 0; index < gateCount; index++)
				{
					if (this.m_ListGateInfo[index].GateUID == gateUID)
					{
						return index;
					}
				}
				return 0;
			}
			// With no gate shown, the first entry with a null GateUID is used; an empty list or no
			// such entry gives 0.
			int count = this.m_ListGateInfo.Count;
			for (int i = 0; i < count; i++)
			{
				if (this.m_ListGateInfo[i].GateUID == null)
				{
					return i;
				}
			}
			return 0;
		}
	}
}
