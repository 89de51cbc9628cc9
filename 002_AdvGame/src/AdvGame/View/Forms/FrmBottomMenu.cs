/*
 * Draws the bottom navigation bar with base, mining, adventure, arena and shop buttons, and opens
 * the matching form when one is clicked. Each click handler disables only the button for the
 * screen it opens and enables the rest, so the disabled button marks the current screen;
 * RestToBase and RestToMain set the same state for callers outside the bar. Every update
 * re-derives the four lock flags from the player's opened menus before ticking the buttons.
 * Drawing adds hint markers, "new" markers and count badges computed from shop, quest, arena,
 * adventure-level and mining state.
 */
using System;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.Character;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.Arean;

namespace AdvGame.View.Forms
{
    class FrmBottomMenu : FrmBase
    {
        /// <summary>
        /// Lockable buttons, each bound at construction to the MenuTypes value that OnUpdate checks
        /// to lock or unlock it.
        /// </summary>
        CButtonMenuLock btnOre;
        CButtonMenuLock btnArena;
        CButtonMenuLock btnShop;
        CButtonMenuLock btnBase;
        /// <summary>
        /// The centre button has no lock, and OnUpdate never changes its lock state.
        /// </summary>
        CButtonZoom btnCenter;

        FImage imgBackground;

        /// <summary>
        /// Badge backing drawn behind the arena, adventure and mining counts.
        /// </summary>
        FImage imgCountBackground;
        FImage imgNew;
        /// <summary>
        /// Marker drawn beside the shop and base buttons when something there can be collected.
        /// </summary>
        FImage imgHint;

        public override FrmType Type
        {
            get { return FrmType.Unknwon; }
        }

