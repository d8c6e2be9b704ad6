// Stand-in for 2D Toolkit (tk2d): sprites and sliced sprites. Nothing is drawn; a sprite keeps its colour.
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
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}
