/*
 * Runs a one-time tutorial on the survival map screen. It points a hand sprite at one randomly
 * chosen map, then at the start button. StartScene takes the map views and, unless a map reports
 * PlayLevel() true or the saved key marks the tutorial done, picks index r and disables the other
 * maps' first buttons. After a 0.1 s delay it hooks RavalEquip to the chosen map and
 * OnBtnStartClick to the start button. Each LateUpdate then places the hand from SelectMap: on the
 * map before it is pressed, on the start button after. Pressing start clears SelectLevelTutor and
 * saves the key, which ends the guidance.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mivezo.UI.Survival;

public class CutScene_BackpackScene_Survival : MonoBehaviour
{
    /// <summary>
    /// Becomes true when the saved key is 1 or any map reports PlayLevel(); while true, StartScene
    /// picks no tutorial map.
    /// </summary>
    private bool TutorialSurvivalSceneComplete;

    public GameObject Gifts;

    public GameObject AppStore;

    public tk2dUIScrollableArea ScrollableAreaLevelTutor;

    public SurvivalMapItemView[] LevelTutorItem;

    public Transform AreaLevelTutorRoot;

    private tk2dButton[] btnMission;

    private tk2dUIItem[] btnUIItem;

    public tk2dButton BtnStart;

    private Transform btnBack;

    public GameObject hand2d;

    public GameObject hand2dFlip;

    /// <summary>
    /// Set in Start and cleared by the start-button press; LateUpdate moves the hand only while
    /// this is true.
    /// </summary>
    private bool SelectLevelTutor;

    /// <summary>
    /// The map picked at index r; it stays null when no pick is made, and LateUpdate then skips all
    /// hand placement.
    /// </summary>
    private SurvivalMapItemView LevelTutor;

    /// <summary>
    /// Scratch field rewritten before each hand placement, so no value carries over between calls.
    /// </summary>
    private Vector3 offset;

    public float shadowSpeed = 0.25f;

    public Renderer[] shadow;

    public Renderer[] shadow2;

    private Color black;

    private Color black2;

    private int indexShadow;

    private int indexShadow_2;

    private bool shadowFadeUp;

    private bool shadowFadeDown;

    /// <summary>
    /// A loop counter shared by the loops in StartScene, SelectLevelTutorKord and ReadyStart; none
    /// of these loops yields midway, so they never interleave.
    /// </summary>
    private int i;

    private int r;

    void OnEnable()
    {

    }

    void OnDisable()
    {
        // EventActive is set only after the coroutine subscribes, so if the object is disabled
        // within the first 0.1 s there is nothing to remove.
        if (EventActive)
        {
            BtnStart.ButtonPressedEvent -= OnBtnStartClick;
            if (LevelTutor != null)
                LevelTutor.CurButton(0).ButtonPressedEvent -= RavalEquip;
        }
    }

    void Awake()
    {

    }

    void Start()
    {
        int key = 0;
        // GetInt returns 0 for a missing key, so a first visit counts as incomplete.
        key = PlayerPrefs.GetInt("Tutor_CutSurvivalComplete");
        if (key == 1)
        {
            TutorialSurvivalSceneComplete = true;
        }
        else
        {
            TutorialSurvivalSceneComplete = false;
        }

        SelectLevelTutor = true;

        hand2d.SetActive(false);
        hand2dFlip.SetActive(false);

        // Transparent black (alpha 0) is prepared only while the tutorial is pending.
        if (TutorialSurvivalSceneComplete == false)
        {
            black = Color.black;
            black.a = 0;
            black2 = black;
        }
    }

    public void StartScene(List<SurvivalMapItemView> items)
    {
        LevelTutorItem = items.ToArray();

        // A map that has already been played marks the tutorial done and returns before any pick
        // or subscription.
        for (i = 0; i < LevelTutorItem.Length; i++)
        {
            if (LevelTutorItem[i].PlayLevel())
            {
                TutorialSurvivalSceneComplete = true;
                return;
            }
        }

        // A tutorial finished on an earlier visit (its key saved) picks no map either.
        if (TutorialSurvivalSceneComplete)
            return;

        // The integer overload excludes the upper bound, so r is 0, 1 or 2.
        r = UnityEngine.Random.Range(0, 3);

        for (i = 0; i < LevelTutorItem.Length; i++)
        {
            if (i == r)
            {
                LevelTutor = LevelTutorItem[i];
            }
            else
            {
                // Only the chosen map's first button stays enabled. For example, with r = 1 and
                // three maps, maps 0 and 2 are disabled.
                LevelTutorItem[i].CurButton(0).enabled = false;
            }
        }

        if (!TutorialSurvivalSceneComplete)
            StartCoroutine(SelectLevelTutorKord());
    }

    private IEnumerator SelectLevelTutorKord()
    {
        // Presses made before this 0.1 s delay ends reach no handler, because the subscriptions
        // below come after it.
        yield return new WaitForSeconds(0.1f);

        for (i = 0; i < LevelTutorItem.Length; i++)
        {
            if (i == r)
            {
                LevelTutor = LevelTutorItem[i];
                // This pairs with the removal in OnDisable, which runs only once EventActive is
                // true.
                LevelTutor.CurButton(0).ButtonPressedEvent += RavalEquip;
            }
        }

        BtnStart.ButtonPressedEvent += OnBtnStartClick;

        EventActive = true;
    }

    /// <summary>
    /// Waits weit seconds, then places the normal hand at obj plus offset with the given rotation
    /// and shows it.
    /// </summary>
    private IEnumerator ShowHand(Transform obj, Vector3 offset, Vector3 rotation, float weit)
    {
        yield return new WaitForSeconds(weit);
        hand2d.transform.position = obj.position + offset;
        hand2d.transform.eulerAngles = rotation;
        hand2d.SetActive(true);
    }

    private void MoveHand(Transform obj, Vector3 offset, Vector3 rotation)
    {
        hand2d.transform.position = obj.position + offset;
        hand2d.transform.eulerAngles = rotation;
    }

    private IEnumerator ShowHandFlip(Transform obj, Vector3 offset, Vector3 rotation, float weit)
    {
        yield return new WaitForSeconds(weit);
        hand2dFlip.transform.position = obj.position + offset;
        hand2dFlip.transform.eulerAngles = rotation;
        hand2dFlip.SetActive(true);
    }

    private void MoveHandFlip(Transform obj, Vector3 offset, Vector3 rotation)
    {
        hand2dFlip.transform.position = obj.position + offset;
        hand2dFlip.transform.eulerAngles = rotation;
    }

    private IEnumerator HideHand(float weit)
    {
        yield return new WaitForSeconds(weit);
        hand2d.SetActive(false);
        hand2dFlip.SetActive(false);
    }

    private IEnumerator ScaleUp(Transform obj, float scale, float weit)
    {
        yield return new WaitForSeconds(weit);
        obj.DOScale(Vector3.one * scale, 0.5f);
    }

    private IEnumerator ScaleDown(Transform obj, float scale, float weit)
    {
        yield return new WaitForSeconds(weit);
        obj.DOScale(Vector3.one * scale, 0.5f);
    }

    /// <summary>
    /// Moves only the local x toward NewPosX, one step of speed × smoothDeltaTime per wait, and
    /// stops within 0.01. For example, speed 2 with a delta of 0.02 moves 0.04 per step.
    /// </summary>
    private IEnumerator MoveLocalX(Transform obj, float NewPosX, float speed)
    {
        Vector3 tempPos = obj.localPosition;

        tempPos.x = NewPosX;

        while (Vector3.Distance(tempPos, obj.localPosition) > 0.01f)
        {
            yield return new WaitForSeconds(Time.smoothDeltaTime);
            obj.localPosition = Vector3.MoveTowards(obj.localPosition, tempPos, speed * Time.smoothDeltaTime);
        }
    }

    ////////////////////////////
    //Part No1.
    ////////////////////////////
    private IEnumerator Part_Start()
    {
        // After 1 s, points the flipped hand at the start button with the same offset and angle
        // LateUpdate uses once a map is selected.
        yield return new WaitForSeconds(1f);

        offset.x = -1.845f;
        offset.y = 0.7f;
        offset.z = 0;
        MoveHandFlip(BtnStart.transform, offset, Vector3.forward * 82);
        hand2dFlip.SetActive(true);
    }

    ////////////////////////////
    //Part No2.
    ////////////////////////////
    private void RavalEquip(tk2dButton t)
    {
        // Switches LateUpdate to its start-button branch; nothing shown here resets it.
        SelectMap = true;
        StartCoroutine(HideHand(0f));
        BtnStart.enabled = true;
    }

    ////////////////////////////
    //Part No3.
    ////////////////////////////
    public void OnBtnStartClick(tk2dButton temp)
    {
        SelectLevelTutor = false;
        hand2d.SetActive(false);
        hand2dFlip.SetActive(false);
        // Saving 1 makes Start mark the tutorial complete on later visits.
        PlayerPrefs.SetInt("Tutor_CutSurvivalComplete", 1);
    }

    public void ReadyStart()
    {
        hand2d.SetActive(false);
        hand2dFlip.SetActive(false);
        PlayerPrefs.SetInt("Tutor_CutSurvivalComplete", 1);
        StartCoroutine(Part_Start());

        // The null check in the loop condition skips arrays that were never assigned.
        for (i = 0; btnMission != null && i < btnMission.Length; i++)
        {
            btnMission[i].enabled = true;
        }

        for (i = 0; btnUIItem != null && i < btnUIItem.Length; i++)
        {
            btnUIItem[i].enabled = true;
        }
    }

    private bool EventActive;

    private bool SelectMap;

    /// <summary>
    /// Runs every frame, so the hand follows the target button's current position, for example
    /// while the map area scrolls.
    /// </summary>
    private void LateUpdate()
    {
        if (SelectLevelTutor && LevelTutor != null)
        {
            if (SelectMap == false)
            {
                BtnStart.enabled = false;

                // Index 2 uses the flipped hand on the map's left; other indices use the normal
                // hand on the right, and the unused hand is hidden.
                if (r == 2)
                {
                    hand2d.SetActive(false);
                }
                else
                {
                    hand2dFlip.SetActive(false);
                }

                if (r == 2)
                {
                    offset.x = -1.5f;
                    offset.y = -0.41f;
                    offset.z = 0;
                    MoveHandFlip(LevelTutor.CurButton(0).transform, offset, Vector3.forward * 133);
                    hand2dFlip.SetActive(true);
                }
                else
                {
                    offset.x = 1.5195f;
                    offset.y = 0.47906f;
                    offset.z = 0;
                    MoveHand(LevelTutor.CurButton(0).transform, offset, Vector3.forward * 95);
                    hand2d.SetActive(true);
                }

                // Re-enabled every frame, so this map's button stays pressable while the tutorial
                // runs.
                LevelTutor.CurButton(0).enabled = true;
            }
            else
            {
                BtnStart.enabled = true;

                hand2d.SetActive(false);

                offset.x = -1.845f;
                offset.y = 0.7f;
                offset.z = 0;
                MoveHandFlip(BtnStart.transform, offset, Vector3.forward * 82);
                hand2dFlip.SetActive(true);

                LevelTutor.CurButton(0).enabled = true;
            }
        }

        // While AppStore or Gifts is open, only the hand meshes' renderers are turned off; which
        // hand shows is still decided by SetActive above.
        if (AppStore.activeSelf || Gifts.activeSelf)
        {
            if (hand2d.GetComponent<MeshRenderer>().enabled)
            {
                hand2d.GetComponent<MeshRenderer>().enabled = false;
            }

            if (hand2dFlip.GetComponent<MeshRenderer>().enabled)
            {
                hand2dFlip.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else
        {
            if (hand2d.GetComponent<MeshRenderer>().enabled == false)
            {
                hand2d.GetComponent<MeshRenderer>().enabled = true;
            }

            if (hand2dFlip.GetComponent<MeshRenderer>().enabled == false)
            {
                hand2dFlip.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }
}
