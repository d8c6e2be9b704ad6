using UnityEngine;

namespace CytaVan.UI
{
    /// <summary>
    /// A bar over a unit or an object that shows a share from 0 (empty) to 1 (full), in a colour.
    /// </summary>
    public class ProgressBarController : MonoBehaviour
    {
        [SerializeField]
        private tk2dSlicedSprite _bar;
        private float _progress = 1f;
        private Color _color = Color.green;

        public float Progress
        {
            get { return _progress; }
            set
            {
                _progress = Mathf.Clamp01(value);
                if (_bar != null)
                {
                    _bar.transform.localScale = new Vector3(_progress, 1f, 1f);
                }
            }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                if (_bar != null)
                {
                    _bar.color = value;
                }
            }
        }
    }
}
