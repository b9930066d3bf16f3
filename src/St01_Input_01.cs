/*
 * Drives a combination-lock puzzle whose elements each cycle through the values 0 to input_max-1
 * and show their value as a sprite, color, position or rotation depending on mode. ToggleInput
 * changes one element, or takes code 100 to check and 101 to reset. ToggleCheck joins the values
 * into a string, compares it with answer_text and invokes clear or faild. After a clear, clear_flg
 * blocks every further check.
 */
using UnityEngine;
using UnityEngine.Events;

public class St01_Input_01 : MonoBehaviour 
{
    #region INPUT
    // 入力モード
    public enum Mode
    {
        Sprite,
        Color,
        Position,
        Rotation
    }

    [SerializeField] private Mode mode;

    // 入力オブジェクト（スプライト-色の場合に必要）
    [SerializeField] private GameObject[] input_objs;
    [SerializeField] private SpriteController[] change_sprt;
	/// <summary>
	/// These arrays are indexed by an element's current value, so in Color, Position and Rotation
	/// modes they need at least input_max entries.
	/// </summary>
	[SerializeField] private Vector3[] change_transform;
	[SerializeField] private Color[] change_color;

    // 入力配列
	public int[] input_num { get; set; }
	public string answer_text;
    public int input_max;
    public bool autocheck;

    // クリア判定
    bool clear_flg;
	[SerializeField] private UnityEvent clear;
    [SerializeField] private UnityEvent faild;
    #endregion

	void Start () 
	{    
        // One value per input object, all starting at 0; a ToggleInput call before Start would
        // find this array null.
        input_num = new int[input_objs.Length];
	}

    #region INPUT SYSTEM
    public void ToggleInput(int num)
    {
        if(num == 100)
        {
            ToggleCheck();
        }
        else if(num == 101)
        {
            TenkeyReset();
        }
        else
        {
            // Values wrap around: with input_max 4, value 3 goes back to 0.
            if(input_num[num] == input_max-1)
            {
                input_num[num] = 0;
            }
            else
            {
                input_num[num]++;
            }
            
            ToggleElement(num);

            if(autocheck)
            {
                ToggleCheck();
            }
        }
       
    }

    void ToggleElement(int num)
    {
        // スプライト画像変更
        if(mode == Mode.Sprite)
        {
            SpriteController sc = input_objs[num].GetComponent<SpriteController>();
            sc.ChangeNum(input_num[num]);
        }

        // カラー変更
        else if(mode == Mode.Color)
        {
            SpriteRenderer sr = input_objs[num].GetComponent<SpriteRenderer>();
            sr.color = change_color[input_num[num]];
        }

        // ポジション変更
        else if(mode == Mode.Position)
        {
            Transform tr = input_objs[num].transform;
			tr.localPosition = change_transform[input_num[num]];
        }

        // ローテーション変更
        else if(mode == Mode.Rotation)
        {
            Transform tr = input_objs[num].transform;
			tr.localEulerAngles = change_transform[input_num[num]];
        }
    }

    public void TenkeyReset()
    {
        // Values and visuals are both returned to index 0.
        for(int i = 0; i < input_num.Length; i ++ )
        {
            input_num[i] = 0;
        }

        for(int i = 0; i < input_objs.Length; i ++ )
        {
            if(mode == Mode.Sprite)
            {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }

            // カラー変更
            else if(mode == Mode.Color)
            {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            }

            // ポジション変更
            else if(mode == Mode.Position)
            {
                input_objs[i].transform.localPosition = change_transform[0];
            }

            // ローテーション変更
            else if(mode == Mode.Rotation)
            {
                input_objs[i].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    public void ToggleCheck()
    {
        string result = string.Empty;
        if(clear_flg) return;
        
        for(int i = 0; i < input_num.Length; i++)
		{
			// Values are appended without separators, e.g. {3,0,7} gives "307"; a value of 10 or
			// more adds two characters.
			result += input_num[i];
		}

        if(result == answer_text)
        {
            for(int i = 0; i < input_objs.Length; i ++ )
            {
                // Colliders are turned off where present, so a solved lock takes no more taps.
                if(input_objs[i].GetComponent<Collider>() != null)
                {
			        input_objs[i].GetComponent<Collider>().enabled = false;
                }
            }

            clear.Invoke();
            // Set after clear.Invoke, so later ToggleCheck calls return at once and invoke neither
            // event.
            clear_flg = true;
        }
        else
        {
            faild.Invoke();
        }
    }
    #endregion

}
