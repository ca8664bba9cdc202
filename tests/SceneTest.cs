using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clear scene and builds its objects as a scene would hold them.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
        Spawned.all.Clear();
    }

    /// <summary>
    /// An object with a one-unit box collider at the point.
    /// </summary>
    protected static BoxCollider Box(string name, Vector3 at, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        return go.AddComponent<BoxCollider>();
    }

    protected static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    protected static GameObject SpawnedPrefab(string name)
    {
        GameObject prefab = Engine.Prefab(new GameObject(name));
        prefab.AddComponent<Spawned>();
        return prefab;
    }

    protected static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, was {actual}");
}

/// <summary>
/// On a prefab: lists each copy made, to count them.
/// </summary>
public class Spawned : MonoBehaviour
{
    public static readonly List<Spawned> all = new List<Spawned>();

    public static int Alive => all.Count(s => s != null);

    void Awake() => all.Add(this);
}
