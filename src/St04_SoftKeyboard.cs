/*
 * Appends soft keyboard presses to a UILabel, clearing the init_text placeholder on the first
 * press, and fires target when the entry is submitted.
 */
using UnityEngine;
using UnityEngine.Events;

public class St04_SoftKeyboard : MonoBehaviour
{
    //入力
    public UILabel input_label;

    public string init_text;

    public bool reset_flg;
    bool init_flg;

    [SerializeField]
    private UnityEvent target;

    // Use this for initialization
    void Start()
    {
        InitInput();
    }

    public void InitInput()
    {
        init_flg = true;
        input_label.text = init_text;
    }
    //キーの入力
    public void TextInput(string text)
    {
		AudioController.Play ("input_01");
		// Trailing newlines, spaces and full-width spaces are stripped before appending.
		string ptext = text.TrimEnd( '\n', ' ', '　' );
		if ( init_flg ) {
			init_flg = false;
			input_label.text = string.Empty;

		}
        input_label.text = input_label.text + ptext;

    }

    public void TextCheck()
    {
        // With reset_flg the label is back at init_text before target runs.
        if (reset_flg)
        {
            InitInput();
        }
        target.Invoke();

    }

}
