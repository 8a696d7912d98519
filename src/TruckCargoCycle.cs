/*
 * Holds a truck cargo cycle's load, speed, distance and time figures, plus its list of Cycle
 * components. Its event methods have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class TruckCargoCycle : MonoBehaviour
{
    public float load;
    public float avergaSpeed;
    public float maxSpeed;
    public float distance;
    public float time;

    public List<Cycle> cycles;

    public void EventStartTruckCargoCycle() {

    }
    public void EventFinshTruckCargoCycle() {

    }
}
