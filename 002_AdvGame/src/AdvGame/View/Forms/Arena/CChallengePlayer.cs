/*
 * A zooming button card that shows one arena opponent. Bind stores the FightTarget in Tag and
 * swaps the background between the won and not-yet-challenged images. It also shows the win text,
 * name and power, and replaces the portrait sprite. Won cards update only their children, skipping
 * the base button update. Tremble runs a short scale tween on the card.
 */
using DogSE.Library.Util;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Item;
using System;
using System.Collections.Generic;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Arena
{
    internal class CChallengePlayer : CButtomZoom2
    {
        /// <summary>
        /// Copied from the target in Bind; OnUpdate uses it to choose which update path runs.
        /// </summary>
        private bool isWin;
        readonly string basePath = FContent.PATH_UI + "竞技场2/";
        readonly Color fontColor = new Color(72 / 255f, 62 / 255f, 30 / 255f); 
        CImage winTxt;
        CImage imgHP;
        FSprite m_sprite;
        FImage m_imgCharacterBackgroundWin;
        FImage m_imgCharacterBackgroundNotChallenge;
        private CTextArea labName;
        private CTextArea labHP;
        private ScaleHelper scaleHelper = new ScaleHelper();

        public CChallengePlayer(FrmBase parent,FImage normal , int layerDepth = 0)
            : base(parent, normal, null, layerDepth)
        {
            Init();
            // Pressing does not scale the card, and its maximum scale rate is 1.
            InitZoomInfo();
        }

        private void InitZoomInfo()
        {
            this.IsPressScale = false;
            this.MaxScaleRate = 1f;
        }

        void CChallengePlayer_Click(object sender, EventArgs e)
        {
            // The sender must be a card whose Tag was set by Bind, or the casts throw; targets
            // already won are not challenged again.
            var target = (FightTarget)((CChallengePlayer)sender).Tag;
            if (!target.IsWin)
            {
                GameCenter.Controller.Arena.Challenge(target.PlayerId);
            }
        }

        private void Init()
        {
            m_imgCharacterBackgroundWin = FContent.LoadImage(basePath + "竞技场-挑战成功-1280.png");
            m_imgCharacterBackgroundNotChallenge = FContent.LoadImage(basePath + "竞技场-未挑战1280.png");
            {
                labName = ProgressBarExtend.CreateTextArea(Parent, 134, 34, 110);
                labName.FontColor = fontColor;
                AddChild(labName);
            }
            {
                imgHP = ProgressBarExtend.CreateImage2(Parent, basePath + "战力.png", 132, 66, 0);
                imgHP.Scale = new UnityEngine.Vector2(0.75f, 0.75f);
                AddChild(imgHP);
                labHP = ProgressBarExtend.CreateTextArea(Parent, 172, 76, 110);
                labHP.FontColor = fontColor;
                AddChild(labHP);
            }
            FImage imgWinTxt = FContent.LoadImage(basePath + "竞技场-挑战成功-文字.png");
            winTxt = ProgressBarExtend.CreateImage(Parent, imgWinTxt, 360, 36, 0);
            AddChild(winTxt);
        }

        public void Tremble()
        {
            // Tweens the current scale from 0.95 to 1.05 with the named easing, then sets it back
            // to 1 when the tween completes.
            TweenLite.To(0.95f, 1.05f, 266.66666f, Linear.FirstMinScaleNextMaxScale, (o) =>
            {
                m_currentScale = o;
            }, () =>
            {
                m_currentScale = 1f;
            });
        }

        protected override void OnUpdate(int milliseconds)
        {
            // A won card updates only its child components and skips base.OnUpdate.
            if (isWin)
                this.Components.Update(milliseconds);
            else
                base.OnUpdate(milliseconds);
        }

        public void Bind(FightTarget target)
        {
            this.Tag = target;
            // m_normal is the background image passed to the base, so rebinding switches it
            // between the two preloaded images.
            this.m_normal = target.IsWin ? m_imgCharacterBackgroundWin : m_imgCharacterBackgroundNotChallenge;
            winTxt.IsVisval = target.IsWin;
            isWin = target.IsWin;
            labName.Text = target.PlayerName;
            labHP.Text = Lang.TransFormat("战力 {0}", target.HP);
            // The previous portrait is removed first, so binding again replaces the sprite instead
            // of stacking a second one.
            if (m_sprite != null)
            {
                Components.Remove(m_sprite);
            }
            m_sprite = FSprite.CreateSpriteByID(target.IconId, Parent);
            m_sprite.SetXY(70, 100);
            AddChild(m_sprite);
        }

        public CImage WinImg { get { return winTxt; } }

        public float SceenX
        {
            get;
            set;
        }

        public float SceenY
        {
            get;
            set;
        }
    }
}
