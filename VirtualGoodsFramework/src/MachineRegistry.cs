/*
 * Scene-wide lookup of machines grouped by id. The instance is found lazily, created on the main
 * camera when absent, and a missing registry is warned about once. Machines add themselves from
 * Awake, and readers get purged lists or the nearest match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MachineRegistry : MonoBehaviour {
    private Dictionary<string, List<Machine>> registry = new Dictionary<string, List<Machine>>();

    private static MachineRegistry _instance;

    /// <summary>
    /// Static flag, so the missing-registry warning is logged only the first time.
    /// </summary>
    private static bool warned = false;

    public static MachineRegistry instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(MachineRegistry)) as MachineRegistry;

                if (_instance == null && Camera.main != null) {
                    if (Application.isEditor) {
                        Debug.Log("creating MachineRegistry on main camera");
                    }
                    _instance = Camera.main.gameObject.AddComponent(typeof(MachineRegistry)) as MachineRegistry;
                }

                if (_instance == null && !warned) {
                    warned = true;
                    Debug.LogWarning("unable to locate MachineRegistry in scene");
                }
            }
            return _instance;
        }
    }

    public void Register(string id, Machine machine) {
        if (this.registry.ContainsKey(id)) {
            // The same machine registered twice under one id is stored once.
            if (!this.registry[id].Contains(machine)) {
                this.registry[id].Add(machine);
            }
        } else {
            var machines = new List<Machine>(4);
            machines.Add(machine);
            this.registry.Add(id, machines);
        }
    }

    public List<Machine> GetMachinesById(string id) {
        if (this.registry.ContainsKey(id)) {
            // Destroyed machines compare equal to null in Unity and are dropped here. The live
            // list itself is returned, so callers that change it change the registry.
            this.registry[id].RemoveAll(m => m == null);
            return this.registry[id];
        } else {
            // For an unknown id, a fresh empty list is returned on each call and is not stored.
            return new List<Machine>(0);
        }
    }

    public Machine FindClosest(string id, Vector3 referencePosition) {
        float candidateMinimumDistance = float.PositiveInfinity;
        Machine closest = null;

        var machines = GetMachinesById(id);

        foreach (var machine in machines) {
            float distance = Vector3.Distance(referencePosition, machine.transform.position);
            // Strict less-than keeps the first machine on a tie; with no machines the result is
            // null.
            if (distance < candidateMinimumDistance) {
                candidateMinimumDistance = distance;
                closest = machine;
            }
        }

        return closest;
    }
}
