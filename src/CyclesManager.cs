/*
 * Holds cycle summary fields, a cycle type and a list of TruckCargoCycle components. Its start and
 * finish event methods have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class CyclesManager : MonoBehaviour
{
    public enum CycleType
    {
        TRUCK_CYCLE,
        HAULING_CYCLE,
    }

    public float load;
    public float avergaSpeed;
    public float maxSpeed;
    public float distance;
    public float time;


    /// <summary>
    /// Private and unserialized, so it keeps TRUCK_CYCLE, the enum's zero value, unless code
    /// assigns it.
    /// </summary>
    CycleType cycleType;
    public List<TruckCargoCycle> truckCargoCycle;

    public void EventStartTruckCargoCycle() {

    }
    public void EventFinshTruckCargoCycle() {

    }
}
