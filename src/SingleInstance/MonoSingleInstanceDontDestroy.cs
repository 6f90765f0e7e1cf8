// Stands in for the client's persistent MonoBehaviour singleton base (kept across scene loads).
using UnityEngine;

namespace SingleInstance
{
    public class MonoSingleInstanceDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                // An instance already in the scene is adopted before any new one is made.
                if (_instance == null) _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    T t = go.AddComponent<T>();
                    // AddComponent runs the new component's Awake at once, which normally sets
                    // _instance already; this check covers an override that skips base.Awake.
                    if (_instance == null) _instance = t;
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null) _instance = this as T;
            // Every copy is kept across scene loads, including one that did not become the
            // instance.
            DontDestroyOnLoad(gameObject);
        }
    }
}
