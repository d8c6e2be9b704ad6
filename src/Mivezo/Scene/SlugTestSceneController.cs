/*
 * Test scene for firing slugs at one enemy. An IMGUI column lists slug types as buttons, and
 * pressing one spawns that slug's prefab at the spawn point, aimed at the enemy. The spawned slug
 * is put on the ally slug layer and given a level-3 Slug model. It also gets an ally strategy that
 * targets the enemy, neutral and passive layers.
 */
using Mivezo.Configuration;
using Mivezo.Game;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Slugs;
using Mivezo.UI.Game;
using UnityEngine;
using Mivezo.Domain.Game.Units.Slugs;
using Slug = Mivezo.Domain.Game.Units.Slugs.Slug;
using Mivezo.App;
using CytaVan.Core;

namespace Mivezo.Scene
{
    public class SlugTestSceneController : CytaVan.Scene.SceneController
    {
        [SerializeField] private Transform _spawnPoint;
        [SerializeField] private HumanoidController _enemyController;

        private HumanoidController _humanoidController;

        protected override void OnLoaded()
        {
            base.OnLoaded();            
        }

        private void OnGUI()
        {
             // OnGUI can run more than once per frame, and each call adds 20 to the enemy's
             // health.
             _enemyController.Model.Health += 20;

            float buttonWidth = 120;
            float buttonHeight = 30;
            float offset = 5;

            // Draws one button per SlugType from Infurnus up to integer value 44, starting at y =
            // 5, with each button 35 units below the previous one (30 height plus a 5 gap).
            for (SlugType i = SlugType.Infurnus; (int)i < 45; ++i)
            {
                if (GUI.Button(new Rect(5, offset, buttonWidth, buttonHeight), i.ToString()))
                {
                    OnFire(i);
                }
                offset += buttonHeight + 5;
            }
        }

        private void OnFire(SlugType slugType)
        {
            HitMarker _hitMarker = _enemyController.GetComponent<HitMarker>();
            Vector3 targetPosition = _enemyController.transform.position + Vector3.up * 0.5f;
            // Without a HitMarker, the aim point is half a unit above the enemy's origin; with
            // one, a random marker position is used instead.
            if (_hitMarker != null)
            {
                targetPosition = _hitMarker.GetRandomMarker().position;
            }

            Vector3 vestor = (targetPosition - _spawnPoint.position).normalized;

            
            Quaternion quaternion = Quaternion.LookRotation(vestor);

            GameObject slugPrefab = GameFactory.GetSlugPrefab(slugType);
            GameObject g = Instantiate(slugPrefab, _spawnPoint.position, quaternion) as GameObject;
            g.layer = LayerMask.NameToLayer("AllySlugLayer");
            SlugController slug = g.GetComponent<SlugController>();
            slug.SetVelocity(vestor.normalized);
            slug.SetSlug(new Slug(slugType, 3));

            int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
            int neutralLayer = LayerMask.NameToLayer("NeutralLayer");
            int passiveLayer = LayerMask.NameToLayer("PassiveLayer");

            slug.SetStrategy(new AllySlugStrategy(slug, new int[] { enemyLayer, neutralLayer, passiveLayer }));
            slug.Parent = _humanoidController;
        }


    }

}
