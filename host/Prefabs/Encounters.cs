// The random encounters that RandomEncounterManager may bring between waves.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    public static List<GameObject> Encounters => new List<GameObject>();
}
