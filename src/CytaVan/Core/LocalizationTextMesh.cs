using UnityEngine;

namespace CytaVan.Core
{
    /// <summary>
    /// Puts the text of a key into the TextMesh beside it when the scene starts. The key is the one
    /// set in the scene; subclasses may work it out instead.
    /// </summary>
    [RequireComponent(typeof(TextMesh))]
    public class LocalizationTextMesh : MonoBehaviour
    {
        [SerializeField]
        private string _key;

        protected virtual string GetKey()
        {
            return _key;
        }

        protected virtual void Start()
        {
            GetComponent<TextMesh>().text = DonDestroyMonoSingleton<Localization>.Instance[GetKey()];
        }
    }
}
