/*
 * Holds one input value per object, shows each value as a sprite, colour, position or rotation,
 * and checks the joined values against a list of answer strings, firing its clear or faild event.
 * Manager09 drives it through ToggleInput, ToggleReset and ToggleCheck.
 */
using UnityEngine;

public class SetItem : MonoBehaviour
{
    [SerializeField]
    Mode mode;
    public enum Mode
    {
        Sprite,
        Color,
        Position,
        Rotation,
    }

    [SerializeField]
    GameObject[] input_objs;
    [SerializeField]
    SpriteController[] change_sprt;
    [SerializeField]
    Vector3[] change_transform;
    [SerializeField]
    Color[] change_color;

    public int[] input_num { get; set; }
    public string[] answer_text;

    public int input_max;
    public bool autocheck;

    private bool clear_flg;

    [SerializeField]
    UnityEngine.Events.UnityEvent clear;
    [SerializeField]
    UnityEngine.Events.UnityEvent faild;

    void Start()
    {
        // input_num is sized to match input_objs, so every num passed in must be below
        // input_objs.Length.
        input_num = new int[input_objs.Length];
    }

    /// <summary>
    /// num 100 runs the check and num 101 the reset. Any other slot takes count, unless it already
    /// holds input_max - 1, in which case it goes back to 0. For example, with input_max 4, a slot
    /// at 3 becomes 0 whatever count is.
    /// </summary>
    public void ToggleInput(int num , int count = 1 )
    {
        if (num == 100)
        {
            ToggleCheck();
        }
        else if (num == 101)
        {
            ToggleReset();
        }
        else
        {
            if (input_num[num] == input_max - 1)
            {
                input_num[num] = 0;
            }
            else
            {
                input_num[num] = count;
            }
            ToggleElement(num);
            if (autocheck)
            {
                ToggleCheck();
            }
        }
    }

    /// <summary>
    /// The slot's value indexes change_color or change_transform directly, so those arrays need an
    /// entry for every value used.
    /// </summary>
    private void ToggleElement(int num)
    {
        if (mode == Mode.Sprite)
        {
            SpriteController spc = input_objs[num].GetComponent<SpriteController>();
            spc.ChangeNum(input_num[num]);
        }
        else if (mode == Mode.Color)
        {
            SpriteRenderer spr = input_objs[num].GetComponent<SpriteRenderer>();
            spr.color = change_color[input_num[num]];
        }
        else if (mode == Mode.Position)
        {
            Transform trs = input_objs[num].transform;
            trs.localPosition = change_transform[input_num[num]];
        }
        else if (mode == Mode.Rotation)
        {
            Transform trs = input_objs[num].transform;
            trs.localEulerAngles = change_transform[input_num[num]];
        }
    }

    public void ToggleReset()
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
    /// Values are joined with no separator, for example {0,2,1,3} gives "0213", and compared with
    /// each answer. A match disables the colliders, invokes clear and sets clear_flg so that later
    /// checks return at once. No match invokes faild.
    /// </summary>
    public void ToggleCheck()
    {
        string check_txt = string.Empty;
        if (clear_flg)
        {
            return;
        }

        for (int i = 0; i < input_num.Length; i++)
        {
            check_txt = check_txt + input_num[i];
        }

        for (int i = 0; i < answer_text.Length; i++)
        {
            if (check_txt == answer_text[i])
            {
                for (int j = 0; j < input_objs.Length; j++)
                {
                    if(input_objs[j].GetComponent<Collider>() != null)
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
