/*
 * Each frame, including in edit mode, copies the public color onto the sibling tk2d sprite
 * whenever the two differ, so animating the field recolors the sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour {

    private tk2dBaseSprite sprite;

    public Color color = Color.white;

    void Start ()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null)
        {
            sprite.color = color;
        }
    }

	void Update () 
    {
        // Compares first, so the sprite color is only assigned when it actually changes.
        if (sprite != null && sprite.color != color)
        {
            sprite.color = color;
        }
	}
}
