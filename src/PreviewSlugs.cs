/*
 * Cutscene that previews a chosen slug. Eli, with player control disabled, repeatedly fires the
 * selected slug type at one of two sentinels while a black plane fades along a curve and a
 * detector object trails the fired slug. Attack starts the timed loop, and Update fires every
 * fireRate seconds and moves the detector. The MissionStatisticsController fire event catches each
 * launched slug, plays the camera animation and resets the targets. StopElliFire ends the loop and
 * restores the camera, detector, plane and sentinels. The sentController array must hold at least
 * two entries, because indices 0 and 1 are used directly.
 */
using System;
using Mivezo.Configuration;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Units.Slugs;
using Mivezo.Scene;
using Mivezo.UI.Game;
using UnityEngine;
using System.Linq;
using CytaVan.Core;
using DG.Tweening;

public class PreviewSlugs : MivezoCutScene
{
    [SerializeField] private Renderer blackPlane;
    [SerializeField] private AnimationCurve blackCurve;

    private float _time;
    private float timeOffset;

    private Animation _cameraAnimation;

    public EliController _eliController;

    [SerializeField]
    private SentinelController[] sentController;

    private Vector3 mobStartTmp0;
    private Vector3 mobStartTmp1;

    private Mivezo.Domain.Game.Units.Humanoid _eliModel;

    [SerializeField] private GameObject previewCamera;
    [SerializeField] private GameObject detector;

    private Vector3 detectorStartPos;
    private Vector3 detectorStartRot;

    public float smoothTime = 0.3f;

    private GameObject firedSlug;
    private CrystalidSlugController crystalidSlugController;
    private TazerlingSlugController tazerlingSlugController;

    private float xVelocity = 0f;
    private float yVelocity = 0f;
    private float zVelocity = 0f;

    private bool timerEnable = false;
    public float fireRate = 9f;
    private float nextFire = 0f;
    private SlugType _type = SlugType.Infurnus;

    [SerializeField] private float crystalidThresherDistance = 22f;

    /// <summary>
    /// Setting the type adds a level-1 slug of that type to Eli's model when the model has none.
    /// Because _eliModel is assigned in Start, the setter depends on Start having run, and Start
    /// clears the model's slugs.
    /// </summary>
    public SlugType Type
    {
        set
        {
            _type = value;
            if (!_eliModel.Slugs.Keys.Contains(_type))
            {
                _eliModel.AddSlug(new Mivezo.Domain.Game.Units.Slugs.Slug(_type, 1));
            }
        }
    }

    bool followSlug = true;

    /// <summary>
    /// Subscribes to Eli's fire notifications while enabled; the disable hook unsubscribes only if
    /// the statistics controller instance still exists.
    /// </summary>
    protected override void _OnEnable()
    {
        base._OnEnable();
        MonoSingleton<MissionStatisticsController>.Instance.OnEliFireEvent += OnEliFire;
    }

    protected override void _OnDisable()
    {
        base._OnDisable();

        if(MonoSingleton<MissionStatisticsController>.Instance != null)
        {
            MonoSingleton<MissionStatisticsController>.Instance.OnEliFireEvent -= OnEliFire;
        }
    }

    private void SlugChanged(SlugType type)
    {
        Type = type;
    }

    private void Start()
    {
        _eliController.DisableControl(this.GetType());
        _eliModel = _eliController.Model as Mivezo.Domain.Game.Units.Humanoid;
        _cameraAnimation = previewCamera.GetComponent<Animation>();
        detectorStartPos = detector.transform.position;
        // Stores the preview camera's rotation, not the detector's, under detectorStartRot;
        // StopElliFire restores it to the camera.
        detectorStartRot = previewCamera.transform.eulerAngles;
        _eliModel.Slugs.Clear();

        mobStartTmp0 = sentController[0].transform.position;
        mobStartTmp1 = sentController[1].transform.position;
    }

    public void Attack()
    {
        timerEnable = true;
        // The Time.time value at start becomes the zero point of the fade curve evaluated in
        // Update.
        timeOffset = Time.time;
    }

    private void StartAttackSlug()
    {
        print("RUN ATTACK");
        // The integer overload of Random.Range excludes its maximum, so the target index is 0 or
        // 1.
        int randomCast = Mathf.RoundToInt(UnityEngine.Random.Range(0, 2));
        if (sentController[randomCast] != null)
        {
            _eliController.AttackTarget = sentController[randomCast].transform;
            _eliController.SetCanAttack(true);
            _eliController.Animator.speed = 2f;
            _eliModel.Clear(Time.time);
            _eliController.OnUseSlug(_type);
        }
    }

