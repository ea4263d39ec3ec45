/*
 * Loads every sprite of one Resources sprite sheet into a dictionary keyed by sprite name, then
 * serves lookups by that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteCollection
{
    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    
    public SpriteCollection(string spritesheet)
    {
        Sprite[] raw_sprites = Resources.LoadAll<Sprite>(spritesheet);
        for(int i = 0; i < raw_sprites.Length; i++)
        {
            sprites[raw_sprites[i].name] = raw_sprites[i];
        }
    }

    public static SpriteCollection BattleAtlas = new SpriteCollection("atlases/BattleAtlas");

    public Sprite GetSprite(string name)
    {
        // Throws KeyNotFoundException for an unknown name; InStock checks first.
        return sprites[name];
    }

    public bool InStock(string name)
    {
        return sprites.ContainsKey(name);
    }
}
