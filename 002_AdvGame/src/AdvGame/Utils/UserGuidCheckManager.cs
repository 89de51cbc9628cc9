/*
 * Keeps an ordered list of guide checks, each made of a UserGuidTypes value, a predicate and an
 * optional callback; Check returns the template for the first one that fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.UserGuids;

namespace AdvGame.Utils
{
    class UserGuidCheckManager
    {
        private readonly List<CheckItem> list = new List<CheckItem>();

        public void Append(UserGuidTypes type, Func<bool> fun, Action onTouch = null)
        {
            var item = new CheckItem()
            {
                Type = type,
                CheckFun = fun,
                OnTouch = onTouch
            };
            list.Add(item);
        }

        public UserGuidTemplate Check()
        {
            foreach (var item in this.list)
            {
                // The predicate runs only when the player-side CheckUserGuid passes. Items are
                // tried in Append order, so with duplicate types the earlier one wins.
                if (GameCenter.Controller.Player.CheckUserGuid(item.Type) && item.CheckFun())
                {
                    var template = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == item.Type);
                    // If no template of that type exists, the item is skipped and the search goes
                    // on. OnTouch runs only for the returned item, and null comes back when
                    // nothing matches.
                    if (template != null)
                    {
                        if (item.OnTouch != null)
                        {
                            item.OnTouch();
                        }
                        return template;
                    }
                }
            }

            return null;
        }

        private class CheckItem
        {
            public Func<bool> CheckFun;
            public UserGuidTypes Type;
            public Action OnTouch;
        }
    }
}
