/*
 * Plain definition record; requiredRooms starts as an empty list rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MachineDef {

	public string id;
    public int level;
    public List<string> requiredRooms;
    private GameObject prefab;

    public MachineDef() {
        requiredRooms = new List<string>(0);
    }
}
