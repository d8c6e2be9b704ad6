/*
 * Scripts the train scene. The train and both enemy groups start frozen, and trigger volumes call
 * MoveTrain to slide the train along its local Z axis; each action string starts a chain of timed
 * coroutines. Defeating group 0 completes an objective whose event drives the train away, blows up
 * the barrel and opens stopper0. The action1 path activates group 1, moves the train on and drops
 * the ramps, then unfreezes group 1 and opens stopper1.
 */
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using Mivezo.Game;
using Mivezo.Game.Environment;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Enemy;
using Mivezo.UI.Popup;
using System.Collections;
using UnityEngine;

namespace Mivezo.Scene.Game
{
    [CytaVan.Scene.SceneName("6_1_Train", "", false, false)]
    public class Train_6_1 : MivezoSceneController
    {
        public GameObject train;
        public GameObject stopper0;
        /// <summary>
        /// Objective whose completion event starts the train's departure once group 0 has fallen.
        /// </summary>
        [SerializeField]
        private ObjectiveTarget enemyGroup0_Defeted;
        public GameObject[] mobsGroup0;
        [SerializeField]
        private SphereCollider[] viewAreaGroup0;

        public GameObject crane;

        public GameObject barrel;

        public GameObject explosionSpot;

        public GameObject group1;

        public GameObject[] mobsGroup1;
        [SerializeField]
        private SphereCollider[] viewAreaGroup1;

        public float pandusDownSpeed;
        public Transform pandusTrain1_0;
        public Transform pandusTrain1_1;
        public Transform pandusTrain2_0;

        public Transform pandusTrain2_1;

        /// <summary>
        /// Local Z at which Start places the train, before any trigger moves it.
        /// </summary>
        public float trainStartPosition = -45;

        public GameObject stopper1;

        void Start()
        {
            train.transform.localPosition = new Vector3(train.transform.localPosition.x, train.transform.localPosition.y, trainStartPosition);
            // Both groups stay unable to move until the coroutines below set CanMove back to true.
            foreach (var mob in mobsGroup0)
                mob.GetComponent<SentinelController>().MyBehavior.CanMove = false;
            foreach (var mob in mobsGroup1)
                mob.GetComponent<SentinelController>().MyBehavior.CanMove = false;
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportAchievment("ACHIEVEMENT_ID_TRAIN_6_1");
            crane.GetComponent<Animation>().Play("Idle_not_lowered");
        }

        /// <summary>
        /// Only the Z coordinate is tweened, to point over duration seconds. The action must equal
        /// "action0" or "action1" exactly to start a sequence; any other value just moves the
        /// train.
        /// </summary>
        public void MoveTrain(float point, float duration, string action)
        {
            train.transform.DOLocalMoveZ(point, duration);

            if (action == "none")
                return;
            if (action == "action0")
                StartCoroutine(CraneLowerign());
            if (action == "action1")
                StartCoroutine(Group1_Enable());



        }

        IEnumerator CraneLowerign()
        {
            // Widens each group-0 view sphere to radius 30 at once, 4.5 s before the crane lowers,
            // and skips empty slots.
            for (int i = 0; i < viewAreaGroup0.Length; i++)
                if (viewAreaGroup0[i] != null)
                    viewAreaGroup0[i].radius = 30;


            yield return new WaitForSeconds(4.5f);
            crane.GetComponent<Animation>().Play("lowering");
            StartCoroutine(EnableGroup0());

        }

        IEnumerator EnableGroup0()
        {
            yield return new WaitForSeconds(1);
            // Starts at index 1, so mobsGroup0[0] keeps CanMove false here.
            for (int i = 1; i < mobsGroup0.Length; i++)
                if (mobsGroup0[i] != null)
                    mobsGroup0[i].GetComponent<SentinelController>().MyBehavior.CanMove = true;

        }

        void OnEnable()
        {
            // Paired with the removal in OnDisable, so the handler is attached only while the
            // component is enabled.
            enemyGroup0_Defeted.OnObjectiveCompleteEvent += EnemyGroup0_Defeted;
        }

        void OnDisable()
        {
            enemyGroup0_Defeted.OnObjectiveCompleteEvent -= EnemyGroup0_Defeted;
        }

        void EnemyGroup0_Defeted()
        {
            StartCoroutine(MoveTrainBack0());
        }

        IEnumerator MoveTrainBack0()
        {
            // Timeline from the event: the move to Z 87 starts at 0.1 s and takes 0.8 s.
            // BarrelExplose waits those same 0.8 s, so the explosion lands at 0.9 s, and the
            // return to Z 50 starts at 1.4 s and ends at 11.4 s.
            yield return new WaitForSeconds(.1f);
            MoveTrain(87, .8f, "none");
            StartCoroutine(BarrelExplose());
            crane.GetComponent<Animation>().Play("turn");
            barrel.GetComponent<Animation>().Play("BarrelAnimation");
            stopper0.SetActive(false);
        }

        IEnumerator BarrelExplose()
        {
            yield return new WaitForSeconds(.8f);
            // Deals 10 damage with no source object.
            barrel.GetComponent<ExplosionEnvironmentController>().OnDamage(10, null);
            explosionSpot.SetActive(true);
            StartCoroutine(MoveTrainBack1());
        }

        IEnumerator MoveTrainBack1()
        {
            yield return new WaitForSeconds(.5f);
            MoveTrain(50, 10, "none");


        }

        IEnumerator Group1_Enable()
        {
            group1.SetActive(true);


            // The zero-second wait defers the next two coroutines until after group1 has been
            // activated.
            yield return new WaitForSeconds(0f);
            StartCoroutine(MoveTrainBack2());
            StartCoroutine(viewAreaGroup1_Eneble());

        }
        IEnumerator viewAreaGroup1_Eneble()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < viewAreaGroup1.Length; i++)
                if (viewAreaGroup1[i] != null)
                    viewAreaGroup1[i].radius = 30;
        }
        /// <summary>
        /// Timeline from action1: the train moves to Z 156.4 at 10 s over 3 s, the ramps start
        /// turning at 12 s while the train is still moving, and group 1 is freed at 14 s.
        /// </summary>
        IEnumerator MoveTrainBack2()
        {
            yield return new WaitForSeconds(10);
            MoveTrain(156.4f, 3, "none");
            StartCoroutine(PandusDrop());
        }

        IEnumerator PandusDrop()
        {
            yield return new WaitForSeconds(2);
            // pandusDownSpeed is passed as the tween duration in seconds. The train-1 ramps end at
            // yaw 180 and the train-2 ramps at yaw 0, all tilted to 90 on X.
            pandusTrain1_0.DOLocalRotate(new Vector3(90, 180, 0), pandusDownSpeed);
            pandusTrain1_1.DOLocalRotate(new Vector3(90, 180, 0), pandusDownSpeed);
            pandusTrain2_0.DOLocalRotate(new Vector3(90, 0, 0), pandusDownSpeed);
            pandusTrain2_1.DOLocalRotate(new Vector3(90, 0, 0), pandusDownSpeed);
            StartCoroutine(EnablePathfinding_Group1());
        }
        IEnumerator EnablePathfinding_Group1()
        {
            yield return new WaitForSeconds(2);
            for (int i = 0; i < mobsGroup1.Length; i++)
                if (mobsGroup1[i] != null)
                    mobsGroup1[i].GetComponent<SentinelController>().MyBehavior.CanMove = true;
            stopper1.SetActive(false);
        }




    }
}
