/*
 * Lazily located singleton for the morgue. On Awake it spawns one drawer from the prefab at the
 * first drawer node, parented to that node, and keeps drawers in a list. The table is found and
 * cached on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class Morgue : MonoBehaviour {

    public Transform[] drawerNodes;
    private MorgueTable table;
    private GameObject drawerPrefab; 
    private List<MorgueDrawer> drawers;

    private static Morgue _instance;

    public static Morgue instance{
        get{
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(Morgue)) as Morgue;
            }
            return _instance;
        }
    }

    private void Awake() {

        drawerPrefab = PrefabManager.instance.Find("morgue-drawer");
        if(drawerPrefab) {

            // When the prefab is found, drawerNodes needs at least one entry; without the prefab,
            // drawers stays null.
            drawers = new List<MorgueDrawer>(drawerNodes.Length);

            GameObject drawerInstance = (GameObject)Instantiate(drawerPrefab, drawerNodes[0].position, Quaternion.identity);
            drawerInstance.transform.parent = drawerNodes[0];
            drawers.Add(drawerInstance.GetComponent<MorgueDrawer>());
        }
    }

    public MorgueTable Table {
        get {
            if (table == null) {
                table = FindObjectOfType(typeof(MorgueTable)) as MorgueTable;
            }
            return table;
        }
    }
}
