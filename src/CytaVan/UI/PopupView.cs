using CytaVan.Core;

namespace CytaVan.UI
{
    /// <summary>
    /// A popup: it registers with PopupManager when it wakes, counts as showing while it is active,
    /// and Close hides it.
    /// </summary>
    public class PopupView : UIView
    {
        private void Awake()
        {
            DonDestroyMonoSingleton<PopupManager>.Instance.Register(this);
            OnCreate();
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnEnable()
        {
            DonDestroyMonoSingleton<PopupManager>.Instance.OnShow(this);
        }

        protected virtual void OnDisable()
        {
            if (DonDestroyMonoSingleton<PopupManager>.IsAlive)
            {
                DonDestroyMonoSingleton<PopupManager>.Instance.OnHide(this);
            }
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
