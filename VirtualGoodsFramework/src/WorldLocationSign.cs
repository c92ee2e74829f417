using UnityEngine;

/// <summary>
/// locationId is matched to a hospital good id to hide this sign once bought.
/// </summary>
public class WorldLocationSign : MonoBehaviour
{
    public string locationId;
}
