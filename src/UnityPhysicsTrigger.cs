/*
 * Fires inspector-set events when a collision or trigger contact starts, stays or ends with an
 * object on the target list. Targets are matched by transform name, not by reference, so any
 * object sharing a target's name counts. If several targets share that name, the event fires once
 * for each of them. object_name holds the name of the last object touched and is cleared when any
 * contact ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;

public class UnityPhysicsTrigger : MonoBehaviour
{
    [SerializeField]
    List<GameObject> target;
    [SerializeField]
    UnityEvent Enter_Event;
    [SerializeField]
    UnityEvent Stay_Event;
    [SerializeField]
    UnityEvent Exit_Event;

    /// <summary>
    /// 物理反応させたGameObjectの名前
    /// </summary>
    public string object_name { get; set; }

    /// <summary>
    /// 起動の初期化
    /// </summary>
    void Awake() 
    {
        // object_name starts empty so the stay checks have a defined value before any contact.
        object_name = string.Empty;
    }

    /// <summary>
    /// 他の剛体に触れた瞬間になにかする
    /// </summary>
    /// <param name="obj"></param>
    void OnCollisionEnter(Collision obj)
    {
        // object_name is overwritten by every contact, even by objects that are not targets.
        object_name = obj.transform.name;
        for (int i = 0; i < target.Count; i++)
        {
            if (object_name == target[i].transform.name)
            {
                Enter_Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 他の剛体にずっと触れていたらなにかする
    /// </summary>
    /// <param name="obj"></param>
    void OnCollisionStay(Collision obj)
    {
        if(obj != null)
        {
            object_name = obj.transform.name;
        }

        for (int i = 0; i < target.Count; i++)
        {
            if (obj.transform.name == target[i].transform.name && object_name != string.Empty)
            {
                Stay_Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 他の剛体から離れた瞬間になにかする
    /// </summary>
    /// <param name="obj"></param>
    void OnCollisionExit(Collision obj)
    {
        // object_name is cleared when any object leaves, even if a target is still touching.
        object_name = string.Empty;
        for (int i = 0; i < target.Count; i++)
        {
            if (obj.transform.name == target[i].transform.name)
            {
                Exit_Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 他の物理トリガーに触れた瞬間になにかする
    /// </summary>
    /// <param name="obj"></param>
    void OnTriggerEnter(Collider obj)
    {
        // Trigger contacts follow the same name-matching rules as collisions.
        object_name = obj.transform.name;
        for (int i = 0; i < target.Count; i++)
        {
            if (object_name == target[i].transform.name)
            {
                Enter_Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 他の物理トリガーにずっと触れていたらなにかする
    /// </summary>
    /// <param name="obj"></param>
    void OnTriggerStay(Collider obj)
    {
        // object_name is set from the current object before the loop, so the empty check only
        // rejects objects whose own name is empty.
        object_name = obj.transform.name;
        for (int i = 0; i < target.Count; i++)
        {
            if (obj.transform.name == target[i].transform.name && object_name != string.Empty)
            {
                Stay_Event.Invoke();
            }
        }
    }

    /// <summary>
    /// 他の物理トリガーから離れた瞬間になにかする
    /// </summary>
    /// <param name="obj"></param>
    void OnTriggerExit(Collider obj)
    {
        // As with collisions, any trigger exit clears object_name before the targets are matched.
        object_name = string.Empty;
        for (int i = 0; i < target.Count; i++)
        {
            if (obj.transform.name == target[i].transform.name)
            {
                Exit_Event.Invoke();
            }
        }
    }
}
