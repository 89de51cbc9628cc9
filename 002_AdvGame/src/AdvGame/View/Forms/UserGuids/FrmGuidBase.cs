using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Forms.Mining;
using UnityEngine;
using System;
using DogSE.Library.Util;
using Adventure.Client.Entity.GameActive;

namespace AdvGame.View.Forms.UserGuids
{
    #region CFrmUserGuidBase
    internal class FrmGuidBase : FrmBase
    {
        private RichText.RichTextBlock2 nodeText;

        private C3Panel2 backImage2;

        private CImage contentImage;

        private CImage skipUserGuidImage;
        private CImage HeroBG;
        private CImage HeroNameBG;
        private CImage HeroColor;
        private CCenterTextArea HeroName;
        private FSprite spriteHero;

        public override FrmType Type { get { return FrmType.Top; } }

        private CAnimation fingerAni;

        private CAnimation circleAni;

        private UserGuidTemplate guidTemplate;
        private float lostTime;
        private float lostTime2;

        private bool isValid;

        private bool hasFlyFinger;

        private Color drawColor;
        private Color testColor;

        private CFlyAnimation flyFingerAni;

        public Rect TouchArea { get; set; }

        private CAnimation alertAni;


        private CSwitchImage guidGirl;

        public bool IsNeedSwitchWindow {
            get;
            set;
        }

        private float changeWindowWaitTime =
#if DEBUG
            1000 * 300
#else
 1000 * 300
#endif
            ;

        private UserGuidTypes guidType = UserGuidTypes.None;
        private UserGuidTypes lastGuidType = UserGuidTypes.None;

        private bool isFirstGuid = true;

        System.Random rnd;

        public bool HasFixedFocus { get; set; }

        private bool isFirstReLocation = true;

        private float scale = 0.6f;

        private Dictionary<string, ComponentBase> guidComponentsMarks = new Dictionary<string, ComponentBase>();

        private string baseFolder = FContent.PATH_UI + "新手引导-1280/";

        public FrmGuidBase(Game game)
            : base(game)
        {
            TouchArea = new Rect(0, 0, 0f, 0f);

            drawColor = new Color(0.2745098f, 0.1607843f, 0f, 1);

            testColor = new Color(170.0f / 255f, 98.0f / 255f, 50, 60.0f / 255f);

            backImage2 = new C3Panel2(this, null, 0, 0, 0, 0);

            contentImage = new CImage(this);


#if WINDOWS || LINUX
            fingerAni = new CAnimation(this, "click", 8, 334, baseFolder);
#else

            fingerAni = new CAnimation(this, "click", 8, 334, baseFolder);
#endif
            fingerAni.LoopDelay = 167;
            fingerAni.IsLoop = true;

            guidGirl = new CSwitchImage(this, "navi_s", 5, baseFolder);
            guidGirl.IsVisval = false;
            guidGirl.ChangeNextImageEvent += (s, e) =>
            {
                ShowGuid(guidTemplate.Id, false);
            };

            circleAni = new CAnimation(this, "clilk effect", 16, 668, baseFolder);
            circleAni.PreDelay = 208;
            circleAni.IsLoop = true;
            circleAni.IsVisval = false;

            nodeText = new RichText.RichTextBlock2(this, null, 300);
            nodeText.MaxWidth = 340;
            nodeText.Leading = 10;

            HasFixedFocus = false;


            flyFingerAni = new CFlyAnimation(this);
            flyFingerAni.AllEndEvent += (s, e) =>
            {
                fingerAni.IsStop = false;
                fingerAni.IsVisval = true;

                circleAni.IsVisval = true;

                flyFingerAni.IsActive = true;

                Rect r = new Rect(circleAni.X - ((int)TouchArea.width - circleAni.Width) / 2
                                    , circleAni.Y - ((int)TouchArea.height - circleAni.Height) / 2
                                    , TouchArea.width, TouchArea.height);
                fingerAni.SetXY((int)r.x + (int)r.width / 2 - 16, (int)r.y + (int)r.height / 2 - 10);

            };

            Game.FrmMining.ReLocationEvent += (s, e) =>
            {
                SetFocusPosition(e.TileRect);

                FlyFinger();
            };

            Game.FrmMining.CheckDigTileValidEvent +=
         (s, e) =>
         {
             if (this.GetMiningTouchAreaName(UserGuidTypes.MiningDig).IndexOf(e.TileIndex.ToString()) < 0)
             {
                 GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.MiningDig);
             }
         };


