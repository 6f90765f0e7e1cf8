// Stands in for the client's plain singleton base: one lazily made instance per type.
namespace SingleInstance
{
    public class SingleInstance<T> where T : new()
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null) _instance = new T();
                return _instance;
            }
        }
    }
}
