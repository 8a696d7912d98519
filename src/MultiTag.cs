using System.Collections.Generic;
using UnityEngine;

// The tags of an object (an object may have several).
public class MultiTag : MonoBehaviour
{
    public List<Tags> Tags = new List<Tags>();
}
