/*
 * Invokes every listener attached to the events field each time StartEvent is called.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// シーンで登録したイベントを呼び出す
/// </summary>
public class AddEventDelegate : MonoBehaviour
{
    public UnityEvent events = new UnityEvent();

    public void StartEvent()
    {
        events.Invoke();
    }
}
