/*
 * A clickable button showing progress toward one artifact module, chosen by ArtifactModuleTypes.
 * BindData asks the achievement controller for that module's achievement list. SetData then
 * decides visibility, sets the vertical progress bar and starts or stops the looping star and
 * "max" animations. A successful reward-received event from the controller triggers BindData
 * again. Clicking opens the artifact view form with the current list. PlayAddArtifact queues a
 * one-shot animation with a "+N" number that rises while fading.
 */
using System;
using System.Collections.Generic;
using Adventure;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Hero;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;

namespace AdvGame.View.Forms.Arena
{
    class CButtonViewArtifact : CButtomZoom2
    {
        private static string baseFolder = FContent.PATH_UI + "神器/";

        /// <summary>
        /// Set by the type-taking constructor; BindData uses it to pick which achievement list to
        /// fetch.
        /// </summary>
        private ArtifactModuleTypes m_type;
        CAnimation addArtifactAni1;
        CImageNumberText addArtifactNum1;

        /// <summary>
        /// Chains to the general constructor with the type's icon, the progress bar image and a
        /// looping star animation as the active animation. m_type is set only after that
        /// constructor returns.
        /// </summary>
        public CButtonViewArtifact(FrmBase parent, ArtifactModuleTypes type, int layerDepth = 0)
            : this(parent, FContent.LoadImage(baseFolder + GetArtifactIcon(type) + ".png"), FContent.LoadImage(baseFolder + "ProgressBar.png"), layerDepth, new CAnimation(parent, "Stars fly", 42, 1750, baseFolder,layerDepth,4))
        {
            this.m_type = type;
            // Rebinds only on a successful claim; other results leave the displayed progress
            // unchanged.
            GameCenter.Controller.Achievement.RecieveAchievementsEvent += Achievement_RecieveAchievementsEvent;
        }

        void Achievement_RecieveAchievementsEvent(object sender, Adventure.Client.Logic.Controller.Achievement.RecieveAchievementsEventArgs e)
        {
            if (e.Result == RecieveAchievementsResult.Success)
            {
                BindData();
            }
        }

        /// <summary>
        /// Maps a module type to its icon file name stem; any type not listed yields an empty stem,
        /// so the load path becomes just ".png" in the folder.
        /// </summary>
        private static string GetArtifactIcon(ArtifactModuleTypes type)
        {
            switch (type)
            {
                case ArtifactModuleTypes.Mining:
                    return "2006";
                case ArtifactModuleTypes.Friends:
                    return "2007";
                case ArtifactModuleTypes.UpgradeWeapon:
                    return "2010";
                case ArtifactModuleTypes.Arena1:
                    return "2008";
                case ArtifactModuleTypes.Arena2:
                    return "2009";
            }

            return string.Empty;
        }

        CProgressBarMask_V proViewArtifact1;

        /// <summary>
        /// When activeAni is null, m_activeAni stays null, and SetData then neither plays nor stops
        /// the star or the max animation.
        /// </summary>
        public CButtonViewArtifact(FrmBase parent, FImage artifactBG, FImage progressImg, int layerDepth = 0, CAnimation activeAni = null)
            : base(parent, artifactBG, artifactBG, layerDepth)
        {
            proViewArtifact1 = new CProgressBarMask_V(Parent, progressImg, null);
            proViewArtifact1.SetXY(10,17);
            proViewArtifact1.LayerDepth = layerDepth;
            AddChild(proViewArtifact1);

            if (activeAni != null)
            {
                this.m_activeAni = activeAni;
                activeAni.SetXY(0, -60);
                activeAni.IsLoop = true;
                activeAni.Stop();
                AddChild(activeAni);
            }

            // The max animation is always created, but SetData only controls it together with
            // m_activeAni.
            m_maxAni = new CAnimation(parent, "max", 14, 700, baseFolder,layerDepth, 4);
            m_maxAni.SetXY(80, -20);
            m_maxAni.IsLoop = true;
            m_maxAni.Stop();
            m_maxAni.Scale = new UnityEngine.Vector2(1.3f, 1.3f);
            AddChild(m_maxAni);
            
            // A non-looping animation whose Done handler hides it again once it finishes.
            addArtifactAni1 = new CAnimation(Parent, "progressing", 25, 600, baseFolder, 120,4);
            addArtifactAni1.IsLoop = false;
            addArtifactAni1.Stop();
            addArtifactAni1.SetXY(-30, -154);
            addArtifactAni1.Done += (s, e) =>
                {
                    addArtifactAni1.IsVisval = false;
                };
            AddChild(addArtifactAni1);
            
            // Stays hidden until PlayAddArtifact shows it; its Y is set by the fade tween there.
            addArtifactNum1 = new CImageNumberText(Parent, baseFolder, "", 120);
            addArtifactNum1.IsVisval = false;
            addArtifactNum1.Space = -16;
            addArtifactNum1.X = 40;

            AddChild(addArtifactNum1);

            this.Click += CButtonViewArtifact_Click;
        }        

