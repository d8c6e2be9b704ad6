/*
 * Binds the 2_2_QuietLawn@yoga scene to a controller that adds no behaviour.
 */
using Mivezo.Biege;
using Mivezo.Network;
using Mivezo.Scene.Tutorial;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    [CytaVan.Scene.SceneName("2_2_QuietLawn@yoga")]
    public class QuietLawn_2_2_yoga : MivezoSceneController
    {
	}
}
