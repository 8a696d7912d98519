/*
 * Plain data record for one dumper haul: a cycle number plus one loading and one unloading
 * subcycle. Each subcycle is a set of public measurement fields.
 */
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{	
	public class DumperCycle
	{
		public DumperCycle()
		{
		}

		/// <summary>
		/// Per-phase metrics. Fields are public and unchecked, so any value written by callers is
		/// kept as is.
		/// </summary>
		public class DumperSubcycle
		{
			public float Load;
			public float AculatationTime;
			public float SlopePercent;
			public float RetarderPercent;
			public bool ARC;
			public int Gear;
			public int AVGRPMs;
			public float BrakeRate;
			public float AVGSpeed;
			public float MaxSpeed;
			public int securityErrors;
			public int EfficiencyErrors;
		}

		public int CycleNum;
		public DumperSubcycle LoadCycle;
		public DumperSubcycle UnloadCycle;
	}
}
