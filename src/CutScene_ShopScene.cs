using UnityEngine;

/// <summary>
/// The shop's first-visit tutorial. The shop tells it, each time the shop opens, whether the
/// tutorial is over (once the first tutorial level has been played, or always in multiplayer).
/// </summary>
public class CutScene_ShopScene : MonoBehaviour
{
    public static bool TutorialShopSceneComplete;
}
