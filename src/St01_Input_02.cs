/*
 * Keypad puzzle that appends digits to input_text up to input_max, lights one display sprite per
 * digit entered and compares the text with answer_text, invoking clear or faild; codes 100 and 101
 * check and reset.
 */
using UnityEngine;
using UnityEngine.Events;

public class St01_Input_02 : MonoBehaviour 
{
	public GameObject[] tenkey_obj;
	public GameObject[] display_num;
	public string answer_text;
	public int input_max;
	public bool autocheck;

	public string input_text { get; set; }
	public int input_cnt { get; set; }

	[SerializeField] private UnityEvent clear;
    [SerializeField] private UnityEvent faild;

	public void TenkeyInput(int num)
	{
        if(num == 100)
        {
            TenkeyCheck();
        }
        else if(num == 101)
        {
            TenkeyReset();
        }
        else
        {
			if(input_cnt < input_max)
			{
				input_cnt++;
				input_text += num;
				NumberDisplay();
			}
			
			// With autocheck, a digit press at the limit runs the check again even though the
			// digit is not appended.
			if(autocheck && input_cnt == input_max)
			{
				TenkeyCheck();
			}
        }
	}
	
	public void TenkeyReset()
	{
		input_cnt = 0;
		input_text = string.Empty;
		
		for(int i = 0; i < display_num.Length; i ++ )
		{
			display_num[i].GetComponent<SpriteRenderer>().enabled = false;
		}
	}
	
	public void TenkeyCheck()
	{
		if(input_text == answer_text)
		{
			clear.Invoke();
		}
		else
		{
			// The reset comes before faild.Invoke, so listeners see an empty entry.
			if(autocheck)
			{
				TenkeyReset();
			}
			faild.Invoke();
		}
	}
	private void NumberDisplay()
	{
		if(display_num.Length != 0)
		{
			for(int i = 0; i < display_num.Length; i++ )
			{
				display_num[i].GetComponent<SpriteRenderer>().enabled = false;
			}
			// Lights display_num[0] up to [input_cnt-1], so display_num needs at least input_max
			// entries.
			for(int i = 0; i < input_cnt; i++ )
			{
				int b = int.Parse(input_text.Substring(i, 1));
				display_num[i].GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}
}