        /// <summary>
        /// Loads all images, then creates the buttons at fixed X positions: base 24, mining 158,
        /// centre 290, arena 442, shop 575. Y positions are set last by UpdateLayout, once every
        /// button exists.
        /// </summary>
        public FrmBottomMenu(Game game)
            : base(game)
        {
            imgBackground = FContent.LoadImage(FContent.PATH_UI + "顶部和底部/冒险-1280_05.png");
            imgCountBackground = FContent.LoadImage(FContent.PATH_UI + "顶部和底部/ChestNumberPanel.png");
            imgNew = FContent.LoadImage(FContent.PATH_UI + "顶部和底部/new.png");
            imgHint = FContent.LoadImage(FContent.PATH_UI + "顶部和底部/hint.png");

            btnOre = new CButtonMenuLock(this, FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-挖矿.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-未解锁.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-挖矿2.png"), MenuTypes.MiningMap);
            btnOre.GuidName = "挖矿";
            btnOre.X = 158;
            // The lambda reads the other button fields when the click fires, not when it is
            // attached, so buttons assigned later in this constructor are already set by then.
            btnOre.Click += (s, e) =>
            {
                game.FrmMining.Show();
                btnOre.IsEnable = false;
                btnArena.IsEnable = true;
                btnShop.IsEnable = true;
                btnBase.IsEnable = true;
                btnCenter.IsEnable = true;
            };

            btnArena = new CButtonMenuLock(this, FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-竞技场.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-未解锁.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-竞技场2.png"), MenuTypes.Arena);
            btnArena.GuidName = "竞技场";
            btnArena.X = 442;
            btnArena.Click += (s, e) =>
            {
                Game.FrmArean.Show();
                btnOre.IsEnable = true;
                btnArena.IsEnable = false;
                btnShop.IsEnable = true;
                btnBase.IsEnable = true;
                btnCenter.IsEnable = true;
            };

            btnShop = new CButtonMenuLock(this, FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-商店.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-未解锁.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-商店2.png"), MenuTypes.Shop);
            btnShop.GuidName = "商城";
            btnShop.X = 575;
            btnShop.Click += (s, e) =>
            {
                game.FrmShop.Show();
                btnOre.IsEnable = true;
                btnArena.IsEnable = true;
                btnShop.IsEnable = false;
                btnBase.IsEnable = true;
                btnCenter.IsEnable = true;
            };

            btnBase = new CButtonMenuLock(this, FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-基地.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-未解锁.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-基地2.png"), MenuTypes.BaseRoot);
            btnBase.GuidName = "基地";
            btnBase.X = 24;
            btnBase.Click += (s, e) =>
            {
                game.FrmMyBase.Show();
                // Reuses RestToBase so a click and an outside call leave the same enable state.
                RestToBase();
            };

            btnCenter = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-冒险.png"),
                                        FContent.LoadImage(FContent.PATH_UI + "顶部和底部/主界面-冒险2.png"));
            btnCenter.GuidName = "冒险";
            btnCenter.Click += (s, e) => {
                Game.CanShowNewWindows();
                game.FrmAdv.Show();

            };
            // Starts disabled, which is the same state RestToMain produces.
            btnCenter.IsEnable = false;
            btnCenter.X = 290;

            UpdateLayout();
        }

        /// <summary>
        /// Marks the base screen as current for callers that open it without a click here.
        /// </summary>
        public void RestToBase()
        {
            btnOre.IsEnable = true;
            btnArena.IsEnable = true;
            btnShop.IsEnable = true;
            btnBase.IsEnable = false;
            btnCenter.IsEnable = true;
        }

        /// <summary>
        /// Restores the constructor's initial state, with only the centre button disabled.
        /// </summary>
        public void RestToMain()
        {
            btnOre.IsEnable = true;
            btnArena.IsEnable = true;
            btnShop.IsEnable = true;
            btnBase.IsEnable = true;
            btnCenter.IsEnable = false;
        }



        /// <summary>
        /// Bottom-aligns every button 18 units above the logical bottom edge. For example,
        /// LOGIC_HEIGHT 720 and a button 100 high give Y = 602. The buttons' Bounds must already
        /// reflect their images.
        /// </summary>
        private void UpdateLayout()
        {
            btnOre.Y = Game.LOGIC_HEIGHT - 18 - btnOre.Bounds.height;
            btnArena.Y = Game.LOGIC_HEIGHT - 18 - btnArena.Bounds.height;
            btnShop.Y = Game.LOGIC_HEIGHT - 18 - btnShop.Bounds.height;
            btnBase.Y = Game.LOGIC_HEIGHT - 18 - btnBase.Bounds.height;
            btnCenter.Y = Game.LOGIC_HEIGHT - 18 - btnCenter.Bounds.height;
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Recomputed every frame, so a menu the player unlocks shows as unlocked without
            // rebuilding the form.
            btnArena.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Arena);
            btnOre.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.MiningMap);
            btnShop.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Shop);
            btnBase.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.BaseRoot);

            btnCenter.Update(milliseconds);
            btnOre.Update(milliseconds);
            btnArena.Update(milliseconds);
            btnShop.Update(milliseconds);
            btnBase.Update(milliseconds);
        }

        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            // Places the background's bottom edge on the logical bottom of the screen, offset by
            // the form position.
            g.Draw(imgBackground, X, Y + Game.LOGIC_HEIGHT - imgBackground.Height);

