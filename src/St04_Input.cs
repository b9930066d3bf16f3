/*
 * Collects keypad presses into a digit string, lights one display sprite per entered digit, and
 * compares the string with answer_text, raising clear on a match or faild otherwise; TenkeyInput
 * routes every key to appending, TenkeyCheck or TenkeyReset.
 */
using UnityEngine;
using UnityEngine.Events;

public class St04_Input : MonoBehaviour
{
    //数字キー
    public GameObject[] tenkey_obj;
    //表示用
    public GameObject[] display_num;
    //入力
    public string input_text { get; set; }
    //入力数
    public int input_cnt { get; set; }
    //正解
    public string answer_text;
    //最大入力
    public int input_max;
    //判定を自動に
    public bool autocheck;

    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;

    //数字キーの入力
    public void TenkeyInput(int num)
    {
        // Codes 100 and 101 are control keys, confirm and clear; any other value is appended as a
        // digit.
        if (num != 100 && num != 101)
        {
            //入力文字数が最大入力以内なら
            if (input_cnt < input_max)
            {
                input_cnt += 1;
                input_text = input_text + num;
                NumberDisplay();
            }
            //入力文字数が最大入力と同じなら判定する
            if (autocheck && input_cnt == input_max)
            {
                // Because the count stays at input_max, later digit presses rerun the check each
                // time.
                TenkeyCheck();
            }
        }
        else
        {
            if (num == 100)
            {
                TenkeyCheck();
            }
            else
            {
                TenkeyReset();
            }
        }
    }
    public void TenkeyReset()
    {
        input_cnt = 0;
        input_text = string.Empty;
        for(var i=0;i< display_num.Length; i++)
        {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }
    //判定
    public void TenkeyCheck()
    {
        if (input_text == answer_text)
        {
            clear.Invoke();
        }
        else
        {
            // In autocheck mode a wrong entry is cleared before faild fires, so listeners see
            // empty input.
            if (autocheck)
            {
                TenkeyReset();
            }
            faild.Invoke();
        }
    }
    //表示
    void NumberDisplay()
    {
        if (display_num.Length != 0)
        {
            for (var i = 0; i < display_num.Length; i++)
            {
                display_num[i].GetComponent<SpriteRenderer>().enabled = false;
            }
            // Only the first input_cnt sprites are shown, so display_num needs at least input_max
            // entries.
            for (var i = 0; i < input_cnt; i++)
            {
                var num = int.Parse(input_text.Substring(i, 1));
                display_num[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

}
