/*
 * Switches a SpriteRenderer among sprites from the serialized list. Lookups go by name through a
 * list of names cached in Awake, or by index. GetNowSpriteNum maps the shown sprite back to its
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[RequireComponent (typeof (SpriteRenderer))]
public class SpriteController : MonoBehaviour {

	[SerializeField]
	private SpriteRenderer unity_sprite;
	public List<Sprite> sprites; 
	private List<string> sprite_names = new List<string>();

	void Awake()
	{
		// Names are cached once; sprites added after Awake are not in sprite_names, so the lookup
		// loops can index past it.
		for(int i = 0; i < sprites.Count; i++){
			sprite_names.Add(sprites[i].name);
		}
	}

	public void Change(string sprite_name)
	{
		for(int i = 0; i < sprites.Count; i++){
			// With duplicate names, the first match wins.
			if(sprite_names[i] == sprite_name){
				unity_sprite.sprite = sprites[i];
				return;
			}
		}
		// On an unknown name, the current sprite is kept and only a log line is written.
		Debug.Log("Error: " + sprite_name + " is not.");
	}

	public void ChangeNum(int num)
	{
		// num must be a valid index into sprites.
		unity_sprite.sprite = sprites[num];
	}

	public string GetNowSprite()
	{
		return unity_sprite.sprite.name;
	}

	public int GetNowSpriteNum()
	{
		for (int count = 0; count < sprites.Count; count++) {
			if(sprite_names[count] == unity_sprite.sprite.name){
				return count;
			}
		}
		// Returns -1 when the shown sprite's name is not in the cached names.
		return -1;
	}

	public int SpriteCheck(string sprite_name)
	{
		for(int i = 0; i < sprites.Count; i++){
			if(sprite_names[i] == sprite_name){
				// Returns 0 when found, not the index.
				return 0;
			}
		}
		return -1;
	}

}
