/*
 * Moves this object to follow the mouse while it is dragged, keeping the point where it was
 * grabbed under the cursor. OnMouseDown records the object's screen depth and its offset from the
 * cursor's world point. OnMouseDrag projects the cursor at that same depth and adds the offset.
 * OnMouseUp clears both values. When limit_on is set, each axis moves only while the local
 * position is inside the limits, and OverReset then clamps any overshoot back into the box.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// UIオブジェクト
/// ドラッグで動かせるようにする
/// </summary>
public class DragMoveObject : MonoBehaviour
{
	public bool pause_flg { get; set; }

	public bool  limit_on;
	public Vector3 limit_min;
	public Vector3 limit_max;

	/// <summary>
	/// Screen position captured at press; only its z, the depth from the camera, is reused, so the
	/// drag stays in the object's plane.
	/// </summary>
	private Vector3 screen_point;
	private Vector3 offset;

	void OnMouseDown()
	{
		Vector3 mousePoint = Input.mousePosition;
		screen_point = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(mousePoint.x, mousePoint.y, screen_point.z));
		// Offset between the object and the cursor at press; without it the object's pivot would
		// jump onto the cursor.
		offset = transform.position - p;
	}
	
	void OnMouseUp()
	{
		screen_point = Vector3.zero;
		offset = Vector3.zero;
	}
	
	void OnMouseDrag()
	{
		if (pause_flg)
			return;
		
		Vector3 mouse_position = Input.mousePosition;
		Vector3 p = new Vector3(mouse_position.x, mouse_position.y, screen_point.z);
		Vector3 obj_transform = Camera.main.ScreenToWorldPoint(p) + offset;

		if(limit_on){

			// Each axis is tested against the position before this move, with a 0.01 tolerance.
			// For example, with limit_max.x = 5, x moves at 5.005 but not at 5.02. The test uses
			// localPosition while the move writes the world position.
			if(transform.localPosition.x <= limit_max.x + 0.01f){
				if(transform.localPosition.x >= limit_min.x - 0.01f){
					transform.position = new Vector3(obj_transform.x, transform.position.y, transform.position.z);
				}
			}

			if(transform.localPosition.y <= limit_max.y + 0.01f){
				if(transform.localPosition.y >= limit_min.y - 0.01f){
					transform.position = new Vector3(transform.position.x, obj_transform.y, transform.position.z);
				}
			}

			if(transform.localPosition.z <= limit_max.z + 0.01f){
				if(transform.localPosition.z >= limit_min.z - 0.01f){
					transform.position = new Vector3(transform.position.x, transform.position.y, obj_transform.z);
				}
			}
			// Pulls back any overshoot from this frame's move, so the next drag frame passes the
			// tests again.
			OverReset();
		}
		else{
			transform.position = obj_transform;
		}
	}

	/// <summary>
	/// Clamps each localPosition axis on its own into [limit_min, limit_max]; max is checked before
	/// min.
	/// </summary>
	void OverReset()
	{
		if(transform.localPosition.x > limit_max.x){
			transform.localPosition = new Vector3(limit_max.x, transform.localPosition.y, transform.localPosition.z);
		}

		if(transform.localPosition.x < limit_min.x){
			transform.localPosition = new Vector3(limit_min.x, transform.localPosition.y, transform.localPosition.z);
		}

		if(transform.localPosition.y > limit_max.y){
			transform.localPosition = new Vector3(transform.localPosition.x, limit_max.y, transform.localPosition.z);
		}

		if(transform.localPosition.y < limit_min.y){
			transform.localPosition = new Vector3(transform.localPosition.x, limit_min.y, transform.localPosition.z);
		}

		if(transform.localPosition.z > limit_max.z){
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, limit_max.z);
		}
		
		if(transform.localPosition.z < limit_min.z){
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, limit_min.z);
		}
	}
}
