/*
 * Moves this object from where it stood when enabled to a target's position over a set time,
 * either linearly or shaped by an animation curve. When time runs out it snaps onto the target,
 * fires the attached event component and disables itself. A time of zero or less snaps at once
 * without firing the event. Enabling the component again restarts the move from the current
 * position.
 */
using UnityEngine;

[RequireComponent(typeof(AddEventDelegate))]
public class ObjectLiner : MonoBehaviour
{
    public enum AnimationTyoe
    {
        Constant = 0, Curve,
    };
    public AnimationTyoe type;
    [SerializeField]
    Transform target_obj;
    [SerializeField]
    float time;
    [SerializeField]
    AnimationCurve curve;
    [SerializeField]
    AddEventDelegate completed_event;
    float starttime;
    Vector3 start;
    Transform this_obj;
    void OnEnable()
    {
        this_obj = transform;
        if(time <= 0f) {
            // 等価に移動したらオフにする
            this_obj.position = target_obj.position;
            enabled = false;
            return;
        }
        if(completed_event == null) {
            completed_event = GetComponent<AddEventDelegate>();
        }
        starttime = Time.timeSinceLevelLoad;
        start = this_obj.position;
    }
    void Update()
    {
        var diff = Time.timeSinceLevelLoad - starttime;
        // Fraction of the move elapsed; e.g. time 2 and 0.5 s elapsed give t 0.25.
        var t = diff / time;
        if(t >= 1f) {
            this_obj.position = target_obj.position;
            if(completed_event != null) {
                completed_event.StartEvent();
            }
            enabled = false;
        }
        if(type == AnimationTyoe.Constant) {
            this_obj.position = Vector3.Lerp(start, target_obj.position, t);
        }
        else if(type == AnimationTyoe.Curve) {
            // The curve value is the interpolation factor, and Lerp clamps it to 0–1, so curve
            // values outside that range hold at the start or the target.
            var y = curve.Evaluate(t);
            this_obj.position = Vector3.Lerp(start, target_obj.position, y);
        }
    }
    void OnDrawGizmosSelected()
    {
        // start is only meaningful after OnEnable has run, which also sets this_obj.
        if(this_obj == null) {
            return;
        }
        Gizmos.DrawSphere(target_obj.position, 0.1f);
        Gizmos.DrawSphere(start, 0.1f);
        Gizmos.DrawLine(start, target_obj.position);
    }
}
