using UnityEngine;

/// <summary>
/// シーン内で一つだけ動くMonoBehaviourの基底クラス
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    /// <summary>
    /// シーンで動いているインスタンスを取得
    /// </summary>
    public static T Instance
    {
        get
        {
            // Derived classes declare their own Awake, so the live instance is looked up on first
            // use and again once the scene that held it is gone.
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
