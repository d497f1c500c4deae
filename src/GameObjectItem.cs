using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named group of objects that are switched on and off together.
/// </summary>
[System.Serializable]
public class GameObjectItem
{
    public string name;
    public List<GameObject> objects = new List<GameObject>();

    public void SetActive(bool active)
    {
        foreach (GameObject obj in objects)
        {
            obj.SetActive(active);
        }
    }
}
