// Stand-in for the networking library's TNAutoCreate and TNAutoSync components.
using UnityEngine;

// Creates its prefab at this object's place when it starts (its first enabled frame).
public class TNAutoCreate : MonoBehaviour
{
    public GameObject prefab;

    void Start() { TNManager.Create(prefab, transform.position, transform.rotation, false); }
}

// Would send its object's state to the other players; with none, it only holds its settings.
public class TNAutoSync : MonoBehaviour
{
    public int updatesPerSecond = 10;
    public bool isImportant = false;
}
