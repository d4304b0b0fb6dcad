/*
 * Pairs a spawned background or cloud tile with the grid column it occupies.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BackgroundSlot{
    public int ColumnIndex;
    public GameObject Instance;
}
