/*
 * Shows tutorial hints from one of two parallel hint sets, one for touch and one for an Apple TV
 * remote, picked by curInput. Each set looks hints up by key, and ShowHelp records the key, anchor
 * and offset of the last hint it managed to show. When curInput changes, Update hides both sets
 * and shows that hint again from the newly chosen set. Layer and scale hiding act on both sets at
 * once and are guarded by flags, and Awake must run each set's OnStart before anything is hidden.
 */
using Mivezo.Game.Mission;
using UnityEngine;

public class TutorHelpInput : MonoBehaviour {

    /// <summary>
    /// Last seen curInput as its hash code; Update compares against it to catch a change made by
    /// the R key or by any code or inspector that sets the public field.
    /// </summary>
    int oldType;
    public TypeInput curInput;
    /// <summary>
    /// The text "null" serves as the no-hint marker from DisableHelp and DelHelp, so a later input
    /// switch searches for a hint keyed "null".
    /// </summary>
    public string OldHelpkey;
    private UnityEngine.Transform OldPoint;
    private Vector3 OldOffset;

    private bool hide = false;
    private bool hideScale = false;
    public TouchHelp touchHelp;
    public AppleTV_PultHelp appleTV_pultHelp;
    // Use this for initialization
    void Awake()
    {
        // OnStart runs first, while the hint objects are still in their scene state, so their
        // layer, scale and active child transforms are captured before HideHelp turns them off.
        oldType = curInput.GetHashCode();
        touchHelp.OnStart();
        appleTV_pultHelp.OnStart();
        HideHelp();
    }

    // Update is called once per frame
    void Update()
    {
        // R toggles between touch and the remote; from appleTV_gamepud it goes to touch.
        if (Input.GetKeyDown(KeyCode.R))
        {
            if(curInput == TypeInput.touch)
            {
                curInput = TypeInput.appleTV_pult;
            }
            else
            {
                curInput = TypeInput.touch;
            }
        }
        // Example: a touch hint "jump" is shown, R is pressed and curInput becomes appleTV_pult.
        // This frame both sets are hidden, and the remote set's "jump" entry is shown at the same
        // point and offset.
        if (oldType != curInput.GetHashCode())
        {
            HideHelp();
            ShowHelp(OldHelpkey,OldPoint,OldOffset);
            oldType = curInput.GetHashCode();
        }
    }

    /// <summary>
    /// A null point leaves the hint where it already stands. The stored key, point and offset
    /// change only when the current set has an entry with that key and a live object, so a failed
    /// call keeps the previous hint for the next reshow. With appleTV_gamepud selected, neither
    /// branch runs and nothing is shown.
    /// </summary>
    public void ShowHelp(string helpkey, UnityEngine.Transform point = null, Vector3 offset = default(Vector3))
    {
        if (curInput == TypeInput.touch && touchHelp.Show(helpkey,point,offset))
        {
            OldHelpkey = helpkey;
            OldPoint = point;
            OldOffset = offset;
        }
        if (curInput == TypeInput.appleTV_pult && appleTV_pultHelp.Show(helpkey, point, offset))
        {
            OldHelpkey = helpkey;
            OldPoint = point;
            OldOffset = offset;
        }
    }
    void HideHelp()
    {
        touchHelp.Hide();
        appleTV_pultHelp.Hide();
    }

    public void HideLayer()
    {
        // The flag makes repeated calls no-ops, so a single ShowLayer undoes any number of
        // HideLayer calls.
        if (!hide)
        {
            touchHelp.HideLayer();
            appleTV_pultHelp.HideLayer();
            hide = true;
        }
    }
    public void ShowLayer()
    {
        if (hide)
        {
            touchHelp.ShowLayer();
            appleTV_pultHelp.ShowLayer();
            hide = false;
        }
    }

    /// <summary>
    /// Shrinks every hint to nothing, wherever it stands, until ShowScaleLayer gives back its scale.
    /// </summary>
    public void HideScaleLayer()
    {
        if (!hideScale)
        {
            touchHelp.HideScale();
            appleTV_pultHelp.HideScale();
            hideScale = true;
        }
    }
    /// <summary>
    /// Restores the localScale captured in OnStart, so any scale a hint was given after Awake is
    /// replaced.
    /// </summary>
    public void ShowScaleLayer()
    {
        if (hideScale)
        {
            touchHelp.ShowScale();
            appleTV_pultHelp.ShowScale();
            hideScale = false;
        }
    }

    public void DisableHelp()
    {
        // Clears the remembered key, so a later input switch has no real hint to show again, and
        // hides every hint in both sets.
        OldHelpkey = "null";
        touchHelp.Hide();
        appleTV_pultHelp.Hide();
    }
    /// <summary>
    /// Hides only the first hint with this key in each set; with a hidePoint, it also moves the
    /// hidden object to that point's position.
    /// </summary>
    public void DisableHelp(string helpkey, Transform hidePoint = null)
    {
        OldHelpkey = "null";
        if (hidePoint == null)
        {
            touchHelp.Hide(helpkey);
            appleTV_pultHelp.Hide(helpkey);
        }
        else
        {
            touchHelp.Hide(helpkey,hidePoint);
            appleTV_pultHelp.Hide(helpkey,hidePoint);
        }
    }
    /// <summary>
    /// Destroys every entry with this key in both sets, not just the first.
    /// </summary>
    public void DelHelp(string helpkey)
    {
        OldHelpkey = "null";
        touchHelp.Delete(helpkey);
        appleTV_pultHelp.Delete(helpkey);
    }




