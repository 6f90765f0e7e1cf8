// Stands in for the client's MonoBehaviour singleton base: the instance is the first one awake, or one made on first use.
using UnityEngine;

namespace SingleInstance
{
    public class MonoSingleInstance<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    T t = new GameObject(typeof(T).Name).AddComponent<T>();
                    if (_instance == null) _instance = t;
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null) _instance = this as T;
        }
    }
}
