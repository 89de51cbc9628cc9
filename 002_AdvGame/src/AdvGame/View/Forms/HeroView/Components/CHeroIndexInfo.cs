/*
 * A hero summary card: the constructor lays out a fixed set of child images and text areas, and
 * BindHero fills them from one Hero and can be called again to show another hero. Every child goes
 * into one SubComponentManager, and OnDraw and OnUpdate pass straight to it. The hero icon sprite
 * is the only child that BindHero swaps on each call.
 */
using System;
using UnityEngine;
using AdvGame.FScene;
using Adventure.Client.Utils;
using Adventure.Client.Entity.Hero;
using AdvGame.View.Components;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Common;

namespace AdvGame.View.Forms.HeroView.Components
{
    class CHeroIndexInfo : ComponentBase
    {
        /// <summary>
        /// Every image this card loads uses this folder as its prefix.
        /// </summary>
        string baseFolder = FContent.PATH_UI + "调整位置/";
        SubComponentManager components;
        CImage imgColor;
        CImage imgIndexBG;
        CImage imgIsWork;
        CTextArea labName;
        CTextArea labLevel;
        CTextArea labHP;
        CCenterTextArea labIndex;
        /// <summary>
        /// The byte values 0x58, 0x4e and 0x2a are divided by 255 because Unity's Color takes
        /// channels from 0 to 1. The name, level and power labels share this colour.
        /// </summary>
        Color fontColor = new Color(0x58 / 255f, 0x4e / 255f, 0x2a / 255f);
        public CHeroIndexInfo(FrmBase parent)
            : base(parent)
        {
            // The manager must exist before InitComponent runs, because AddChild writes into it.
            components = new SubComponentManager(this);
            InitComponent();
        }
        void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }
        void InitComponent()
        {
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "panel.png", 0, 0, 0));
            imgColor = new CImage(this.Parent);
            imgColor.SetXY(19f,14f);
            AddChild(imgColor);
            labName = ProgressBarExtend.CreateTextArea(Parent, 130, 22, 110);
            labName.FontColor = fontColor;
            AddChild(labName);
            labLevel = ProgressBarExtend.CreateTextArea(Parent, 130, 58, 110);
            labLevel.FontColor = fontColor;
            AddChild(labLevel);
            labHP = ProgressBarExtend.CreateTextArea(Parent, 130, 86, 110);
            labHP.FontColor = fontColor;
            AddChild(labHP);
            FImage bg = FContent.LoadImage(baseFolder + "numberpanel.png");
            imgIndexBG = ProgressBarExtend.CreateImage(Parent, bg, -15, -14, 0);
            AddChild(imgIndexBG);
            // The index label is placed from imgIndexBG's position as it is at construction. With
            // the background at (-15, -14), the label lands at (12, 7).
            labIndex = new CCenterTextArea(Parent, 110);
            labIndex.X = imgIndexBG.X + 27;
            labIndex.Y = imgIndexBG.Y + 21;
            AddChild(labIndex);
            imgIsWork = ProgressBarExtend.CreateImage2(Parent, baseFolder + "出战中text.png", 280,20,0);
            AddChild(imgIsWork);
        }
        public Hero Hero { get; private set; }
        /// <summary>
        /// Each call overwrites every label, the quality frame, the icon sprite and the visibility
        /// of imgIsWork, so nothing from the previously bound hero is left on screen.
        /// </summary>
        public void BindHero(Hero hero)
        {
            this.Hero = hero;
            labName.Text = hero.Name;
            labLevel.Text = DogSE.Library.Util.Lang.TransFormat("LV {0}", hero.Level);
            labHP.Text = DogSE.Library.Util.Lang.TransFormat("战力 {0}", hero.HP);
            labIndex.Text = hero.Index.ToString();
            var qualityPng = HeroViewExtend.GetQualityTypePng(hero.Quality);
            // When there is no quality image for this quality, the frame is cleared so the
            // previous hero's frame does not stay.
            if (null != qualityPng)
            {
                imgColor.Image = FContent.LoadImage(baseFolder + qualityPng);
            }
            else
            {
                imgColor.Image = null;
            }
            // Any sprite from an earlier bind is removed before the new one is added, so repeated
            // binds do not stack icons.
            components.RemoveByType(typeof(FSprite));
            var spr = FSprite.CreateSpriteByID(hero.IconId, this.Parent);
            // The icon is offset from the quality frame at (19, 14), so it sits at (66, 98).
            spr.SetXY(imgColor.X + 47, imgColor.Y + 84);
            spr.IsSplashGold = hero.HeroTemplate.QualityType == QualityType.SplashGold;
            AddChild(spr);
            imgIsWork.IsVisval = hero.IsOutFight;
        }
    }
}
