// Stand-in for 2D Toolkit (tk2d): sprites and sliced sprites. Nothing is drawn; a sprite keeps its colour
// and the name of the sprite of its collection it shows.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    private Color _color = Color.white;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    [SerializeField]
    private string _spriteName = string.Empty;

    // Shows the sprite of that name from the sprite's collection; nothing is drawn, the name is kept.
    public bool SetSprite(string spriteName)
    {
        _spriteName = spriteName ?? string.Empty;
        return true;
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
