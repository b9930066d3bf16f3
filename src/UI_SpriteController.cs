/*
 * Switches an NGUI UI2DSprite's sprite2D among sprites from the serialized list. Lookups go by
 * name through a list of names cached in Awake, or by index. GetNowSpriteNum maps the shown sprite
 * back to its index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[RequireComponent (typeof (UI2DSprite))]
public class UI_SpriteController : MonoBehaviour {
	
	[SerializeField]
	private UI2DSprite unity_sprite;
	public List<Sprite> sprites; 
	private List<string> sprite_names = new List<string>();
	
	void Awake()
	{
		// Names are cached once; sprites added later are missing from sprite_names and the lookup
		// loops can read past its end.
		for(int i = 0; i < sprites.Count; i++){
			sprite_names.Add(sprites[i].name);
		}
	}
	
	public void Change(string sprite_name)
	{
		for(int i = 0; i < sprites.Count; i++){
			// With duplicate names, the first match wins.
			if(sprite_names[i] == sprite_name){
				unity_sprite.sprite2D = sprites[i];
				return;
			}
		}
		// An unknown name keeps the current sprite and is only logged.
		Debug.Log("Error: " + sprite_name + " is not.");
	}
	
	public void ChangeNum(int num)
	{
		// num must be a valid index into sprites.
		unity_sprite.sprite2D = sprites[num];
	}
	
	public string GetNowSprite()
	{
		return unity_sprite.sprite2D.name;
	}
	
	public int GetNowSpriteNum()
	{
		for (int count = 0; count < sprites.Count; count++) {
			if(sprite_names[count] == unity_sprite.sprite2D.name){
				return count;
			}
		}
		// Returns -1 when the shown sprite's name is not cached.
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
