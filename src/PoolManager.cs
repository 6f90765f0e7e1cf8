// Pool of reusable UI objects (images, plain transforms, masks) made from three template objects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoolManager
{
    private static PoolManager _Instance;
    /// <summary>
    /// The cached manager is reused only while its root object still exists; Unity's == reports a
    /// destroyed object as null, so once the root is gone a new manager with fresh templates
    /// replaces it and the old pool's bookkeeping goes with it.
    /// </summary>
    public static PoolManager Instance => _Instance != null && _Instance.root != null ? _Instance : (_Instance = new PoolManager());

    public GameObject ImageObj, TransformObj, MaskObj;
    private readonly Transform root;
    /// <summary>
    /// Idle instances, keyed by the prefab they were cloned from.
    /// </summary>
    private readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();
    /// <summary>
    /// Maps every instance made by Get to its prefab; Release uses this to tell pooled objects from
    /// any others.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    private PoolManager()
    {
        GameObject go = new GameObject("PoolManager");
        Object.DontDestroyOnLoad(go);
        root = go.transform;
        TransformObj = Template("TransformObj");
        ImageObj = Template("ImageObj");
        ImageObj.AddComponent<RawImage>();
        MaskObj = Template("MaskObj");
        MaskObj.AddComponent<Image>();
        MaskObj.AddComponent<Mask>();
    }

    private GameObject Template(string name)
    {
        // Templates are inactive children of root, so they never render, and carry a RectTransform
        // so their UI clones get one too.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(root, false);
        go.SetActive(false);
        return go;
    }

    public GameObject Get(GameObject prefab)
    {
        Stack<GameObject> stack;
        // A pooled instance destroyed while idle compares equal to null under Unity's ==, so it
        // falls through to a fresh Instantiate just as an empty or missing stack does.
        GameObject go = free.TryGetValue(prefab, out stack) && stack.Count > 0 ? stack.Pop() : null;
        if (go == null)
        {
            go = Object.Instantiate(prefab);
            go.name = prefab.name;
            prefabOf[go] = prefab;
        }
        // Detached to the scene root; the caller must parent the object itself.
        go.transform.SetParent(null, false);
        go.SetActive(true);
        return go;
    }

    public void Release(GameObject go)
    {
        if (go == null) return;
        GameObject prefab;
        // Objects this pool did not make are destroyed rather than kept.
        if (!prefabOf.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        // Parked inactive under root, which is kept across scene loads, so idle instances survive
        // scene changes.
        go.transform.SetParent(root, false);
        Stack<GameObject> stack;
        if (!free.TryGetValue(prefab, out stack)) free[prefab] = stack = new Stack<GameObject>();
        stack.Push(go);
    }
}
