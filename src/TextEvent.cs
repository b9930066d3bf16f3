using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文章イベント
/// </summary>
[System.Serializable]
public class TextEvent
{
    public string event_name;                                           //イベント名
    public List<TextParameter> parameters = new List<TextParameter>();  //台詞（最後はEnd）
}

/// <summary>
/// 台詞一行分の情報
/// </summary>
[System.Serializable]
public class TextParameter
{
    public SelectCharacter character;                       //話者
    public int text_position;
    public SelectSituation situation;                       //キャラクターの表示位置
    /// <summary>
    /// White unless set, for entries made with new.
    /// </summary>
    public Color text_color = Color.white;                  //文字色
    public Sprite face;                                     //表情
    /// <summary>
    /// Text and the tag list start empty, not null.
    /// </summary>
    public string text = "";                                //台詞
    public List<TextTag> tags = new List<TextTag>();        //タグ
}

/// <summary>
/// 台詞に付けるタグ
/// </summary>
[System.Serializable]
public class TextTag
{
    public string tag_code;     //タグ
    public string target;       //対象の文字列
}