            Width = (int)Game.LOGIC_WIDTH;
            Height = (int)Game.LOGIC_HEIGHT;

            rnd = new System.Random();

            IsNeedSwitchWindow = true;
            IsVisable = false;

            HeroBG = new CImage(this);
            HeroBG.Image = FContent.LoadImage(baseFolder + @"avatar bar.png");
            HeroColor = new CImage(this);
            HeroName = new CCenterTextArea(this, 110);
            HeroNameBG = new CImage(this);
            HeroNameBG.Image = FContent.LoadImage(baseFolder + @"名字底.png");
        }

        protected override void OnUpdate(int milliseconds)
        {
            FInput.handleObject = this;

            lostTime2 += milliseconds;
            if (IsNeedSwitchWindow)
            {
                if (lostTime2 >= changeWindowWaitTime)
                {
                    IsNeedSwitchWindow = false;
                }
                else
                {
                    return;
                }
            }
            CheckShow();

            lostTime += milliseconds;
            if (isValid && ((TouchArea.width > 0 && TouchArea.height > 0 && circleAni.IsVisval) || (TouchArea.width == 0 && TouchArea.height == 0)))
            {
                int x = FInput.MouseX;
                int y = FInput.MouseY;

                if (FInput.MouseType == FMouseType.Clicked && (TouchArea.Contains(new Vector2(x, y)) || (TouchArea.width == 0 && TouchArea.height == 0)))
                {

                    isValid = false;
                    if (!string.IsNullOrEmpty(guidTemplate.TouchAreaName) && TouchArea.width > 0 && TouchArea.height > 0)
                    {
                        var cb = FindComponent(guidTemplate.TouchAreaName);

                        if (cb.GetType() == typeof(CButton) || cb.GetType().IsSubclassOf(typeof(CButton)))
                        {
                            AudioManager.PlayEffect("resources/audios/Click");
                            (cb as CButton).FireClick();
                        }
                        else if (cb.GetType() == typeof(CDataListView) || cb.GetType().IsSubclassOf(typeof(CDataListView)))
                        {
                            int index = 0;
                            int.TryParse(Regex.Replace(guidTemplate.TouchAreaName, @"[^\d]*", ""), out index);

                            (cb as CDataListView).FireClick(index);
                        }
                        else if (cb.GetType() == typeof(CButtonAnimationWJ))
                        {
                            AudioManager.PlayEffect("resources/audios/Click");
                            (cb as CButtonAnimationWJ).FireClick();
                        }
                        else if (cb.GetType() == typeof(CHitArea))
                        {
                            (cb as CHitArea).FireClick();
                        }

                    }

                    if (guidTemplate != null && guidTemplate.NextGuidId > 0)
                    {

                        IsNeedSwitchWindow = guidTemplate.IsNeedSwitchWindow;
                        if (!string.IsNullOrEmpty(guidTemplate.Text) && !IsNeedSwitchWindow)
                        {

                            ShowGuid(guidTemplate.NextGuidId, true);
                        }
                        else
                        {
                            ShowGuid(guidTemplate.NextGuidId, false);
                        }
                    }
                    else
                    {
                        Close();
                    }
                }
            }

            if (nodeText != null)
            {
                nodeText.Update(milliseconds);
            }

            if (backImage2 != null)
            {
                backImage2.Update(milliseconds);
            }

            if (contentImage != null)
            {
                contentImage.Update(milliseconds);
            }

            if (flyFingerAni != null)
            {
                flyFingerAni.Update(milliseconds);
            }

            if (circleAni != null)
            {
                circleAni.Update(milliseconds);
            }

            if (skipUserGuidImage != null)
            {
                skipUserGuidImage.Update(milliseconds);
            }

            if (alertAni != null)
            {
                alertAni.Update(milliseconds);
            }

            if (guidGirl != null)
            {
                guidGirl.Update(milliseconds);
            }
            if (spriteHero != null)
            {
                spriteHero.Update(milliseconds);
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            if (IsNeedSwitchWindow ||
                guidTemplate == null
                ) return ;
            if (backImage2 != null)
            {
                backImage2.Draw(g);
                if (guidGirl != null)
                    guidGirl.Draw(g);
            }
            if (contentImage != null)
            {
                contentImage.Draw(g);
            }

            if (nodeText != null && lostTime >= guidTemplate.ShowDelayTime)
            {
                nodeText.Draw(g);
            }
            if (flyFingerAni != null && lostTime >= guidTemplate.FocusShowDelayTime)
            {
                flyFingerAni.Draw(g);
            }
            if (circleAni != null && lostTime >= guidTemplate.FocusShowDelayTime)
            {
                circleAni.Draw(g);
            }
            if (skipUserGuidImage != null)
            {
                skipUserGuidImage.Draw(g);
            }

            if (alertAni != null)
            {
                alertAni.Draw(g);
            }

            HeroBG.Draw(g);
            HeroColor.Draw(g);
            if (spriteHero != null)
            {
                spriteHero.Draw(g);
            }
            HeroNameBG.Draw(g);
            HeroName.Draw(g);
            if (Game.EnableGuidSwitchTrigger && TouchArea.width > 0 && TouchArea.height > 0 && isValid)
            {
                g.FillRectangle(TouchArea, testColor, null, 201);
            }
        }

        private void CheckShow()
        {
            if (guidTemplate != null)
            {
                if (lostTime >= guidTemplate.ShowDelayTime)
                {
                    if (backImage2 != null && !string.IsNullOrEmpty(guidTemplate.Text))
                    {
                        backImage2.IsVisval = true;
                        if (guidGirl != null)
                        {
                            guidGirl.IsVisval = true;
                        }
                    }

                    if (nodeText != null)
                    {
                        nodeText.IsVisval = true;
                    }

                    if (contentImage != null && !string.IsNullOrEmpty(guidTemplate.ContentImageUrl))
                    {
                        contentImage.IsVisval = true;
                    }

                }

                if (lostTime >= guidTemplate.FocusShowDelayTime)
                {
                    isValid = true;
                }

                if (isValid)
                {
                    if (alertAni != null && !string.IsNullOrEmpty(guidTemplate.AlertAnimationName))
                    {
                        alertAni.IsVisval = true;
                    }

                    if (!hasFlyFinger && TouchArea.width > 0 && TouchArea.height > 0 && string.IsNullOrEmpty(guidTemplate.AlertAnimationUrl))
                    {
                        FlyFinger();
                    }
                }


            }
        }

        public void ShowGuid(int guidId, bool sameModle)
        {
            if (sameModle)
            {
                guidTemplate = Templates.GetUserGuidTemplate(guidId);
                guidGirl.PlayNext(-0.3f);
                return;
            }

            if (isFirstGuid)
            {
                isFirstGuid = false;
                guidGirl.PlayNext(0);
            }
            else
            {
                guidGirl.PlayNext();
            }
            HasFixedFocus = false;
            hasFlyFinger = false;

            isFirstReLocation = true;
            isValid = false;
            if (nodeText != null)
            {
                nodeText.IsVisval = false;

                nodeText.Text = "";
            }

            if (backImage2 != null)
            {
                backImage2.IsVisval = false;
            }

            if (guidGirl != null)
            {
                guidGirl.IsVisval = false;
            }


            if (contentImage != null)
            {
                contentImage.IsVisval = false;
            }




            if (fingerAni != null)
            {
                fingerAni.IsVisval = false;
            }

            if (circleAni != null)
            {
                circleAni.IsVisval = false;
            }


            if (skipUserGuidImage != null)
            {
                skipUserGuidImage.IsVisval = false;
            }

            if (alertAni != null)
            {
                alertAni.IsVisval = false;
            }

            HeroName.IsVisval = false;
            HeroBG.IsVisval = false;
            HeroColor.IsVisval = false;
            HeroNameBG.IsVisval = false;
            spriteHero = null;


            lostTime = lostTime2 = 0;
            guidTemplate = Templates.GetUserGuidTemplate(guidId);

            if (guidTemplate != null)
            {
                if (guidTemplate.Type > 0)
                {
                    lastGuidType = guidType;
                    guidType = guidTemplate.Type;
                }

                Rect r = GetTouchArea(guidTemplate.TouchAreaName);
                if (!string.IsNullOrEmpty(guidTemplate.Text))
                {
                    nodeText.Text = Lang.Trans(guidTemplate.Text);
                    nodeText.ComputeSize();

                    int height = nodeText.MaxHeight + 36 + 60;
                    height = Math.Max(156, height);
                    if (guidTemplate.PanelHeight > 0)
                    {
                        height = guidTemplate.PanelHeight;
                    }
                    backImage2.SetImage(FContent.LoadImage(baseFolder + "新手引导底_02_02.png"), 50, 106, height);
                    Width = backImage2.Width;
                    Height = backImage2.Height;

                }

                if (!string.IsNullOrEmpty(guidTemplate.ContentImageUrl))
                {
                    contentImage.Image = FContent.LoadImage(baseFolder + guidTemplate.ContentImageUrl + ".png");
                }

                if (!string.IsNullOrEmpty(guidTemplate.AlertAnimationUrl.Trim()))
                {
                    int frames = guidTemplate.AlertAnimationFrames;
                    alertAni = new CAnimation(this, guidTemplate.AlertAnimationUrl, frames, 1000 * frames / 24, baseFolder, false);
                    Rect r2 = GetTouchArea(guidTemplate.AlertAnimationName);
                    alertAni.SetXY(r2.x + (r2.width - alertAni.Width) / 2 + guidTemplate.AlertAnimationOffsetX, r2.y + (r2.height - alertAni.Height) / 2 + guidTemplate.AlertAnimationOffsetY);
                }

                SetFocusPosition(r);


                if (guidTemplate.Type == UserGuidTypes.Qiandao)
                {
                    var aSignInDay = GameCenter.Controller.Model.SignIn.SignStatus.
                        FirstOrDefault(o => o.Day == 2);

                    if (aSignInDay != null)
                    {
                        if (aSignInDay.Type == RewardEventType.Hero)
                        {
                            guidTemplate.HeroTemplateId = aSignInDay.IconId;
                        }
                    }
                }

                if (guidTemplate.HeroTemplateId > 0)
                {

                    Hero heroTemplate = Templates.GetHeroTemplate(guidTemplate.HeroTemplateId);
                    if (heroTemplate != null)
                    {
                        int _x = guidTemplate.AlertAnimationOffsetX;
                        int _y = guidTemplate.AlertAnimationOffsetY;
                        HeroBG.SetXY(_x, _y);
                        string typePath = HeroViewExtend.GetQualityTypePng(heroTemplate.QualityType);
                        var image = FContent.LoadImage(baseFolder + typePath);
                        HeroColor.Image = image;
                        HeroColor.SetXY(_x + 19, _y + 12);
                        spriteHero = FSprite.CreateSpriteByID(heroTemplate.IconId, this);
                        spriteHero.SetXY(HeroColor.X + 52, HeroColor.Y + 88);
                        HeroNameBG.SetXY(_x - 22, _y + 140);
                        HeroName.SetXY(HeroNameBG.X + 92, HeroNameBG.Y + 11);
                        HeroName.Text = heroTemplate.Name;

                        HeroBG.IsVisval = true;
                        HeroName.IsVisval = true;
                        HeroColor.IsVisval = true;
                        HeroNameBG.IsVisval = true;
                    }
                }

                Show();


            }
        }

        private void ReCalculatePanelPosition(Rect rect)
        {
            float _x = rect.x;
            float _y = rect.y;

            float _w = rect.width;
            float _h = rect.height;

            int offsetX = 0;
            int offsetY = 0;


            nodeText.ComputeSize();

            if (!string.IsNullOrEmpty(guidTemplate.Text))
            {
                float posX = (Game.LOGIC_WIDTH - 600) / 2 + 95;
                float posY =  guidTemplate.BackImageY;

                backImage2.SetXY(posX, posY);

                offsetX = (int)(posX - guidTemplate.BackImageX);

                guidGirl.SetXY(Math.Max(0, posX - 138), posY + backImage2.Height - guidGirl.Height);

                if (!(_y > backImage2.Y + backImage2.Height)
                    && !(_y + _h < backImage2.Y))
                {
                    if (_y + _h / 2 > Game.LOGIC_HEIGHT / 2)
                    {
                        offsetY = (int)(backImage2.Y - (_y - backImage2.Height));
                    }
                    else
                    {
                        offsetY = (int)((_y + _h + (backImage2.Height)) - backImage2.Y);
                    }

                    backImage2.Y = backImage2.Y + offsetY;
                    guidGirl.Y = guidGirl.Y + offsetY;
                }


                int x1 = 90;
                int y1 = 30;

                if (guidTemplate.TextX > 0)
                {
                    x1 = guidTemplate.TextX;

                }

                if (guidTemplate.TextY > 0)
                {
                    y1 = guidTemplate.TextY;
                }

                nodeText.SetXY(backImage2.X + x1, backImage2.Y + y1);

            }

            if (!string.IsNullOrEmpty(guidTemplate.ContentImageUrl))
            {
                contentImage.SetXY(guidTemplate.ContentImageX + offsetX, guidTemplate.ContentImageY + offsetY);
            }
            if ((string.IsNullOrEmpty(guidTemplate.TouchAreaName.Trim()) && string.IsNullOrEmpty(guidTemplate.AlertAnimationName.Trim()) && !string.IsNullOrEmpty(guidTemplate.AlertAnimationUrl.Trim())) && alertAni != null)
            {
                alertAni.SetXY(backImage2.X + backImage2.Width / 2f + guidTemplate.AlertAnimationOffsetX, backImage2.Y + backImage2.Height + guidTemplate.AlertAnimationOffsetY);
            }
        }

        private void FlyFinger()
        {
            if (fingerAni != null && guidTemplate != null)
            {
                hasFlyFinger = true;
                flyFingerAni.IsActive = false;
                flyFingerAni.ResetScale();
                flyFingerAni.Clear();
                Vector2 dest = new Vector2(circleAni.X + circleAni.Width / 2f - 16, circleAni.Y + circleAni.Height / 2f - 15);

                Vector2 beginPos = Vector2.zero;
                if (!string.IsNullOrEmpty(guidTemplate.Text))
                {
                    beginPos = new Vector2(backImage2.X + (backImage2.Width - fingerAni.Width) / 2f - 16
                                            , backImage2.Y + (backImage2.Height - fingerAni.Height) / 2f - 15);
                }
                else
                {
                    beginPos = new Vector2((Game.LOGIC_WIDTH - fingerAni.Width) / 2 - 16
                                            , (Game.LOGIC_HEIGHT - fingerAni.Height) / 2 - 15);
                }


                fingerAni.SetXY(beginPos.x, beginPos.y);
                fingerAni.PauseEx();
                fingerAni.IsVisval = true;

                circleAni.IsVisval = false;

                float time = 0.4f;
                Vector2 speed = new Vector2((dest.x - beginPos.x) / time, (dest.y - beginPos.y) / time);
                flyFingerAni.Destinations.Enqueue(dest);
                flyFingerAni.Speeds.Enqueue(speed);
                flyFingerAni.Scales.Enqueue(Vector2.one);

                List<ComponentBase> aniList = new List<ComponentBase>();
                aniList.Add(fingerAni);

                flyFingerAni.StartFly(aniList);
            }
        }

        public UserGuidTypes GetCurrentGuidType()
        {
            return guidType;
        }

        public UserGuidTypes GetCurrentPointGuidType()
        {
            UserGuidTypes value = guidType;

            if (guidTemplate != null)
            {
                value = guidTemplate.Type;
            }

            return value;
        }

        public void SetFocusPosition(Rect rect)
        {
            TouchArea = rect;
            HasFixedFocus = true;

            if (rect.width > 0f && rect.height > 0f && string.IsNullOrEmpty(guidTemplate.AlertAnimationUrl))
            {
                if (isFirstReLocation && Game.FrmMining.IsVisable  && !string.IsNullOrEmpty(guidTemplate.TouchAreaName) && guidTemplate.TouchAreaName.TrimEnd() != ("定位矿区"))
                {
                    isFirstReLocation = false;
                    rect = GetTouchArea(guidTemplate.TouchAreaName);

                    return;

                }

                fingerAni.SetXY((int)rect.x + (int)rect.width / 2 - 16, (int)rect.y + (int)rect.height / 2 - 10);
                circleAni.SetXY((int)rect.x + ((int)rect.width - circleAni.Width) / 2, (int)rect.y + ((int)rect.height - circleAni.Height) / 2);
            }
            else if (!string.IsNullOrEmpty(guidTemplate.AlertAnimationName))
            {
                rect = GetTouchArea(guidTemplate.AlertAnimationName);
            }

            if (alertAni != null)
            {
                alertAni.SetXY(rect.x + (rect.width - alertAni.Width) / 2 + guidTemplate.AlertAnimationOffsetX, rect.y + (rect.height - alertAni.Height) / 2 + guidTemplate.AlertAnimationOffsetY);
            }
            ReCalculatePanelPosition(rect);
        }

        public int GetCurrentFocusY()
        {
            return (int)TouchArea.y;
        }

        public Dictionary<string, ComponentBase> CheckUserGuid(FrmRecordClient frm, Dictionary<string, ComponentBase> componentsMarks, bool isNeedSetPosition = true)
        {
            bool needPrepare = false;
            if (componentsMarks != null)
            {
                if (componentsMarks.Count < 1 || frm is HeroView.FrmHeroList)
                {
                    needPrepare = true;
                }
            }
            else
            {
                needPrepare = true;
            }

            if (needPrepare)
            {
                guidComponentsMarks.Clear();

                if (frm is FrmAdv)
                {
                    PrepareComponentsMark<CButton>(new FrmBase[] { frm, Game.FrmBottomMenu, Game.FrmTopMenu });
                    PrepareComponentsMark<CDataListView>(new FrmBase[] { frm });
                    PrepareComponentsMark<CButtonAnimationWJ>(new FrmBase[] { frm });
                    PrepareComponentsMark<CProgressBarMask>(new FrmBase[] { frm });
                    PrepareComponentsMark<CHitArea>(new FrmBase[] { Game.FrmTopMenu });
                }
                else if (frm is HeroView.FrmHeroInfo)
                {
                    HeroView.FrmHeroInfo frmHeroInfo = frm as HeroView.FrmHeroInfo;
                    if (frmHeroInfo.HeroInfo != null)
                        CheckUserGuidForSubCOmponment(frmHeroInfo.HeroInfo);
                }
                else if (frm is HeroView.FrmWeapon)
                {
                    HeroView.FrmWeapon frmWeapon = frm as HeroView.FrmWeapon;
                    if (frmWeapon.HeroInfo != null)
                        CheckUserGuidForSubCOmponment(frmWeapon.HeroInfo);
                }
                else if (frm is FrmMining)
                {
                    PrepareComponentsMark<CButton>(new FrmBase[] { frm });
                    PrepareComponentsMark<CDataListView>(new FrmBase[] { frm });
                    PrepareComponentsMark<CTextArea>(new FrmBase[] { frm });
                    PrepareComponentsMark<CHitArea>(new FrmBase[] { frm });

                }
                else
                {
                    PrepareComponentsMark<CButton>(new FrmBase[] { frm });
                    PrepareComponentsMark<CDataListView>(new FrmBase[] { frm });
                    PrepareComponentsMark<CImage>(new FrmBase[] { frm });
                    PrepareComponentsMark<CHitArea>(new FrmBase[] { frm });
                    PrepareComponentsMark<CTextArea>(new FrmBase[] { frm });

                }



            }
            else
            {
                guidComponentsMarks = componentsMarks;

            }

            IsNeedSwitchWindow = false;

            if (guidTemplate != null && isNeedSetPosition)
            {
                Rect r = GetTouchArea(guidTemplate.TouchAreaName);
                SetFocusPosition(r);
            }

            return guidComponentsMarks;
        }

        public void CheckUserGuidForSubCOmponment(ComponentBase cb)
        {
            guidComponentsMarks.Clear();
            PrepareComponentsMarkForHeroInfoFull<CButton>(cb);
            IsNeedSwitchWindow = false;

            if (guidTemplate != null)
            {

                Rect r = GetTouchArea(guidTemplate.TouchAreaName);
                SetFocusPosition(r);
            }
        }


        public void PrepareComponentsMark<T>(FrmBase[] frms) where T : ComponentBase
        {
            Type type = typeof(T);

            for (int i = 0; i < frms.Length; i++)
            {
                FrmBase frm = frms[i];
                List<object> components = FindComponents(type, frm);
                for (int j = 0; j < components.Count; j++)
                {
                    if (components[j] != null)
                    {
                        ComponentBase cb = components[j] as ComponentBase;
                        if (!string.IsNullOrEmpty(cb.GuidName) && !guidComponentsMarks.ContainsKey(cb.GuidName))
                        {
                            guidComponentsMarks.Add(cb.GuidName, cb);
                        }
                    }
                }

            }
        }

        public void PrepareComponentsMarkForHeroInfoFull<T>(ComponentBase cb)
        {
            Type type = typeof(T);

            List<object> components = FindComponents(type, cb);
            for (int j = 0; j < components.Count; j++)
            {
                ComponentBase cbb = components[j] as ComponentBase;
                if (cbb != null && !string.IsNullOrEmpty(cbb.GuidName) && !guidComponentsMarks.ContainsKey(cbb.GuidName))
                {
                    guidComponentsMarks.Add(cbb.GuidName, cbb);
                }


            }
        }

        private List<object> FindComponents(Type type, FrmBase frm)
        {
            List<object> components = new List<object>();
            var bf = BindingFlags.GetField | BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Instance;

            var fieldInfos = frm.GetType().GetFields(bf).Where(o =>
                o.FieldType == type || o.FieldType.IsSubclassOf(type) || o.FieldType.IsArray || o.FieldType.IsGenericType).ToArray();
            for (int i = 0; i < fieldInfos.Length; i++)
            {

                object value = fieldInfos[i].GetValue(frm);
                if (fieldInfos[i].FieldType.IsGenericType)
                {
                    if (value is List<CHeroInfo>)
                    {
                        foreach (CHeroInfo heroInfo in value as List<CHeroInfo>)
                        {
                            foreach (var v in FindComponents(type, heroInfo))
                            {
                                components.Add(v);
                            }
                        }

                    }
                }
                else if (fieldInfos[i].FieldType.IsArray)
                {
                    if (value is CButtonZoom[] && !(frm is FrmAdv))
                    {
                        foreach (CButtonZoom cb in value as CButtonZoom[])
                        {
                            components.Add(cb as CButtonZoom);
                        }
                    }
                }
                else
                {
                    components.Add(value);
                }
            }



            return components;
        }

        private List<object> FindComponents(Type type, ComponentBase bs)
        {
            List<object> components = new List<object>();
            var bf = BindingFlags.GetField | BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Instance;

            var fieldInfos = bs.GetType().GetFields(bf).Where(o => o.FieldType == type || o.FieldType.IsArray || o.FieldType.IsSubclassOf(type)).ToArray();
            for (int i = 0; i < fieldInfos.Length; i++)
            {

                object value = fieldInfos[i].GetValue(bs);
                if (fieldInfos[i].FieldType.IsArray)
                {
                    if (value is CButtonZoom[])
                    {
                        foreach (CButtonZoom cb in value as CButtonZoom[])
                        {
                            components.Add(cb as CButtonZoom);
                        }
                    }
                }
                else
                {
                    if (bs is CHeroInfo)
                    {
                        if (value != null)
                        {
                            string guidName = (value as ComponentBase).GuidName;
                            if (!string.IsNullOrEmpty(guidName) && !string.IsNullOrEmpty(guidName.Trim()))
                            {
                                guidName = Regex.Replace(guidName, @"\d", "") + bs.GuidIndex;
                                (value as ComponentBase).GuidName = guidName;

                                (value as ComponentBase).FloatX = bs.FloatX;
                                (value as ComponentBase).FloatY = bs.FloatY;
                            }

                        }
                    }
                }

                components.Add(value);
            }

            return components;
        }

        private ComponentBase FindComponent(string guidName)
        {
            ComponentBase value = null;

            if (!guidComponentsMarks.TryGetValue(guidName, out value))
            {
                string tempName = Regex.Replace(guidName, @"\d", "");
                guidComponentsMarks.TryGetValue(tempName, out value);
            }

            return value;
        }

        private Rect GetTouchArea(string guidName)
        {
            Rect r = new Rect(0f, 0f, 0f, 0f);
            if (!string.IsNullOrEmpty(guidName))
            {
                ComponentBase cb = null;
                if (guidComponentsMarks.TryGetValue(guidName, out cb))
                {
                    if (cb.GetType() == typeof(CButton) || cb.GetType().IsSubclassOf(typeof(CButton)))
                    {
                        CButton button = cb as CButton;
                        if (cb.FloatY != 0)
                        {
                            r = new Rect(button.FloatX + button.X, button.FloatY + button.Y, button.Bounds.width, button.Bounds.height);
                        }
                        else
                        {
                            r = new Rect(button.Parent.X + button.X, button.Parent.Y + button.Y, button.Bounds.width, button.Bounds.height);
                        }
                    }
                    else if (cb.GetType() == typeof(CButtonAnimationWJ))
                    {
                        r = (cb as CButtonAnimationWJ).Bounds;
                    }
                    else if (cb.GetType() == typeof(CProgressBarMask))
                    {
                        CProgressBarMask bar = cb as CProgressBarMask;
                        r = new Rect(bar.Parent.X + bar.X, bar.Parent.Y + bar.Y, bar.MaxWidth, bar.Height);
                    }
                    else if (cb.GetType() == typeof(CImage))
                    {
                        CImage image = cb as CImage;
                        r = new Rect(image.Parent.X + image.X, image.Parent.Y + image.Y, image.Image.Width, image.Image.Height);
                    }
                    else if (cb.GetType() == typeof(CTextArea))
                    {
                        CTextArea textArea = cb as CTextArea;
                        r = new Rect(textArea.Parent.X + textArea.X + textArea.FloatX, textArea.Parent.Y + textArea.Y + textArea.FloatY, textArea.Width, textArea.GetTextHeight());
                    }
                    else if (cb.GetType() == typeof(CHitArea))
                    {
                        CHitArea textArea = cb as CHitArea;
                        r = new Rect(textArea.Parent.X + textArea.X + textArea.FloatX, textArea.Parent.Y + textArea.Y + textArea.FloatY, textArea.Width, textArea.Height);
                    }
                    else if (cb.GetType() == typeof(CTextCountdown))
                    {
                        CTextCountdown textArea = cb as CTextCountdown;
                        r = new Rect(textArea.Parent.X + textArea.X + textArea.FloatX, textArea.Parent.Y + textArea.Y + textArea.FloatY, textArea.Width, textArea.GetTextHeight());
                    }
                }
                else
                {
                    cb = FindComponent(guidName);
                    if (cb != null)
                    {
                        if (cb.GetType() == typeof(CDataListView) || cb.GetType().IsSubclassOf(typeof(CDataListView)))
                        {
                            int index = 0;

                            if (int.TryParse(Regex.Replace(guidName, @"[^\d]", ""), out index))
                            {
                                CDataListView dlv = cb as CDataListView;
                                Vector2 loc = Vector2.zero;
                                if (cb.GetType() == typeof(CDataListViewForMining))
                                {
                                    Game.FrmMining.RequestLocationIndex = index;
                                }
                                else
                                {
                                    loc = dlv.GetDataLocationForMining(index);
                                    r = new Rect(loc.x, loc.y, dlv.DataSize.x * (dlv.Scale.x == 0 ? 1f : dlv.Scale.x), dlv.DataSize.y * (dlv.Scale.y == 0 ? 1f : dlv.Scale.y));
                                }

                            }

                        }

                    }

                }
            }

            if (r.x < 0 || r.x > Game.LOGIC_WIDTH - r.width)
            {
                if (guidName.IndexOf("关卡") >= 0)
                {
                    Game.FrmAdv.ScrollGameLevel();
                    return GetTouchArea(guidName);
                }
            }

            return r;
        }



        public void DrawComponentsMark(FGraphics g)
        {
            if (Game.EnableGuidSwitchTrigger && !IsNeedSwitchWindow)
            {
                List<string> keys = guidComponentsMarks.Keys.ToList();

                for (int i = 0; i < keys.Count; i++)
                {
                    ComponentBase cb = guidComponentsMarks[keys[i]];
                    if (!string.IsNullOrEmpty(cb.GuidName) && cb.IsVisval)
                    {
                        if (cb.GetType() == typeof(CButton) || cb.GetType().IsSubclassOf(typeof(CButton))
                        || cb.GetType() == typeof(CProgressBarMask) || cb.GetType() == typeof(CImage) || cb.GetType() == typeof(CHitArea))
                        {
                            if (cb.FloatX != 0 || cb.FloatY != 0)
                            {
                                g.Text(cb.GuidName, cb.FloatX + cb.X, cb.FloatY + cb.Y, Color.red, null, 0, null, 110);
                            }
                            else
                            {
                                g.Text(cb.GuidName, cb.Parent.X + cb.X, cb.Parent.Y + cb.Y, Color.red, null, 0, null, 110);
                            }

                        }
                        else if (cb.GetType() == typeof(CButtonAnimationWJ))
                        {
                            CButtonAnimationWJ button = cb as CButtonAnimationWJ;
                            g.Text(button.GuidName, button.Bounds.x, button.Bounds.y, Color.red, null, 0, null, 110);
                        }
                        else if (cb.GetType() == typeof(CTextArea))
                        {
                            g.Text(cb.GuidName, cb.Parent.X + cb.FloatX + cb.X, cb.Parent.Y + cb.FloatY + cb.Y, Color.red, null, 0, null, 110);
                        }
                        else if (cb.GetType() == typeof(CTextCountdown))
                        {
                            g.Text(cb.GuidName, cb.Parent.X + cb.FloatX + cb.X, cb.Parent.Y + cb.FloatY + cb.Y, Color.red, null, 0, null, 110);
                        }
                    }
                }
            }
        }

        public string GetMiningTouchAreaName(UserGuidTypes type)
        {

            string touchAreaName = "";

            var utt = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == type);
            while (utt != null)
            {
                if (utt.TouchAreaName.IndexOf("矿区") == 0)
                {
                    touchAreaName = utt.TouchAreaName;
                    break;
                }

                utt = Templates.GetUserGuidTemplate(utt.NextGuidId);
            }

            return touchAreaName;
        }

        public void SkipChangeWindowWaitTime()
        {
            IsNeedSwitchWindow = false;
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { baseFolder };
            }
        }
        #endregion
    }
}
