/*
 * Spawns obstacles in fixed-width columns around the camera and destroys those left behind. Each
 * frame the camera's x becomes a column index, each empty column in the three around it gets a
 * random prefab recorded in activeObs, and slots for columns well behind are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class mapper : MonoBehaviour
{
    public Transform CameraTransform;
    public GameObject[] obstacles;
    public List<SpawnSlot> activeObs;
    public float renderReg, zoneSize;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Column nearest the camera: with zoneSize 10 and camera x 47, 4.7 rounds to 5, so columns
        // 4 to 6 are checked.
        int center = (int)Mathf.Round((CameraTransform.position.x / zoneSize));
        for (int i = center - 1; i < center + 2; i++)
        {
            // Columns 3 and below never get obstacles.
            if(i > 3)
            {
                bool spawned = false;
                // A column counts as filled once any slot carries its index, so it is spawned at
                // most once while its slot remains.
                for (int o = 0; o < activeObs.Count; o++)
                {
                    if(activeObs[o].ColumnIndex == i)
                    {
                        spawned = true;
                    }
                }
                if (!spawned)
                {
                     activeObs.Add(new SpawnSlot());
                    activeObs[activeObs.Count - 1].ColumnIndex = i;
                 // The integer Range excludes the upper bound, so pick runs from 0 to
                 // obstacles.Length - 1.
                 int pick = Random.Range(0, obstacles.Length);
                        if(pick == 0)
                        {
                            // The obstacle's y runs from -3.0 to 2.9, child ggg sits 3.8 to 5.4
                            // above it and gg -5.5 to -3.9 below.
                            activeObs[activeObs.Count-1].Instance = Instantiate(obstacles[pick], new Vector2(i * zoneSize, Random.Range(-30, 30)/10f), Quaternion.Euler(0, 0, 0));
                            activeObs[activeObs.Count - 1].Instance.transform.Find("ggg").transform.localPosition = new Vector2(0, Random.Range(38, 55) / 10f);
                            activeObs[activeObs.Count - 1].Instance.transform.Find("gg").transform.localPosition = new Vector2(0, Random.Range(-55, -38) / 10f);
                        }
                        else { 
                        if(pick == 1)
                        {
                            // Integer Range excludes its upper bound, so y runs from -5.0 to -0.1.
                            activeObs[activeObs.Count - 1].Instance = Instantiate(obstacles[pick], new Vector2(i * zoneSize, Random.Range(-50, 0) / 10f), Quaternion.Euler(0, 0, 0));
                        }
                        else if (pick == 2)
                        {
                        activeObs[activeObs.Count - 1].Instance = Instantiate(obstacles[pick], new Vector2(i * zoneSize, Random.Range(-100, 10) / 10f), Quaternion.Euler(0, 0, 0));
                        }
                        }
                        
                }
            } 
        }
        // Removes slots for columns center-10 up to center-2; with center 5 those are -5 to 3.
        for (int i = center-10; i < center-1; i++)
        {
            for (int r = 0; r < activeObs.Count; r++)
            {
                if(activeObs[r].ColumnIndex == i)
                {
                    Destroy(activeObs[r].Instance);
                    activeObs.Remove(activeObs[r]);
                }
            }
        }
        
    }
    
}
