/*
 * Binds the PreviewSlug scene to a controller with no added behaviour.
 */
using UnityEngine;
using Mivezo.Scene;

namespace Mivezo.Scene.Game
{
    [CytaVan.Scene.SceneName("PreviewSlug")]
    public class SlugPreview : MivezoSceneController
    {
    }
}
