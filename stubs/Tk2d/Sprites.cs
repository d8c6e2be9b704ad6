// Stand-in for 2D Toolkit (tk2d): sprites and sliced sprites. Nothing is drawn; a sprite keeps its colour
// and the name of the sprite of its collection it shows.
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

    // The collection is not loaded, so any name is taken.
    public void SetSprite(string spriteName)
    {
        _spriteName = spriteName;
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
