/*
 * Keeps the text typed into a keyboard panel and checks it against a list of accepted answers.
 * TextInput stores the text and TextCheck tests it, raising the clear event on a match or the
 * failed event (and resetting the field) otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


//
//キーボード入力コードパネル
//

public class Gimmic_Keyboard : MonoBehaviour
{
    //入力結果表示用ラベル
    public UILabel input_label;
    //入力した文字列
    private string input_text;

    //入力ラベルの初期値
    public string init_text;

    //正解パターン
    public string[] answer_text;

    //正解したときのイベント
    [SerializeField]
    private UnityEngine.Events.UnityEvent clear;

    //不正解のときのイベント
    [SerializeField]
    private UnityEngine.Events.UnityEvent faild;
    /// <summary>
    /// 文字列入力（入力欄を空にする）
    /// </summary>
    public void InitInput()
    {
        input_label.text = string.Empty;
    }

    //文字列保存
    public void TextInput(string text)
    {
        if (text != null)
        {
            // Only trailing newlines, ASCII spaces and full-width spaces are removed, so "abc \n"
            // becomes "abc" while leading or inner spaces still count in the comparison.
            input_text = text.TrimEnd('\n', ' ', '　');//文末の余計な改行を無くす
        }
    }

    //文字列チェック
    public void TextCheck()
    {
        if (input_text != null)
        {
            input_text = input_text.TrimEnd('\n', ' ', '　');//文末の余計な改行を無くす
        }

        for (int i = 0; i < answer_text.Length; i++)
        {
            // The first matching answer wins and returns at once, so the failed branch below runs
            // only when no entry matched; with an empty answer_text every check fails.
            if (input_text == answer_text[i] && clear != null)
            {
                clear.Invoke();
                return;
            }
        }
        if (faild != null)
        {
			faild.Invoke();
            // On failure the label goes back to init_text and the UIInput value is emptied, so the
            // next attempt starts from an empty field.
            input_label.text = init_text;
            input_label.GetComponent<UIInput>().value = string.Empty;
        }
    }
}
