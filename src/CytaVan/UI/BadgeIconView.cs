using UnityEngine;

namespace CytaVan.UI
{
    /// <summary>
    /// A small badge with a count on it, such as the number of open challenges.
    /// </summary>
    public class BadgeIconView : UIView
    {
        [SerializeField]
        private TextMesh _count;

        protected override void OnApplyModel(object model)
        {
            if (_count != null)
            {
                _count.text = model == null ? string.Empty : model.ToString();
            }
        }
    }
}
