/*
 * Shows the system settings window as a background with a tab strip that swaps which settings page
 * is drawn and updated, plus a restore-defaults button and a return button. Each tab's callback
 * stores its page in the shared `page` field, and the update, draw and defaults handlers all work
 * on whatever that field holds. The push tab is added on the first showing, and only when the
 * global game config enables it.
 */
using System;
using System.Linq;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller;
using DogSE.Library.Log;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using AdvGame.View.Components;
using UnityEngine;
using Color = UnityEngine.Color;
using Rect=UnityEngine.Rect;
using Debug = UnityEngine.Debug;

namespace AdvGame.View.Forms
{
    /// <summary>
    /// 游戏系统设置
    /// </summary>
    class FrmSettings2:FrmRecordClient
    {
        FImage imgBackground;
        CButtonZoom btnDefault;
        CButtonZoom btnReturn;
        CTab tab;
        ComponentBase page;

        /// <summary>
        /// Both pages are built once in the constructor and kept, so switching tabs reuses the same
        /// page objects and their state.
        /// </summary>
        ComponentBase basePage;
        ComponentBase pushPage;

        /// <summary>
        /// Guards the push tab so it is appended at most once, even though OnShowing runs on every
        /// showing.
        /// </summary>
        bool isSetPush = false;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return Adventure.Client.Entity.Common.WimdowsType.SystemSetting; }
        }

        public override string[] UsingImageRoot
        {
            get {return new[]{FContent.PATH_UI  + "系统设置2" }; }
        }

        public FrmSettings2(Game game)
            : base(game)
        {

            basePage = new FrmSetting2BasePage(this);
            pushPage = new FrmSetting2PushPage(this);

            tab = new CTab(this,
                FContent.LoadImage(FContent.PATH_UI + "系统设置2/panel_pushed.png"),
                FContent.LoadImage(FContent.PATH_UI + "系统设置2/panel_normal.png"));

            tab.TabWidth = 192;


            tab.X = 30;
            tab.Y = -22;
            // Selecting this tab points `page` at the basic page; OnUpdate and OnDraw call into
            // `page`, so it has to be set before the first frame.
            tab.AddTab(FContent.LoadImage(FContent.PATH_UI + "系统设置2/基础设置.png"), () => { page = basePage; return true; }); 

            tab.Select(0);


            imgBackground = FContent.LoadImage(
                FContent.PATH_UI + "系统设置2/设置di.png");

            btnDefault = new CButtonZoom(this,
                   FContent.LoadImage(FContent.PATH_UI + "系统设置2/恢复默认.png"),
                 null);

            btnDefault.X = 423;
            btnDefault.Y = 793;
            // Restores defaults only on the page currently selected, via the page interface.
            btnDefault.Click += (s, e) => { 
                (page as IFrmSetting2Page).Default();
            };


            btnReturn = new CButtonZoom(this,
                   FContent.LoadImage(FContent.PATH_UI + "系统设置2/BackButton.png"),
                 null);

            btnReturn.X = 49;
            btnReturn.Y = 771;
            btnReturn.Click += (s, e) => { 
                Close();
            };


            // Centres the window on the logic screen: with a width of 720 and a 600-wide
            // background, X = (720 - 600) / 2 = 60.
            X = (Game.LOGIC_WIDTH - imgBackground.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - imgBackground.Height) / 2f;
            Width = imgBackground.Width;
            Height = imgBackground.Height;
        }



        protected override bool OnShowing()
        {
            if(!isSetPush)
            {
                isSetPush = true;
                // The flag is compared case-insensitively, so "True" also enables the tab; the
                // config is only read on this first showing.
                if (GlobalTemplate.Game.PushIsView.ToLower() == "true")
                    tab.AddTab(FContent.LoadImage(FContent.PATH_UI + "系统设置2/推送消息.png"), () => { page = pushPage; return true; });
            }
           
            return base.OnShowing();
        }

        protected override void OnUpdate(int milliseconds)
        {           

            page.Update(milliseconds);

            tab.Update(milliseconds);
            btnDefault.Update(milliseconds);
            btnReturn.Update(milliseconds);

        }

        protected override void OnDraw(FGraphics g)
        {

            
            // Drawing order sets layering: background first, then page, then tabs and buttons on
            // top.
            g.Draw(imgBackground, X, Y);
            page.Draw(g);

            tab.Draw(g);

            btnDefault.Draw(g);
            btnReturn.Draw(g);
        }
    }
}
