/*
 * Serializable holder for a single string id.
 */
using UnityEngine;

[System.Serializable]
public class Tool
{
    public string id;
}
