/*
 * General page of the settings form. It holds a rename button, four checkboxes for music, sound
 * effects and the two barrage options, a button that opens the update notice, and one that returns
 * to server selection. Each checkbox takes its starting state from PlayerPrefs, where an absent
 * key counts as on. When toggled, a checkbox applies the change to audio or to the barrage config
 * and writes the new state back at once. OnDraw paints the row labels on a 71-unit grid beside the
 * controls, and Default switches every checkbox back on.
 */
using AdvGame.View.Components;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using DogSE.Library.Util;
using UnityEngine;
namespace AdvGame.View.Forms
{
    class FrmSetting2BasePage : ComponentBase, IFrmSetting2Page
    {
        /// <summary>
        /// One background image and one tick image are shared by all four checkboxes.
        /// </summary>
        private FImage imgCheckBoxBackground;
        private FImage imgCheckBoxTick;

        private CButtonZoom btnPlayerRename;
        private CCheckBox btnAudioSwitch;

        private CCheckBox btnSoundSwitch;

        private CCheckBox btnAcfunSwitch;

        private CCheckBox btnAcfunShowNameSwitch;

        private CButtonZoom btnLookNotity;
        private CButtonZoom btnReturnSelectServerView;

        private Color colText = new Color(80f/255f,64f/255f,34f/255f,1f);//#503F22
        private Color nameColor = new Color(186f/255f,120f/255f,12f/255f,1f);
        public FrmSetting2BasePage(FrmBase parent):base(parent)
        {
            this.imgCheckBoxBackground = FContent.LoadImage(FContent.PATH_UI + "系统设置2/panel_small.png");
            this.imgCheckBoxTick = FContent.LoadImage(FContent.PATH_UI + "系统设置2/打开.png");

            // Controls are created with the parent form as their owner, not this page.
            this.btnPlayerRename = new CButtonZoom(parent, FContent.LoadImage(FContent.PATH_UI + "系统设置2/主角改名.png"));
            this.btnPlayerRename.Click += (s, e) =>
            {
                Parent.Game.FrmPlayerRename.ShowDialog();
            };

            this.btnAudioSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            // Checked sets the background channel volume to 0.5 and unchecked sets it to 0; the
            // choice is saved immediately so it persists.
            this.btnAudioSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                if (v)
                {
                    AudioManager.GetBackgroundCannecl().Volume = 0.5f;
                }
                else
                {
                    AudioManager.GetBackgroundCannecl().Volume = 0;
                }

                PlayerPrefs.SetInt("SettingAudioSwitch",v?1:0);
                PlayerPrefs.Save();
            });                        
            // The handler is attached before this assignment, so any change event the assignment
            // raises reaches it; a missing key reads as 1, so music starts on.
            this.btnAudioSwitch.IsChecked = PlayerPrefs.GetInt("SettingAudioSwitch", 1) != 0;

            this.btnSoundSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            this.btnSoundSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                if (v)
                {
                    // Effects go to full (1) when checked and to 0 when unchecked.
                    AudioManager.EffectSwitch(1f);
                }
                else
                {
                    AudioManager.EffectSwitch(0);
                }

