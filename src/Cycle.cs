/*
 * Holds one cycle's figures and infraction codes as public fields. Its start and finish event
 * methods have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cycle : MonoBehaviour
{
    public float load;
    public float avergaSpeed;
    public float maxSpeed;
    public float distance;
    public float time;
    public List<int> infractions;

    public void EventStartCycle() {
        
    }
    public void EventFinshCycle() {

    }
}
