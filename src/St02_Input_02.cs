/*
 * Controls a switch panel whose slot values go up one per press and wrap to 0 at input_max - 1,
 * each shown as a sprite number. After every press MinusReset may clear the slot to its left, and
 * ToggleCheck compares the last digit of each value, followed by "00", with a single answer. Clear
 * is raised at most once; input_num is created in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//
//空調スイッチ
//

public class St02_Input_02 : MonoBehaviour
{
    [SerializeField]
    private GameObject[] input_objs;
    [SerializeField]
    private SpriteController[] change_sprt;
    [SerializeField]
    private Vector3[] change_transform;
    public string answer_text;
    public int input_max;
    public bool autocheck = false;

    public int[] input_num { get; set; }
    private bool clear_flg = false;

    [SerializeField]
    private UnityEngine.Events.UnityEvent clear;

    [SerializeField]
    private UnityEngine.Events.UnityEvent faild;

    public enum Mode
    {
        Sprite,//画像変更
        Position,//場所移動
        Rortation,//回転
    }

    void Start()
    {
        input_num = new int[input_objs.Length];
    }

    public void ToggleInput(int num)
    {
        if (num == 100)
        {
            ToggleCheck();
        }
        else if (num == 101)
        {
            InputReset();
        }
        else
        {
            if (input_num[num] == input_max - 1)
            {
                input_num[num] = 0;
            }
            else
            {
                // Unlike St02_Input_01, a press adds one to the slot instead of setting a passed
                // value.
                input_num[num] += 1;
            }
            ToggleElement(num);
            if (autocheck == true)
            {
                ToggleCheck();
            }
            // Slot 0 has no left neighbour, so MinusReset is called only for later slots.
            if (num > 0)
            {
                MinusReset(num);
            }
        }
    }

    public void InputReset()
    {
        for (int i = 0; i < input_num.Length; i++)
        {
            input_num[i] = 0;
        }
        for (int i = 0; i < input_objs.Length; i++)
        {
            input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
        }
    }

    public void MinusReset(int num)//1+1 = 101のように10の桁が加算される仕様のため
    {
        // The left slot is cleared when this value is above 10, or when it is more than 10 above
        // the left value. Example: this slot 12 and left slot 1 clears the left slot through the
        // first test, and 11 with left 0 meets the second test.
        if (input_num[num] > 10)
        {
            input_num[num - 1] = 0;
            input_objs[num - 1].GetComponent<SpriteController>().ChangeNum(0);
        }
        if (input_num[num] - 10 >input_num[num - 1])
        {
            input_num[num - 1] = 0;
            input_objs[num - 1].GetComponent<SpriteController>().ChangeNum(0);
        }
    }

    private void ToggleElement(int num)
    {
        SpriteController change = input_objs[num].GetComponent<SpriteController>();
        change.ChangeNum(input_num[num]);
    }

    public void ToggleCheck()
    {
        string check_txt = string.Empty;
        if (clear_flg == true)
        {
            return;
        }
        for (int i = 0; i < input_num.Length; i++)
        {
            // Only the last digit of each value counts, so 12 and 2 give the same character; with
            // {1,12,3} the text becomes "12300".
            check_txt += (input_num[i]%10);
        }
        check_txt += "00";
        if (check_txt == answer_text)
        {
            for (int i = 0; i < input_objs.Length; i++)
            {
                // Colliders are looked up on change_sprt by the input_objs index, so change_sprt
                // needs at least as many entries; the valve sound plays once for each collider
                // found.
                if (change_sprt[i].gameObject.GetComponent<Collider>() != null)
                {
                    change_sprt[i].gameObject.GetComponent<Collider>().enabled = false;
                    AudioController.Play("valve_01",true);
                }
            }
            clear.Invoke();
            clear_flg = true;
            return;
        }
        faild.Invoke();
    }
}
