/*
 * Types a text event into an NGUI label one character at a time. TextRebuild first wraps each
 * tagged target in inline markup: wait tags [w…]…[/w] and colour codes inside [c]…[-][/c].
 * TextScrollShow splits the result into lines and runs TextScroll on each one through the
 * coroutine property. TextScroll copies bracketed runs whole and takes its per-character delay
 * from [w] tags. TextSkipShow writes the rebuilt text in one go without wait tags. text_completed
 * both reports the end of output and stops typing that is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UI_Text : MonoBehaviour {

	public UILabel text_labels;
	/// <summary>
	/// Delay between characters in seconds, restored by [/w].
	/// </summary>
	float default_wait = 0.01f;

	public TextEvent now_event { get; set; }
	public IEnumerator coroutine { get; set; }
	public bool text_completed = true;

	/***
	 *	テキスト送り
	 *	label : スプライトに描写するラベル
	 *	text_event : テキストの内容が書かれたデータ
	 *	text_num : テキストが複数ある時の管理番号
	 ***/
	public IEnumerator TextScrollShow(UILabel label, TextEvent text_event, int text_num)
	{
		List<string> temp_text = new List<string>();

		// text_num picks which parameter of the event is shown.
		string rebuild_text = TextRebuild(text_event.parameters[text_num]);

		temp_text = TextLineSplit(rebuild_text);
		label.text = string.Empty;
		// Must be false before typing starts, because TextScroll quits as soon as it reads true.
		text_completed = false;
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		for(int i = 0; i < temp_text.Count; i++){
			coroutine = TextScroll(label, temp_text[i]);
			yield return StartCoroutine(coroutine);
			// A newline goes between lines, but none after the last.
			if(i != temp_text.Count-1){
				label.text += "\n";
			}
		}
		text_completed = true;
	}

	/***
	 *	テキストスキップ
	 *	label : スプライトに描写するラベル
	 *	text_event : テキストの内容が書かれたデータ
	 *	text_num : テキストが複数ある時の管理番号
	 ***/
	public void TextSkipShow(UILabel label, TextEvent text_event, int text_num)
	{
		string rebuild_text = TextRebuild(text_event.parameters[text_num], true);
		label.text = string.Empty;
		text_completed = false;
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		label.text = rebuild_text;
		text_completed = true;
	}
	
	/***
	 * テキスト送りを止める
	 ***/
	public void StopScroll()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
	}

	/// <summary>
	/// Tag codes without "[" are not rendered; they are returned here as gimmick tags.
	/// </summary>
	public List<string> GetGimmicTag(TextParameter param)
	{
		List<string> gimmic_tags = new List<string>();
		for (int i = 0; i < param.tags.Count; i++) {
			if (!param.tags[i].tag_code.Contains("[")) {
				gimmic_tags.Add(param.tags[i].tag_code);
			}
		}

		return gimmic_tags;
	}

	/***
	 * テキストをラベルに入力
	 ***/
	private string TextRebuild(TextParameter param, bool skip = false)
	{
		string text = param.text;
		string tag_split_head = string.Empty;
		string tag_split_foot = string.Empty;

		List<string> replace_tag = new List<string>();
		List<string> replaced_tags = new List<string>();

		for (int i = 0; i < param.tags.Count; i++) {
			//変更タグ取得
			if(param.tags[i].target.Contains("/")){
				int replace_tag_length = param.tags[i].target.IndexOf("/");
				tag_split_head = param.tags[i].target.Substring (0, replace_tag_length);
				tag_split_foot = param.tags[i].target.Substring (replace_tag_length+1);
			}
			else{
				tag_split_head = param.tags[i].target;
				tag_split_foot = param.tags[i].target;
			}

			//書き換え
			//変更タグ
			if (param.tags [i].tag_code.Contains ("[w")) {
				// In skip mode, wait tags are dropped, so nothing is slowed.
				if(!skip){
					// For example, code "[w0.1]" with head "slow" gives "[w0.1]slow[/w]".
					string temp_change_tag = tag_split_head.Insert (0, param.tags [i].tag_code);
					temp_change_tag = temp_change_tag.Insert (temp_change_tag.Length, "[/w]");
					replace_tag.Add(tag_split_foot);
					replaced_tags.Add(tag_split_foot.Replace(tag_split_head, temp_change_tag));
				}
			}
			//色タグ
			else if(param.tags [i].tag_code.Contains ("[")) {
				string temp_change_tag = tag_split_head.Insert (0, "[c]"+param.tags [i].tag_code);
				temp_change_tag = temp_change_tag.Insert (temp_change_tag.Length, "[-][/c]");
				replace_tag.Add(tag_split_foot);
				replaced_tags.Add(tag_split_foot.Replace(tag_split_head, temp_change_tag));
			}
		}

		// Replacements run in tag order on the whole text, and each one replaces every occurrence.
		for (int i = 0; i < replaced_tags.Count; i++) {
			if(replaced_tags.Count != 0){
				text = text.Replace(replace_tag[i], replaced_tags[i]);
			}
		}
		
		return text;
	}

	private List<string> TextLineSplit(string sprit_text)
	{
		List<string> line_text = new List<string>();

		while(sprit_text.IndexOf("\n") != -1){
			int length = sprit_text.IndexOf("\n");
			line_text.Add(sprit_text.Substring(0, length));
			sprit_text = sprit_text.Remove(0, length+1);
		}
		// The part after the last newline is always added, so "a\nb" gives ["a","b"] and "a\n"
		// gives ["a",""].
		line_text.Add(sprit_text.Substring(0, sprit_text.Length));

		return line_text;
	}

	private IEnumerator TextScroll(UILabel label, string scroll_text)
	{
		float wait_time = default_wait;
		for (int i = 0; i < scroll_text.Length; i++) {
			// Ends early when text_completed turns true, for example through TextSkipShow.
			if(text_completed){break;}
			// A "[" with no "]" after it is plain text.
			if(scroll_text[i] == '[' && scroll_text.IndexOf("]", i) != -1){
				string bracket = scroll_text.Remove(0, i);
				string request_text = bracket.Substring(0, bracket.IndexOf("]") + 1);
				// Jumps to the closing "]"; the loop's i++ then moves past it.
				i += request_text.Length - 1;
				if(request_text.Contains("[w")){
					// Keeps only digits and dots, so "[w0.25]" parses as 0.25; on a failed parse,
					// TryParse leaves wait_time at 0.
					Regex regex = new Regex("[^0-9.]");
					float.TryParse(regex.Replace(request_text, string.Empty), out wait_time);
					continue;
				}
				else if(request_text.Contains("[/w")){
					wait_time = default_wait;
					continue;
				}
				else{
					// Any other bracket run, such as colour markup, is appended whole and with no
					// delay, so the label never holds half a tag.
					label.text += request_text;
					continue;
				}
			}
			label.text += scroll_text[i];
			// Only visible characters cost a wait.
			yield return new WaitForSeconds(wait_time);
		}
	}
}
