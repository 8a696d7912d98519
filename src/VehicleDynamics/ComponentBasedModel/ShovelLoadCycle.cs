/*
 * Serializable shovel loading record. It holds truck-level number, load, time and distance, plus a
 * list of per-pass subcycles with their own load, time, distance and error counts.
 */
using System;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	[Serializable]
	public class ShovelLoadCycle
	{
		[Serializable]
		public class LoadSubcycle
		{
			public int CycleNum;
			public float CycleLoad;
			public float CycleTime;
			public float CycleDistance;
			public int SecurityErrors;
			public int EfficiencyErrors;
		}

		public int TruckNum;
		public float TruckLoad;
		public float TruckTime;
		public float TruckDistance;
		public System.Collections.Generic.List<LoadSubcycle> shovelCycle;
	}
}