            btnCenter.Draw(g);
            btnOre.Draw(g);
            btnArena.Draw(g);
            btnShop.Draw(g);
            // Shop hint when an active reward can be claimed or the store reports new items.
            if (this.Game.FrmShop.CanGetActiveReward() || GameCenter.Controller.GameStore.GetNewStoreItemCount() > 0)
            {
                g.Draw(imgHint, btnShop.X + 86, btnShop.Y + 14);
            }
            btnBase.Draw(g);
            // Base hint when a quest reward is claimable, or when the FS menu is open and either
            // the rank reward is not yet taken or a defence reward is available.
            if (this.Game.FrmQuest.CanGet() ||
                (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.FS)
                 && (!GameCenter.Controller.Model.FSPlayer.IsGetRankReward || GameCenter.Controller.FS.CanGetDefenceReward())))
            {
                g.Draw(imgHint, btnBase.X + 86, btnBase.Y + 14);
            }

            // 绘制次数
            const int VOffset = 6;
            // VOffset is added to badge x and HOffset to badge y.
            const int HOffset = 3;

            // Shared by all three badges; each block assigns it before use.
            int count = 0;
            if (!btnArena.IsLocked)
            {
                // A newly opened arena shows the "new" marker in place of its count badge.
                if (GameCenter.Controller.Player.IsNewMenu(MenuTypes.Arena))
                {
                    g.Draw(imgNew, btnArena.X + 60, btnArena.Y + 10, 120);
                }
                else
                {
                    PlayerArena a = GameCenter.Controller.Model.Arena;
                    // Remaining challenges: with a maximum of 5 and 2 used, the badge reads 3. The
                    // badge is shown only when at least one challenge remains and fewer wins than
                    // targets have been recorded.
                    count = GlobalTemplate.Arena.MaxChallengeCount - a.ChallengeCount;
                    if (count >= 1 && a.GetWinCount() < a.Targets.Count)
                    {
                        // Right-aligns the badge to the button's right edge, then shifts it by the
                        // offsets. These coordinates include the form's X and Y.
                        float x = X + btnArena.X + btnArena.Bounds.width - imgCountBackground.Width;
                        float y = Y + btnArena.Y;
                        g.Draw(imgCountBackground, x + VOffset, y + HOffset);
                        string s = count.ToString();

                        // The number is centred on the badge, 8 units below its top.
                        g.HCenterText(s, x + imgCountBackground.Width / 2 + VOffset, y + 8 + HOffset, default(UnityEngine.Color?));
                    }
                }
            }

            int levelId = GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId;
            // Looks up the current level by id; if it is not in the list, the adventure badge is
            // skipped.
            GameLevel chapter = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault(x => x.GameLevelId == levelId);
            if (chapter != null)
            {
                int tempCount = 0;
                // Counts the entries whose status is Active. For example, three events with two
                // Active show a badge of 2; zero shows nothing.
                for (int i = 0; i < chapter.CompleteEvent.Length; i++)
                {
                    if (chapter.CompleteEvent[i] == AdventureEventStatus.Active)
                    {
                        tempCount++;
                    }
                }

                // A count left over from the arena block is overwritten here, so it cannot leak
                // into this badge.
                count = tempCount;
                if (count > 0)
                {
                    float x = X + btnCenter.X + btnCenter.Bounds.width - imgCountBackground.Width;
                    float y = Y + btnCenter.Y;
                    g.Draw(imgCountBackground, x + VOffset, y + HOffset);
                    string s = count.ToString();

                    g.HCenterText(s, x + imgCountBackground.Width / 2 + VOffset, y + 8 + HOffset, default(UnityEngine.Color?));
                }
            }

            if (!btnOre.IsLocked)
            {
                // Mining follows the arena pattern: a "new" marker first, otherwise a pick-count
                // badge shown only when the count is above zero.
                if (GameCenter.Controller.Player.IsNewMenu(MenuTypes.MiningMap))
                {
                    g.Draw(imgNew, btnOre.X + 60, btnOre.Y + 10, 120);
                }
                else
                {
                    MiningMapBase mapBase = GameCenter.Controller.Model.MiningMap;
                    count = mapBase.MiningPickNum;
                    if (count > 0)
                    {
                        float x = X + btnOre.X + btnOre.Bounds.width - imgCountBackground.Width;
                        float y = Y + btnOre.Y;
                        g.Draw(imgCountBackground, x + VOffset, y + HOffset);
                        string s = count.ToString();

                        g.HCenterText(s, x + imgCountBackground.Width / 2 + VOffset, y + 8 + HOffset, default(UnityEngine.Color?));
                    }
                }
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                // Single folder from which every image in this form is loaded.
                return new string[] {FScene.Content.FContent.PATH_UI + "顶部和底部"};
            }
        }
    }
}