                PlayerPrefs.SetInt("SettingSoundSwitch",v?1:0);
                PlayerPrefs.Save();
            });            
            this.btnSoundSwitch.IsChecked = PlayerPrefs.GetInt("SettingSoundSwitch", 1) != 0;


            this.btnAcfunSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            this.btnAcfunSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                // The barrage config is updated only when Workflow.PlayerBarrageSet exists, but
                // the preference is stored either way, so the choice is kept even before that
                // object is available.
                if(Workflow.PlayerBarrageSet!=null){
                    Workflow.PlayerBarrageSet.IsOpen = v;
                    GameCenter.Controller.BarrageChat.SetPlayerBarrageConfig(Workflow.PlayerBarrageSet);
                }

                PlayerPrefs.SetInt("SettingAcfunSwitch",v?1:0);
                PlayerPrefs.Save();
            });            
            this.btnAcfunSwitch.IsChecked = PlayerPrefs.GetInt("SettingAcfunSwitch", 1) != 0;

            
            this.btnAcfunShowNameSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            this.btnAcfunShowNameSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                // Same guard as the barrage switch; this one sets IsShowPlayerName and pushes the
                // whole config again.
                if(Workflow.PlayerBarrageSet!=null){
                    Workflow.PlayerBarrageSet.IsShowPlayerName = v;
                    GameCenter.Controller.BarrageChat.SetPlayerBarrageConfig(Workflow.PlayerBarrageSet);
                }

                PlayerPrefs.SetInt("SettingAcfunShowNameSwitch",v?1:0);
                PlayerPrefs.Save();
            });            
            this.btnAcfunShowNameSwitch.IsChecked = PlayerPrefs.GetInt("SettingAcfunShowNameSwitch", 1) != 0;
            
            this.btnLookNotity = new CButtonZoom(parent, FContent.LoadImage(FContent.PATH_UI + "系统设置2/查看.png"));
            this.btnLookNotity.Click += (s, e) =>
            {
                // ShowEx fetches the notice text from the server before the notice form appears.
                Parent.Game.FrmNotice.ShowEx();
            };
            
            this.btnReturnSelectServerView = new CButtonZoom(parent, FContent.LoadImage(FContent.PATH_UI + "系统设置2/返回.png"));
            this.btnReturnSelectServerView.Click += (s, e) =>
            {
                // Reaches the login form through the static Game.INS rather than Parent.Game, and
                // passes null to ReInLogin.
                Game.INS.FrmLogin.ReInLogin(null);
            };


            // Buttons share X 452 and checkboxes share X 484.
            int startX = 452;
            int contentX = 484;

            this.btnPlayerRename.X = startX;
            this.btnLookNotity.X = startX;
            this.btnReturnSelectServerView.X = startX;

            this.btnAudioSwitch.X = contentX;
            this.btnSoundSwitch.X = contentX;
            this.btnAcfunSwitch.X = contentX;
            this.btnAcfunShowNameSwitch.X = contentX;

            int stepY = 0;

            // stepY counts rows: the rename button is at 139, and the checkboxes are at 221, 292,
            // 363 and 434, 71 apart; the last row does not increment, so stepY stays 4 for the
            // rows below.
            this.btnPlayerRename.Y = 139 + (71 * stepY++);

            this.btnAudioSwitch.Y = 150 + (71 * stepY++);
            this.btnSoundSwitch.Y = 150 + (71 * stepY++);
            this.btnAcfunSwitch.Y = 150 + (71 * stepY++);
            this.btnAcfunShowNameSwitch.Y = 150 + (71 * stepY);
            
            // The notice button lands at 504 (434 + 70), and the return button sits 91 further
            // down at 595.
            this.btnLookNotity.Y = 150 + (71 * stepY)+70;
            this.btnReturnSelectServerView.Y =  150 + (71 * stepY)+70+91;
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.btnPlayerRename.Update(milliseconds);
            this.btnAudioSwitch.Update(milliseconds);
            this.btnSoundSwitch.Update(milliseconds);
            this.btnAcfunSwitch.Update(milliseconds);
            this.btnAcfunShowNameSwitch.Update(milliseconds);
            this.btnLookNotity.Update(milliseconds);
            this.btnReturnSelectServerView.Update(milliseconds);            
        }

        protected override void OnDraw(FGraphics g)
        {
            // Labels are drawn in absolute coordinates built from the parent and page offsets, 112
            // units right of that origin.
            float startX = this.Parent.X + this.X + 112f;
            float startY = this.Parent.Y + this.Y;

            int stepY = 152;
            int height = 71;
            
            var TEXT_PLAYER_NAME = GameCenter.Controller.Model.PlayerName;
            // Row 0 shows the player name from the model in nameColor, raised 3 units, beside the
            // rename button.
            g.Text(TEXT_PLAYER_NAME, startX, startY + stepY + 0 * height - 3, nameColor, null, 0.0, null, 110, null);
            
            // Labels are translated again on every draw.
            var TEXT_AUDIO = Lang.Trans("音乐开关");
            g.Text(TEXT_AUDIO, startX, startY + stepY + 1 * height, colText, null, 0.0, null, 110, null);
            
            var TEXT_SOUND = Lang.Trans("音效开关");
            g.Text(TEXT_SOUND, startX, startY + stepY + 2 * height, colText, null, 0.0, null, 110, null);
            
            var TEXT_Barrage = Lang.Trans("弹幕开关");
            g.Text(TEXT_Barrage, startX, startY + stepY + 3 * height, colText, null, 0.0, null, 110, null);


            var TEXT_BarrageName = Lang.Trans("弹幕显示昵称");
            g.Text(TEXT_BarrageName, startX, startY + stepY + 4 * height, colText, null, 0.0, null, 110, null);
            

            var TEXT_LookNotity = Lang.Trans("更新公告");
            // The last two labels add 9 and 30 to the 71-unit grid so they line up with the notice
            // and return buttons, which sit off that grid.
            g.Text(TEXT_LookNotity, startX, startY + stepY + 5 * height + 9, colText, null, 0.0, null, 110, null);
            
            
            var TEXT_Return = Lang.Trans("返回选服界面");
            g.Text(TEXT_Return, startX, startY + stepY + 6 * height+30, colText, null, 0.0, null, 110, null);


            this.btnPlayerRename.Draw(g);
            this.btnAudioSwitch.Draw(g);
            this.btnSoundSwitch.Draw(g);
            this.btnAcfunSwitch.Draw(g);
            this.btnAcfunShowNameSwitch.Draw(g);
            this.btnLookNotity.Draw(g);
            this.btnReturnSelectServerView.Draw(g);
        }

        /// <summary>
        /// Only the four checkboxes are reset. Whether their handlers then apply the audio and
        /// barrage changes and update PlayerPrefs depends on CCheckBox raising OnCheckedChange when
        /// IsChecked is assigned.
        /// </summary>
        public void Default()
        {
            this.btnAudioSwitch.IsChecked = true;
            this.btnSoundSwitch.IsChecked = true;
            this.btnAcfunSwitch.IsChecked = true;
            this.btnAcfunShowNameSwitch.IsChecked = true;
        }
    }
}
