/*
 * Builds a keypad code from numbers passed to TenkeyInput and compares it with answer_text. Digits
 * are appended to input_text up to input_max, and the matching display_num sprites are shown.
 * Input 100 checks the code and input 101 clears it. The check fires the clear event on a match or
 * the faild event otherwise. With autocheck on, the check runs by itself once input_max digits are
 * in, and a wrong code is cleared.
 */
using UnityEngine;
using UnityEngine.Events;

public class TenKeyInputBase : MonoBehaviour
{
    /// <summary>
    /// 入力しているTenkey
    /// </summary>
    public GameObject[] tenkey_obj;

    /// <summary>
    /// 表示用の数字
    /// </summary>
    public GameObject[] display_num;

    /// <summary>
    /// 正解の数字
    /// </summary>
    public string answer_text;

    /// <summary>
    /// 入力できる最大数
    /// </summary>
    public int input_max;

    /// <summary>
    /// 入力回数に達したら
    /// </summary>
    public bool autocheck;

    /// <summary>
    /// 正解
    /// </summary>
    [SerializeField]
    UnityEvent clear;

    /// <summary>
    /// からぶり
    /// </summary>
    [SerializeField]
    UnityEvent faild;

    /// <summary>
    /// 入力内容
    /// </summary>
    public string input_text { get; set; }

    /// <summary>
    /// 入力回数
    /// </summary>
    public int input_cnt { get; set; }

    /// <summary>
    /// コードを入力する
    /// </summary>
    public void TenkeyInput(int num)
    {

        // For example, with input_max 4 the presses 1, 2, 3, 4 give input_text "1234" and
        // input_cnt 4. Any further digits are ignored until a reset.
        switch (num)
        {
            case 100:
                TenkeyCheck();
                break;

            case 101:
                TenkeyReset();
                break;

            default:
                if (input_cnt < input_max)
                {
                    input_cnt++;
                    input_text += num;
                    NumberDisplay();
                }

                // This test runs after the digit is added, so with autocheck the check happens on
                // the press that reaches input_max.
                if (autocheck && input_cnt == input_max)
                {
                    TenkeyCheck();
                }

                break;
        }
    }

    /// <summary>
    /// コードをリセットする
    /// </summary>
    public void TenkeyReset()
    {
        input_cnt = 0;
        input_text = string.Empty;

        //数字の表示を消す
        for (int i = 0; i < display_num.Length; i++)
        {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// ロック解除
    /// </summary>
    public void TenkeyCheck()
    {
        if (input_text == answer_text)
        {
            clear.Invoke();
        }
        else
        {
            // With autocheck off, a wrong code stays in place until a reset (101).
            if (autocheck)
            {
                TenkeyReset();
            }
            faild.Invoke();
        }
    }

    /// <summary>
    /// 数字を表示する
    /// </summary>
    void NumberDisplay()
    {
        // All sprites are hidden first, then the first input_cnt of them are shown, so display_num
        // needs at least input_max entries.
        if (display_num.Length > 0)
        {
            //数字の表示を消す
            for (int i = 0; i < display_num.Length; i++)
            {
                display_num[i].GetComponent<SpriteRenderer>().enabled = false;
            }

            //数字を表示する
            for (int i = 0; i < input_cnt; i++)
            {
                int num = int.Parse(input_text.Substring(i, 1));

                display_num[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }
}
