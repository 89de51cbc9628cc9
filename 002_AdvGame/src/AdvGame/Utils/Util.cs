/*
 * Shared UI helpers: an extension that times an action, and a converter that turns a Reward into
 * the text, icon, sprite and amount used to display it. GetRewardContext looks up hero, resource
 * or item templates by the reward's Param1 and formats Param2 as the amount. It fills only the
 * fields that make sense for each reward type, and returns an empty context for types it does not
 * handle.
 */
using System;
using System.Diagnostics;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;
using UnityEngine;

namespace AdvGame.Utils
{
    public static class Util
    {
        private static string baseFolder = FContent.PATH_UI + "成员列表/";
        public static Vector2 ItemIconScale = new Vector2(0.67f, 0.67f);

        /// <summary>
        /// Returns the elapsed milliseconds as a string. If the action throws, the exception
        /// message is returned in place of a time and the exception is not rethrown.
        /// </summary>
        public static string TimeAction(this Action action)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                action();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            stopwatch.Stop();
            return stopwatch.ElapsedMilliseconds.ToString();
        }

        internal static RewardContext GetRewardContext(Reward reward, FrmBase frm)
        {
            var result = new RewardContext();
            switch (reward.Type)
            {
                case RewardEventType.Hero:
                    // First throws when no hero template has the id in Param1.
                    var heroT = Templates.Heros.First(o => o.Id == reward.Param1);
                    result.FullText = heroT.Name;
                    result.Sprite = FSprite.CreateSpriteByID(heroT.IconId, frm);
                    // Gold splash is shown only for the SplashGold quality.
                    result.Sprite.IsSplashGold = heroT.QualityType == QualityType.SplashGold;
                    string resoursePNGFilePath = HeroViewExtend.GetQualityTypePng(heroT.QualityType);
                    result.Icon = FContent.LoadImage(baseFolder + resoursePNGFilePath);
                    // A hero reward always counts as one; Name is not set for heroes.
                    result.Num = "1";
                    break;
                case RewardEventType.Exp:
                    result.FullText = DogSE.Library.Util.Lang.TransFormat("{0} 经验", reward.Param2);
                    var t = Templates.GetResouceTemplate(15);
                    result.Num = reward.Param2.ToString();
                    result.Icon = FContent.LoadIcon(t.IconId, IconType.Normal);
                    break;

                case RewardEventType.Property:

                    // Param1 selects the resource template and Param2 is the amount, so Param2 3
                    // for a resource named Wood gives "+3 Wood".
                    var resTemp = Templates.GetResouceTemplate(reward.Param1);
                    result.Icon = FContent.LoadIcon(resTemp.IconId, IconType.Normal);
                    result.FullText = string.Format("+{0} {1}", reward.Param2, resTemp.Name);
                    result.Name = resTemp.Name;
                    result.Num = reward.Param2.ToString();
                    break;
                case RewardEventType.Item:

                    // An unknown item id leaves the context empty instead of throwing.
                    var itemTemp = Templates.Items.FirstOrDefault(o => o.Id == reward.Param1);
                    if (itemTemp != null)
                    {
                        var icon = FContent.LoadIcon(itemTemp.IconId, IconType.Normal);
                        string strText = string.Format("{0} {1}", itemTemp.Name, reward.Param2);
                        result.FullText = strText;
                        result.Name = itemTemp.Name;
                        result.Num = reward.Param2.ToString();
                        result.Icon = icon;
                    }
                    break;
            }



            return result;
        }

    }
    /// <summary>
    /// A plain result holder. Sprite is set only for heroes and Name only for property and item
    /// rewards, so callers must allow for null fields.
    /// </summary>
    class RewardContext
    {
        public string FullText;
        public FImage Icon;
        public FSprite Sprite;
        public string Name;
        public string Num;
    }
}
