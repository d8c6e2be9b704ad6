using System.Collections.Generic;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using UnityEngine;

namespace Mivezo.UI.Shops
{
    /// <summary>
    /// The shop's slugs tab: the slugs of one category (attack, defence or special) at a time, the
    /// selected one detailed in the facade.
    /// </summary>
    public class SlugsTabController : ShopItemsTabController
    {
        public enum Category
        {
            Attack,
            Defence,
            Special
        }

        [SerializeField]
        private SlugItemFacade _facade;

        private Category _category = Category.Attack;

        public Category CurrentCategory
        {
            get { return _category; }
            set { _category = value; }
        }

        protected override ItemFacade Facade
        {
            get { return _facade; }
        }

        /// <summary>
        /// The category of the shop model that lists a slug of that kind (attack when none does).
        /// </summary>
        public static Category CategoryOf(ShopModel model, SlugType type)
        {
            if (model.DefenceSlugs.Exists(item => item.Type == type))
            {
                return Category.Defence;
            }

            if (model.SpecialSlugs.Exists(item => item.Type == type))
            {
                return Category.Special;
            }

            return Category.Attack;
        }

        protected override List<ShopItemController> CreateItems(ShopModel model, Transform parent)
        {
            List<SlugItem> slugs;
            switch (_category)
            {
                case Category.Defence:
                    slugs = model.DefenceSlugs;
                    break;
                case Category.Special:
                    slugs = model.SpecialSlugs;
                    break;
                default:
                    slugs = model.AttackSlugs;
                    break;
            }

            List<ShopItemController> items = new List<ShopItemController>();
            foreach (SlugItem item in slugs)
            {
                items.Add(ShopItemController.Create<SlugsItemController>(item, parent));
            }
            return items;
        }

        protected override object ItemValueOf(object item)
        {
            return ((SlugItem)item).Type;
        }

        /// <summary>
        /// Lists the slugs of the category now set, from the top of the list.
        /// </summary>
        public override void UpdateCategory()
        {
            View.LastScrollValue = Vector2.zero;
            View.ShopItemsScrollScontroller.Controller.FastGoto(Vector2.zero);
            ApplyModel(_tabModel);
        }
    }
}
