// Stand-in for 2D Toolkit (tk2d): sprites and sliced sprites. Nothing is drawn; a sprite keeps its colour
// and the name (and index) of the sprite of its collection it shows.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    private Color _color = Color.white;

    [SerializeField]
    private string _spriteName = string.Empty;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    // The collection is not loaded: it is taken to hold every name a sprite has been given, each at the
    // index it was first given at, so a name and its index stay one sprite.
    private static readonly List<string> _collection = new List<string>();

    // Shows the sprite of that name from the sprite's collection; nothing is drawn, the name is kept.
    public bool SetSprite(string spriteName)
    {
        _spriteName = spriteName ?? string.Empty;
        return true;
    }

    public int spriteId
    {
        get { return IdOf(_spriteName); }
    }

    public void SetSprite(int newSpriteId)
    {
        if (newSpriteId >= 0 && newSpriteId < _collection.Count)
        {
            _spriteName = _collection[newSpriteId];
        }
    }

    private static int IdOf(string spriteName)
    {
        string name = spriteName ?? string.Empty;
        int id = _collection.IndexOf(name);
        if (id < 0)
        {
            _collection.Add(name);
            id = _collection.Count - 1;
        }
        return id;
    }

    public string GetSpriteName()
    {
        return _spriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

// A sprite made at run time from a texture; nothing is drawn, ForceBuild takes the texture set.
public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;

    private Texture _builtTexture;

    public void ForceBuild()
    {
        _builtTexture = texture;
    }
}
