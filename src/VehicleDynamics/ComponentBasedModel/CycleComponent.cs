/*
 * Empty vehicle component that dumper cycle tracking builds on.
 */
using TellaDor.Configuration;
using TellaDor.Ettem.Configurations;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
	public class CycleComponent : BaseVehicleComponent{}
}
