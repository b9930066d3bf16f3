using UnityEngine;

/// <summary>
/// シーンをまたいで一つだけ残すMonoBehaviourの基底クラス
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// インスタンスを取得
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }

    /// <summary>
    /// 最初のインスタンスならtrue、重複していれば自身を破棄してfalse
    /// </summary>
    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }
        if (instance == this)
        {
            return true;
        }
        Destroy(gameObject);
        return false;
    }
}
