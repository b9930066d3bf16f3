/*
 * A configurable code panel: each entry in input_objs holds a value in input_num, which is shown
 * as a sprite number, colour, local position or rotation depending on mode. ToggleInput changes
 * one value, and ToggleCheck joins the values into a string and compares it with every accepted
 * answer, raising clear once or failed. input_num is created in Start, so inputs can only be taken
 * after Start has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


//
//自作テンキー01
//

public class St02_Input_01 : MonoBehaviour
{
    [SerializeField]
    private Mode mode;
    [SerializeField]
    private GameObject[] input_objs;
    [SerializeField]
    private SpriteController[] change_sprt;
    [SerializeField]
    private Vector3[] change_transform;
    [SerializeField]
    private Color[] change_color;
    public string[] answer_text;
    public int input_max;
    public bool autocheck = false;

    /// <summary>
    /// One value per input object, sized to input_objs.Length in Start.
    /// </summary>
    public int[] input_num { get; set; }
    private bool clear_flg = false;

    [SerializeField]
    private UnityEngine.Events.UnityEvent clear;

    [SerializeField]
    private UnityEngine.Events.UnityEvent faild;

    public enum Mode
    {
        Sprite,//画像変更
        Color,//色変更
        Position,//場所移動
        Rotation,//回転
    }

    void Start()
    {
        input_num = new int[input_objs.Length];
    }

    public void ToggleInput(int num, int count = 1)
    {
        // The numbers 100 and 101 are control codes for check and reset rather than slot indices.
        if (num == 100)
        {
            ToggleCheck();
        }
        else if (num == 101)
        {
            TenkeyReset();
        }
        else
        {
            // The value is set to count rather than increased, except that a slot already at
            // input_max - 1 goes back to 0. For example, with input_max 4, a slot at 3 becomes 0
            // whatever count is passed.
            if (input_num[num] == input_max - 1)
            {
                input_num[num] = 0;
            }
            else
            {
                input_num[num] = count;
            }
            ToggleElement(num);
            if (autocheck == true)
            {
                ToggleCheck();
            }
        }
    }

    private void ToggleElement(int num)
    {
        if (mode == Mode.Sprite)
        {
            SpriteController change = input_objs[num].GetComponent<SpriteController>();
            change.ChangeNum(input_num[num]);
        }
        else if (mode == Mode.Color)
        {
            SpriteRenderer change = input_objs[num].GetComponent<SpriteRenderer>();
            // Values index change_color and change_transform directly, so these arrays need an
            // entry for each value in use.
            change.color = change_color[input_num[num]];
        }
        else if (mode == Mode.Position)
        {
            Transform change = input_objs[num].transform;
            change.localPosition = change_transform[input_num[num]];
        }
        else if (mode == Mode.Rotation)
        {
            Transform change = input_objs[num].transform;
            change.localEulerAngles = change_transform[input_num[num]];
        }
    }

    public void TenkeyReset()
    {
        for (int i = 0; i < input_num.Length; i++)
        {
            input_num[i] = 0;
        }
        for (int i = 0; i < input_objs.Length; i++)
        {
            if (mode == Mode.Sprite)
            {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            else if (mode == Mode.Color)
            {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            }
            else if (mode == Mode.Position)
            {
                input_objs[i].transform.localPosition = change_transform[0];
            }
            else if (mode == Mode.Rotation)
            {
                input_objs[i].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    /// <summary>
    /// Values are joined without separators: {1,0,3,2} gives "1032", and a value of 12 adds two
    /// characters. After one success clear_flg makes every later check return at once, and the
    /// colliders on the inputs have been turned off.
    /// </summary>
    public void ToggleCheck()
    {
        string check_txt = string.Empty;
        if (clear_flg == true)
        {
            return;
        }
        for (int i = 0; i < input_num.Length; i++)
        {
            check_txt += input_num[i];
        }
        for (int i = 0; i < answer_text.Length; i++)
        {
            if (check_txt == answer_text[i])
            {
                for (int j = 0; j < input_objs.Length; j++)
                {
                    if (input_objs[j].GetComponent<Collider>() != null)
                    {
                        input_objs[j].GetComponent<Collider>().enabled = false;
                    }
                }
                clear.Invoke();
                clear_flg = true;
                return;
            }
        }
        faild.Invoke();
    }
}
