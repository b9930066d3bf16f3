/*
 * Lets a derived component claim the shared static instance, or destroy its own GameObject when
 * another live component already holds it.
 */
using UnityEngine;

/// <summary>
/// シーンをまたいで一つだけ残すMonoBehaviourの基底クラス
/// </summary>
public class Singleton<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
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
        // Removes the whole duplicate GameObject, with every component on it.
        Destroy(gameObject);
        return false;
    }
}