    private void OnEliFire(SlugType sltype)
    {
        // Takes the first entry of Eli's released slugs as the one the detector will follow.
        firedSlug = _eliController.RealisedSlugs[0].gameObject;

        // For the Crystalid and Thresher families, the slug's second Distance value is overridden
        // with crystalidThresherDistance (22 by default).
        if (_type == SlugType.Crystalid || _type == SlugType.CrystalidGhoul || _type == SlugType.Thresher ||
            _type == SlugType.ThresherGhoul)
        {
            firedSlug.GetComponent<CrystalidSlugController>().Distance[1] = crystalidThresherDistance;
        }

        followSlug = true;

        _cameraAnimation.Play("Center_animation");

        _eliController.SetCanAttack(false);
        _eliController.SetAttackTarget(null);
        _eliController.Animator.speed = 1f;
        EffectStop();

        foreach (SentinelController sent in sentController)
        {
            // Targets are refilled after every shot, so each volley starts against full health
            // bars.
            sent.Model.Health = sent.Model.MaxHealth;
            sent.gameObject.GetComponentInChildren<CytaVan.UI.ProgressBarController>().Progress = sent.Model.Health / sent.Model.MaxHealth;
        }
    }

    public void StopElliFire()
    {
        print("STOP ATTACK");
        timerEnable = false;
        nextFire = 0;

        if (firedSlug != null)
        {
            Destroy(firedSlug);
        }

        detector.transform.position = detectorStartPos;
        _cameraAnimation.Stop();
        previewCamera.transform.eulerAngles = detectorStartRot;
        blackPlane.material.color = new Vector4(0f, 0f, 0f, 1f);
        EffectStop();
    }

    private void EffectStop()
    {
        foreach (SentinelController s in sentController)
        {
            UnitEffect[] uniteff = s.GetComponents<UnitEffect>();
            foreach (UnitEffect effect in uniteff)
            {
                effect.Finish(true);
            }
        }

        UnitEffect[] unitAppControllEff = MonoSingleton<Mivezo.App.AppController>.Instance.gameObject
            .GetComponents<UnitEffect>();
        foreach (UnitEffect effect in unitAppControllEff)
        {
            effect.Finish(true);
        }

        UnitEffect[] unitEliEff = _eliController.GetComponents<UnitEffect>();
        foreach (UnitEffect effect in unitEliEff)
        {
            effect.Finish(true);
        }

        // Each sentinel is converted back to an enemy, ordered back to its recorded start, and
        // placed one unit along z from that start.
        sentController[0].MyBehavior.ConvertToEnemy();
        sentController[0].MoveTo(mobStartTmp0);
        sentController[0].transform.position = mobStartTmp0 + new Vector3(0, 0, 1);

        sentController[1].MyBehavior.ConvertToEnemy();
        sentController[1].MoveTo(mobStartTmp1);
        sentController[1].transform.position = mobStartTmp1 + new Vector3(0, 0, 1);
    }

    private void Update()
    {
        if (timerEnable)
        {
            _time = Time.time - timeOffset;
            blackPlane.material.color = new Vector4(0f, 0f, 0f, blackCurve.Evaluate(_time));

            // Because nextFire starts at 0, the first shot happens on the first Update after
            // Attack; later shots follow every fireRate seconds (9 by default).
            if (Time.time > nextFire)
            {
                StartAttackSlug();
                nextFire = Time.time + fireRate;
            }
        }

        if (firedSlug != null && followSlug)
        {
            // Each axis is smoothed separately with its own velocity field over smoothTime, and
            // the z target sits one unit beyond the slug.
            float newPosition = Mathf.SmoothDamp(detector.transform.position.x, firedSlug.transform.position.x, ref xVelocity, smoothTime);
            float newPositionY = Mathf.SmoothDamp(detector.transform.position.y, firedSlug.transform.position.y, ref yVelocity, smoothTime);
            float newPositionZ = Mathf.SmoothDamp(detector.transform.position.z, firedSlug.transform.position.z + 1, ref zVelocity, smoothTime);
            detector.transform.position = new Vector3(newPosition, newPositionY, newPositionZ);
        }
    }
}