        void CButtonViewArtifact_Click(object sender, EventArgs e)
        {
            // data stays null until the first BindData, so earlier clicks do nothing.
            if (data != null)
            {
                Parent.Game.FrmArenaViewArtifact.Show(data);
            }
        }

        private List<AchievementLog> data;
        private CAnimation m_activeAni;
        private CAnimation m_maxAni;

        public void BindData()
        {
            // Replaces the list wholesale on every call, then refreshes the display.
            this.data = GameCenter.Controller.Achievement.GetAchievementsForArtifact2(m_type);

            SetData();
        }

        public void PlayAddArtifact(int addPoint)
        {

            // Appended to the parent's animation queue instead of played at once; the lambda does
            // the actual showing.
            Parent.AniQueue.Append(addArtifactAni1, () => 
            {
                addArtifactAni1.Play();
                addArtifactNum1.IsVisval = true;
                addArtifactNum1.Text = "+ " + addPoint;
                addArtifactNum1.Opacity = 1f;
                // Fades the number over 1.5 times the animation's total time. Y = 140 − (1 − o)·60
                // − 60 moves it from 80 at o = 1 to 20 at o = 0, or 50 at o = 0.5.
                TweenLite.To(1f, 0f, addArtifactAni1.TotalTime*1.5f, Linear.EaseIn, (o) =>
                {
                    addArtifactNum1.Opacity = o;
                    addArtifactNum1.Y = 140 - ((1 - o) * 60) - 60;
                },()=> {
                    addArtifactNum1.IsVisval = false;
                });
            });

        }

        public void SetData()
        {
            // Tag mirrors the list even when the button is then hidden or left unchanged.
            Tag = data;
            // With IsGetArtifact true, fewer than 5 entries hides and disables the button.
            // Otherwise fewer than 4 entries returns without touching the bar or the animations.
            if (ArtifactExtend.IsGetArtifact(data))
            {
                if (data.Count < 5)
                {
                    this.IsVisval = false;
                    this.IsEnable = false;
                    return;
                }
            }
            else
            {
                if (data.Count < 4)
                    return;
            }
            bool hasFinshed = false;
            // Only the first Finish or Active entry sets the bar, and a Finish entry sets
            // it full. If neither exists the bar keeps its old value.
            foreach (var achievement in data)
            {
                if (achievement.Status == AchievementStatus.Finish)
                {
                    proViewArtifact1.Value = 1;
                    if (m_activeAni != null)
                    {
                        m_activeAni.Play();
                        m_maxAni.Play();
                    }
                    hasFinshed = true;
                    break;
                }
                if (achievement.Status == AchievementStatus.Active)
                {
                    proViewArtifact1.Value = (float)achievement.TotalCount / (float)achievement.ConditionCount;
                    break;
                }

            }
            // Stops both looping animations whenever no Finish entry set hasFinshed during this
            // call.
            if (!hasFinshed && m_activeAni != null)
            {
                m_activeAni.Stop();
                m_maxAni.Stop();
            }
        }
    }
}
