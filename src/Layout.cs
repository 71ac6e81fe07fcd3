/*
 * Holds an index and the gold spawn positions that Spawner picks from once this layout is chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Layout : MonoBehaviour
{
    public int layoutIndex;
    public List<Vector3> goldSpawnPoints = new List<Vector3>();
}
