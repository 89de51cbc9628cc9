/*
 * A reward tile made of a background panel, an icon, and a count text over a shadow strip, all
 * held in a SubComponentManager that this component updates and draws. The constructor builds the
 * children through Init. SetDate then fills the icon and count from a ViewReward, choosing where
 * the icon comes from by reward type, and right-aligns the count.
 */
using System;
using System.Linq;
using AdvGame.FScene.Graphics;
using UnityEngine;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Recharges
{
    class CRewardItem : ComponentBase
    {
        /// <summary>
        /// Folder for the tile's panel and shadow images, under FContent.PATH_UI.
        /// </summary>
        private static readonly string BaseFolder = FScene.Content.FContent.PATH_UI + "首充奖励/";

        private readonly SubComponentManager components;
        private CTextArea txtNum;
        private CImage imgIcon;
        private CImage imgNumBG;

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }


        public CRewardItem(FrmBase parent)
            : base(parent)
        {
            // The manager must exist before Init runs, since Init adds every child through
            // AddChild.
            this.components = new SubComponentManager(this);

            this.Init();
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
            // Children update before the base component does.
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // The base draws first, then the children on top of it.
            base.OnDraw(g);
            this.components.Draw(g);
        }

        private void Init()
        {
            // The background panel at 0,0 is added first, ahead of the icon and count.
            this.AddChild(ProgressBarExtend.CreateImage2(this.Parent, BaseFolder + "small panel.png", 0, 0, 0));

            this.imgIcon = new CImage(this.Parent);
            this.imgIcon.SetXY(8, 9);
            // The icon is drawn at 80% scale.
            this.imgIcon.Scale = new Vector2(0.8f, 0.8f);
            this.imgIcon.LayerDepth = 1;
            this.AddChild(this.imgIcon);

            this.imgNumBG = ProgressBarExtend.CreateImage2(this.Parent, BaseFolder + "shadow.png", 8, 74, 2);
            this.AddChild(this.imgNumBG);
            this.txtNum = ProgressBarExtend.CreateTextArea(this.Parent, 0, 0, 2);
            this.AddChild(this.txtNum);
        }

        public void SetDate(ViewReward reward)
        {
            // Item rewards look up the item template by Param1 and show Param2 as the count. If no
            // template has that id, the icon and text keep whatever they held before.
            if (reward.Type == RewardEventType.Item)
            {
                var item = Templates.Items.FirstOrDefault(o => o.Id == reward.Param1);
                if (item != null)
                {
                    var img = FContent.LoadIcon(item.IconId);
                    this.imgIcon.Image = img;
                    this.txtNum.Text = "+" + reward.Param2;
                }
            }
            else if (reward.Type == RewardEventType.Icon)
            {
                // For an icon reward, Param1 is passed straight to LoadIcon as the icon id rather than
                // looked up in a template.
                var img = FContent.LoadIcon(reward.Param1);
                this.imgIcon.Image = img;
                this.txtNum.Text = "+" + reward.Param2;
            }
            else
            {
                // Any other type treats Param1 as a resource template id.
                var img = FContent.LoadIcon(Templates.GetResouceTemplate(reward.Param1).IconId);
                this.imgIcon.Image = img;
                // Counts above 10000 are shown in units of ten thousand using integer division, so
                // 25000 becomes 2. Exactly 10000 takes the else branch and shows "+10000".
                if (reward.Param2 > 10000)
                    this.txtNum.Text = "+" + "{0}万".TransFormat(reward.Param2 / 10000);
                else
                    this.txtNum.Text = "+" + reward.Param2;
            }
            // Alignment runs after every branch has assigned the text.
            this.txtNum.SetAlignRight(96, 72);
        }







    }
}
