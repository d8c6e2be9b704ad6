/*
 * Passes each image the attached camera renders through the _postEffect material: OnRenderImage
 * blits the source texture into the destination using that material.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.Extensions;

namespace Mivezo.UI.Game.Camera.PostEffect
{
    [RequireComponent(typeof (UnityEngine.Camera))]
    [DisallowMultipleComponent]
    public class MinimapCameraPostEffect : MonoBehaviour
    {
        [SerializeField]
        private Material _postEffect;
        
        private void Start() {
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination) {
            Graphics.Blit(source, destination, _postEffect);
        }
    }
}
