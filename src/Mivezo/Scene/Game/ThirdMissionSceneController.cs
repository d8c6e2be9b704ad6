/*
 * Binds the 3_Rescue scene to a controller with no added behaviour.
 */
using CytaVan.Scene;
using Mivezo.Events;
using Mivezo.Scene;

namespace Mivezo.Scene.Game
{
	[SceneName("3_Rescue")]
	public class ThirdMissionSceneController : MivezoSceneController
	{
		
	}
}
