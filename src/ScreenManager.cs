/*
 * Shows one screen at a time by swapping local positions: InitScreen records the first screen's
 * position as the center, and ScreenMove puts the target there while sending the previous screen
 * to the target's old spot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenManager : MonoBehaviour
{  
	// 全画面共通のオブジェクト(背景など固定的なものを処理)

	public List<ScreenSetting> settings;

	public GameObject blocker;
	public GameObject limiter;

	Vector3 center_pos {get;set;}


	public int now_screen {get;set;}
	
    public int prev_screen {get;set;}

    public void InitScreen()
    {
		center_pos =  this.settings[0].obj.transform.localPosition;
		this.now_screen = 0;
    }

	public void ScreenMove(int screen_num)
	{
		
		this.prev_screen = now_screen;
		this.now_screen = screen_num;

		Vector3 d =  this.settings[this.now_screen].obj.transform.localPosition;

		// d is read before either write, so moving to the screen already shown leaves it centered.
		this.settings[this.prev_screen].obj.transform.localPosition = d; 		
		this.settings[this.now_screen].obj.transform.localPosition =  center_pos;

	}

	public string GetLocationName()
	{
		return this.settings[now_screen].name;
	}


	[System.Serializable]
	public class ScreenSetting
	{
		public GameObject obj;
		public string name;
		public string bgs;
	}
}
