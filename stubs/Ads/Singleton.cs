// Stand-in for the ads SDK's singleton base (AdExtension.Singleton<T>): not the SDK's code; a plain deterministic replacement.
using UnityEngine;

namespace AdExtension
{
    /// <summary>
    /// Base of the persistent ad objects. <see cref="Instance"/> is the live component of type T,
    /// found lazily among the engine's live objects (the start makes one and keeps it with
    /// DontDestroyOnLoad); null when there is none.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // Unity's == treats a destroyed object as null, so a stale cache is looked up again.
                if (instance == null)
                {
                    instance = null;
                    foreach (GameObject go in EngineHost.AllObjects)
                    {
                        if (go == null)
                            continue;
                        T found = go.GetComponent<T>();
                        if (found != null)
                        {
                            instance = found;
                            break;
                        }
                    }
                }
                return instance;
            }
        }
    }
}
