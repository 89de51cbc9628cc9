/*
 * Hosts a fight scene on a top-level form. SetData must come first: it stores the fight result,
 * picks the image folders to load, including the victory or defeat animation, and passes the
 * result to the scene. Each update advances the scene. When the scene reports it is done, the
 * leave panel is opened once with the stored win flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Input;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.FScene.TweenLite;
using Adventure.Client.Entity.Fight;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using UnityEngine;
using DogSE.Library.Util;
using Adventure.Client.Entity.Template;

namespace AdvGame.View.Forms
{
    public class FrmFight : FrmBase
    {
        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        CFightScene m_scene;
        public FightType FightType { get; private set; }
        public CFightScene Scene
        {
            get
            {
                return m_scene;
            }
        }

        public FrmFight(Game game) : base(game)
        {
            m_scene = new CFightScene(this);
            Width = 724;
            Height = 744;
        }


        /// <summary>
        /// Resets m_leaveShown so a reused form can show the leave panel again for the new fight.
        /// </summary>
        public void SetData(FightResult result, FightType fightType)
        {
            FightType = fightType;
            List<string> needRes = new List<string>();
            needRes.Add("resources/images/ui/战斗界面-1280point");
            needRes.Add("resources/images/ui/开始战斗动画");
            needRes.Add("resources/images/ebackground");
            needRes.Add("resources/images/effect");
            // Only one of the victory or defeat animation folders is loaded, based on whether the
            // left side won.
            if(result.IsLeftWin){
                needRes.Add("resources/images/ui/战斗胜利动画");
            }else{
                needRes.Add("resources/images/ui/战斗失败动画");
            }
            m_needResources = needRes.ToArray();
            m_scene.SetData(result);
            m_isWin = result.IsLeftWin;
            m_leaveShown = false;
        }
        /// <summary>
        /// Tells the scene the form has finished loading so it can continue.
        /// </summary>
        protected override void InternalLoaded()
        {
            m_scene.OnFloatDone();
        }

        string[] m_needResources;
        public override string[] UsingImageRoot
        {
            get
            {
                return m_needResources;
            }
        }

        bool m_isWin;
        bool m_leaveShown;
        protected override void OnUpdate(int milliseconds){
            m_scene.Update(milliseconds);
            // At the end of the fight the leave panel comes up over it, once per fight.
            if (m_scene.IsDone && !m_leaveShown)
            {
                m_leaveShown = true;
                Game.FrmFightLeave.IsWin = m_isWin;
                Game.FrmFightLeave.ShowDialog();
            }
        }
        protected override void OnDraw(FGraphics g){
            m_scene.Draw(g);
        }
        /// <summary>
        /// Lets the scene clean up before the base close logic runs.
        /// </summary>
        protected override void OnClosed()
        {
            m_scene.OnClosed();
            base.OnClosed();
        }
    }
}
