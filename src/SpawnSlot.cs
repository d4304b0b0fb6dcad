/*
 * Pairs a spawned GameObject instance with an integer column index.
 */
using UnityEngine;

[System.Serializable]
public class SpawnSlot{
    public GameObject Instance;
    public int ColumnIndex;
}