    /// <summary>
    /// Touch hint set; each helpCell ties a key to a GameObject plus the layer, scale and child
    /// transforms that OnStart captures.
    /// </summary>
    [System.Serializable]
    public class TouchHelp
    {
        [System.Serializable]
        public class helpCell
        {
            public string key;
            public GameObject Object;
            [HideInInspector]
            public int DefaultLayer;
            [HideInInspector]
            public Transform[] Children;
            [HideInInspector]
            public Vector3 DefaultScale;
        }
        public helpCell[] Helps;

        public void OnStart()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    // Without includeInactive, children inactive at this moment are left out and
                    // never change layer later; the root itself is included.
                    Helps[i].Children = Helps[i].Object.GetComponentsInChildren<Transform>();
                    Helps[i].DefaultLayer = Helps[i].Object.layer;
                    Helps[i].DefaultScale = Helps[i].Object.transform.localScale;
                }
            }
        }
        public bool Show(string helpkey, UnityEngine.Transform point,Vector3 offset)
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                // Only the first entry with a matching key and a live object is shown.
                if (Helps[i].key == helpkey && Helps[i].Object != null)
                {
                    if (point != null)
                    {
                        Helps[i].Object.transform.position = point.position + offset;
                    }
                    Helps[i].Object.SetActive(true);
                    return true;
                }
            }
            return false;
        }
        public void Hide()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Object.SetActive(false);
                }
            }
        }
        public void Hide(string helpkey, Transform hidePoint = null)
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].key == helpkey && Helps[i].Object != null)
                {
                    Helps[i].Object.SetActive(false);
                    if (hidePoint != null)
                    {
                        Helps[i].Object.transform.position = hidePoint.position;
                    }
                    // Only the first match is hidden; a duplicate key stays visible.
                    break;
                }
            }
        }
        public void Delete(string helpkey)
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].key == helpkey)
                {
                    // Renaming the key stops this entry from matching any later Show or Hide for
                    // the old key.
                    Helps[i].key = "null";
                    // This is UnityEngine.Object.Destroy, reached through the enclosing
                    // MonoBehaviour. The object goes away at the end of the frame, after which
                    // Unity's null checks treat it as null and the loops skip it.
                    Destroy(Helps[i].Object);
                }
            }
        }
        public void HideLayer()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    for (int a = 0; a < Helps[i].Children.Length; a++)
                    {
                        // Every child and the root move to the layer named "UI_CUT_Text", looked
                        // up by name on each pass.
                        Helps[i].Children[a].gameObject.layer = LayerMask.NameToLayer("UI_CUT_Text");
                    }
                    Helps[i].Object.layer = LayerMask.NameToLayer("UI_CUT_Text");
                }
            }
        }
        public void HideScale()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    // Zero scale makes the hint invisible while it stays active and in place.
                    Helps[i].Object.transform.localScale = Vector3.zero;
                }
            }
        }
        public void ShowScale()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Object.transform.localScale = Helps[i].DefaultScale;
                }
            }
        }
        public void ShowLayer()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    for (int a = 0; a < Helps[i].Children.Length; a++)
                    {
                        // Every child returns to the root's recorded layer, not to whatever layer
                        // it had before hiding.
                        Helps[i].Children[a].gameObject.layer = Helps[i].DefaultLayer;
                    }
                    Helps[i].Object.layer = Helps[i].DefaultLayer;
                }
            }
        }
    }




    /// <summary>
    /// Remote hint set with the same cells and lookups as TouchHelp, except that HideLayer and
    /// ShowLayer change only each root object's layer.
    /// </summary>
    [System.Serializable]
    public class AppleTV_PultHelp
    {
        [System.Serializable]
        public class helpCell
        {
            public string key;
            public GameObject Object;
            [HideInInspector]
            public int DefaultLayer;
            [HideInInspector]
            public Transform[] Children;
            [HideInInspector]
            public Vector3 DefaultScale;
        }
        public helpCell[] Helps;

        public void OnStart()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Children = Helps[i].Object.GetComponentsInChildren<Transform>();
                    Helps[i].DefaultLayer = Helps[i].Object.layer;
                    Helps[i].DefaultScale = Helps[i].Object.transform.localScale;
                }
            }
        }
        public bool Show(string helpkey, UnityEngine.Transform point, Vector3 offset)
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].key == helpkey && Helps[i].Object != null)
                {
                    if (point != null)
                    {
                        Helps[i].Object.transform.position = point.position + offset;
                    }
                    Helps[i].Object.SetActive(true);
                    return true;
                }
            }
            return false;
        }
        public void Hide()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Object.SetActive(false);
                }
            }
        }
        public void Hide(string helpkey, Transform hidePoint = null)
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].key == helpkey && Helps[i].Object != null)
                {
                    Helps[i].Object.SetActive(false);
                    if (hidePoint != null)
                    {
                        Helps[i].Object.transform.position = hidePoint.position;
                    }
                    break;
                }
            }
        }
        public void Delete(string helpkey)
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].key == helpkey)
                {
                    Helps[i].key = "null";
                    Destroy(Helps[i].Object);
                }
            }
        }
        public void HideLayer()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    // Only the root moves here; the captured Children are not used by this set.
                    Helps[i].Object.layer = LayerMask.NameToLayer("UI_CUT_Text");
                }
            }
        }
        public void HideScale()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Object.transform.localScale = Vector3.zero;
                }
            }
        }
        public void ShowScale()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Object.transform.localScale = Helps[i].DefaultScale;
                }
            }
        }
        public void ShowLayer()
        {
            for (int i = 0; i < Helps.Length; i++)
            {
                if (Helps[i].Object != null)
                {
                    Helps[i].Object.layer = Helps[i].DefaultLayer;
                }
            }
        }
    }
    /// <summary>
    /// appleTV_gamepud has no hint set of its own, so ShowHelp shows nothing while it is selected.
    /// </summary>
    public enum TypeInput
    {
        touch,
        appleTV_pult,
        appleTV_gamepud
    }
}
