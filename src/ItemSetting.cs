using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムの設定
/// </summary>
public class ItemSetting : ScriptableObject
{
    public ItemDataList data = new ItemDataList();
}

/// <summary>
/// アイテム情報のリスト
/// </summary>
[System.Serializable]
public class ItemDataList : List<ItemData>
{
}

/// <summary>
/// アイテム情報
/// </summary>
[System.Serializable]
public class ItemData
{
    public string sprite_name;  //アイテム名
    public string text;         //説明文
}
