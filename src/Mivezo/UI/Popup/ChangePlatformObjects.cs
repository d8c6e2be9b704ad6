/*
 * When the component starts, it hides every tvOS object in its array and shows every default
 * object. Null arrays and null entries are skipped.
 */
using UnityEngine;

namespace Mivezo.UI.Popup
{
    public class ChangePlatformObjects : MonoBehaviour
    {
        public GameObject[] _objectTVOS;
        public GameObject[] _objectDefault;

        public ChangePlatformObjects(GameObject[] objectTVOS, GameObject[] objectDefault)
        {
            _objectTVOS = objectTVOS;
            _objectDefault = objectDefault;
        }

        public void SetAcriveObjects()
        {
            // The flag is fixed at false, so only the default objects end up active.
            bool isTVOS = false;
            isTVOS = false;

            if(_objectTVOS != null && _objectTVOS.Length > 0)
            {
                for (int i = 0; i < _objectTVOS.Length; i++)
                {
                    if (_objectTVOS[i] != null)
                    {
                        _objectTVOS[i].SetActive(isTVOS);
                    }
                }
            }

            if (_objectDefault != null && _objectDefault.Length > 0)
            {
                for (int i = 0; i < _objectDefault.Length; i++)
                {
                    if (_objectDefault[i] != null)
                    {
                        _objectDefault[i].SetActive(!isTVOS);
                    }
                }
            }
        }

        void Start()
        {
            SetAcriveObjects();
        }
    }
}
