// Stand-in for Ultimate Mobile's SA.Common.Pattern.Singleton: a MonoBehaviour made on first use.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return s_instance;
            }
        }
    }
}
