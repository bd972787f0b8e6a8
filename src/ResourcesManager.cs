using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a large resource (a menu or effect kept out of the scene until needed) once, by name: a
/// listed object is activated, otherwise the prefab of that name under Resources is instantiated.
/// </summary>
public class ResourcesManager : MonoBehaviour
{
    private static ResourcesManager _instance = null;
    public static ResourcesManager Instance { get { return _instance; } }

    [Header("Resources")]
    [SerializeField] private List<GameObject> resources = new List<GameObject> ();

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void LoadResource (string resourceName)
    {
        GameObject resource = resources.Find (r => r.name == resourceName);
        if (resource == null) {
            resource = Instantiate (Resources.Load<GameObject> (resourceName), transform);
            resource.name = resourceName;
            resources.Add (resource);
        }
        resource.SetActive (true);
    }
}
