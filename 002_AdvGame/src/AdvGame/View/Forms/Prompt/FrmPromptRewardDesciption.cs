/*
 * Shows the first reward of a reward result. SetData fills in the text and, depending on the
 * reward type, the title, the hero sprites and an optional speech bubble. OnDraw then lays the
 * sprites out in a row centered on x 360, with a shadow under each. For a Hero reward, the confirm
 * button flies a copy of the hero icon on the adventure form before closing, while an outside
 * click just closes. The button reads reward, so SetData must run before the button can be
 * clicked.
 */
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Logic.Controller.Rewards;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
    class FrmPromptRewardDesciption : FrmRecordClient
    {
        private readonly FormComponentManager components = new FormComponentManager();

        private readonly string baseFolder = FContent.PATH_UI + "提示界面1280point/";

        private readonly Color fontColor = new Color(72 / 255f, 62 / 255f, 30 / 255f);

        /// <summary>
        /// Starts empty so that OnUpdate and OnDraw can run before the first SetData without a null
        /// check; each SetData case that sets sprites replaces it.
        /// </summary>
        private FSprite[] m_sprites = new FSprite[0];

        private CTextArea labContent;
        private CCenterTextArea labTitle;
        /// <summary>
        /// Kept apart from m_sprites so the confirm handler can read where the hero sprite was last
        /// drawn.
        /// </summary>
        private FSprite m_hero;
        private CButton btnDone;
        private ViewReward reward;
        private FImage m_shadow;
        private CImage m_background;
        private Color titleColor = new Color(79 / 255f, 73 / 255f, 47 / 255f);
        private CTextAreaBG m_labAcceptanceSpeech;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.RewardForDescription; }
        }

        /// <summary>
        /// Only ViewRewards[0] is shown, so the list must hold at least one item. The speech bubble
        /// is hidden first, and only a Hero reward shows it again.
        /// </summary>
        public void SetData(RewardResultEventArgs rewardargs)
        {
            labContent.Text = rewardargs.Context;
            m_labAcceptanceSpeech.IsVisval = false;
            reward = rewardargs.ViewRewards[0];
            switch (reward.Type)
            {
                // Story leaves the title and sprites from the last call unchanged; on first use
                // m_sprites is still empty.
                case RewardEventType.Story:
                    break;
                case RewardEventType.Hero:
                    // First throws if no hero template has Param1 as its Id.
                    var hero = Templates.Heros.First(o => o.Id == reward.Param1);
                    labTitle.Text = Lang.TransFormat("{0} 成为伙伴", hero.Name);
                    m_hero = FSprite.CreateSpriteByID(hero.IconId, this);
                    m_sprites = new FSprite[] { m_hero };
                    m_sprites[0].IsSplashGold = hero.QualityType == QualityType.SplashGold;
                    m_labAcceptanceSpeech.IsVisval = true;
                    m_labAcceptanceSpeech.Text = hero.AcceptanceSpeech;
                    break;
                case RewardEventType.HP:
                    // The stat and experience types show Param2 as the amount, while Hero uses
                    // Param1 as a template Id.
                    labTitle.Text = Lang.TransFormat("基础战力提升{0}", reward.Param2);
                    m_sprites = GetTop5Hero();
                    break;
                case RewardEventType.Exp:
                case RewardEventType.BattleExp:
                    labTitle.Text = Lang.TransFormat("{0} 经验", reward.Param2);
                    m_sprites = GetTop5Hero();
                    break;
                case RewardEventType.AverageExp:
                    labTitle.Text = Lang.TransFormat("平分经验{0}", reward.Param2);
                    m_sprites = GetTop5Hero();
                    break;
            }
        }

        /// <summary>
        /// Walks the team in its own order, skips heroes whose IsOutFight is false and stops at
        /// five; an empty result draws nothing.
        /// </summary>
        private FSprite[] GetTop5Hero()
        {
            var list = new System.Collections.Generic.List<FSprite>();
            foreach (var h in GameCenter.Controller.Model.HeroTeam.Heros)
            {
                if (h.IsOutFight == false) continue;
                var sprite = FSprite.CreateSpriteByID(h.IconId, this);
                sprite.IsSplashGold = h.Quality == QualityType.SplashGold;
                list.Add(sprite);
                if (list.Count >= 5) break;
            }
            return list.ToArray();
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }


        public override string[] UsingImageRoot
        {
            get { return new[] { baseFolder, FContent.PATH_ICON }; }
        }

        private void InitFrom()
        {
            var image = FContent.LoadImage(baseFolder + "获得提示框-1280.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0f, 0f);
            AddChild(m_background);
            Width = m_background.Image.Width;
            Height = m_background.Image.Height;

            image = FContent.LoadImage(baseFolder + "确定.png");
            btnDone = new CButtonZoom(this, image, image) { GuidName = "确定" };
            btnDone.SetXY(280f, 466f);
            AddChild(btnDone);

            labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 140f, 330f, 470);
            labContent.FontColor = fontColor;
            AddChild(labContent);

            labTitle = ProgressBarExtend.CreateCenterTextArea(this, 360f, 36f, 110);
            labTitle.FontColor = titleColor;
            AddChild(labTitle);


            m_shadow = FContent.LoadImage(baseFolder + "Shadow.png");

            image = FContent.LoadImage(baseFolder + "气泡.png");
            m_labAcceptanceSpeech = new CTextAreaBG(this);
            m_labAcceptanceSpeech.AllowMultiLine = true;
            m_labAcceptanceSpeech.AutoWidth = false;
            m_labAcceptanceSpeech.X = 291f;
            m_labAcceptanceSpeech.Y = 96f;
            m_labAcceptanceSpeech.Width = 180f;
            m_labAcceptanceSpeech.SetBackgound(image, -18, -20);
            m_labAcceptanceSpeech.IsVisval = false;
            m_labAcceptanceSpeech.FontColor = new Color(64 / 255f, 31 / 255f, 19 / 255f);
            AddChild(m_labAcceptanceSpeech);
        }

        public FrmPromptRewardDesciption(Game game) : base(game)
        {
            InitFrom();
            btnDone.Click += (s, e) =>
            {
                // Only a Hero reward flies an icon. The copy is created on the adventure form and
                // placed at the hero sprite's last drawn position, shifted down by this form's Y.
                if (reward.Type == RewardEventType.Hero)
                {
                    var sprites = new System.Collections.Generic.List<FSprite>();
                    var flyConfigs = new System.Collections.Generic.List<TempGoodsBelongTypes>();


                    var hero = Templates.Heros.First(o => o.Id == reward.Param1);
                    var sp = FSprite.CreateSpriteByID(hero.IconId, Game.FrmAdv);
                    sp.IsSplashGold = hero.QualityType == QualityType.SplashGold;
                    sp.SetXY(m_hero.X, m_hero.Y + Y);
                    sprites.Add(sp);
                    flyConfigs.Add(TempGoodsBelongTypes.Hero);
                    Game.FlyIconToPlayer(sprites.ToArray(), flyConfigs.ToArray());
                }

                Close();
            };

            // Only Y is centered here; X is not set in this constructor.
            Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;

            OutsideClick += (s, e) => { Close(); };
        }

        /// <summary>
        /// The sprites are not in the component manager, so they are updated here separately.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            foreach (var s in m_sprites)
            {
                s.Update(milliseconds);
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            // Centers the row on 360 with 82 units between sprites, using integer division. Five
            // sprites give x = 360 - 4*82/2 = 196, so they sit at 196, 278, 360, 442 and 524; a
            // single sprite sits at 360.
            var x = (360 - (m_sprites.Length - 1) * 82 / 2);
            for (var i = 0; i < m_sprites.Length; i++)
            {
                // Shadows are drawn straight to the graphics, so the form's X and Y are added.
                // Each shadow sits 40 left of its sprite at Y + 210 and is drawn before the
                // sprites, so it lies beneath them.
                g.Draw(m_shadow, X + i * 82 + x - 40, Y + 220 + 64 - 66 - 8);
            }
            for (var i = 0; i < m_sprites.Length; i++)
            {
                // Positions are set again every frame, and this is also where m_hero gets the
                // coordinates the confirm handler reads.
                m_sprites[i].SetXY(i * 82 + x, 278);
                m_sprites[i].Draw(g);
            }
        }
    }
}
