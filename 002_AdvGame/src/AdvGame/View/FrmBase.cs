/*
 * Base for the game's forms. It holds position, offsets, size, opacity, scale and visibility, and
 * Update and Draw do nothing while the form is hidden. Setting IsVisable drives resource handling.
 * A show first makes sure the images under UsingImageRoot are loaded, showing the loading form and
 * polling a Game task until they are. A hide unloads what Game reports as unused. Show, ShowDialog
 * and Close pass through the OnShowing and OnClosing hooks before handing the form to Game.
 * FrmRecordClient reports how long each form took to open and stayed open, queuing the reports
 * while the network is down, and starts user-guide checks once the form is shown.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AdvGame.FScene.Content;
using AdvGame.View.Forms.HeroView;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View {
    public abstract class FrmBase {

        public abstract FrmType Type { get; }

        public AniQueue AniQueue {
            get {
                return _aniQueue;
            }
        }

        /// <summary>
        /// Raw position; the X getter adds OffsetX to it.
        /// </summary>
        private float m_x;

        private float m_y;

        private int m_width;

        private int m_height;

        private int m_offsetX;

        private int m_offsetY;

        public bool UseDefaultAnimation {
            get { return m_useDefaultAnimation; }
            set { m_useDefaultAnimation = value; }
        }

        private float m_opacity = 1f;
        public float Opacity {
            get { return m_opacity; }
            set { m_opacity = value; }
        }

        private float m_scale = 1f;
        public float Scale {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public int Width {
            get {
                return m_width;
            }
            set {
                m_width = value;
                ComputeBounds();
            }
        }

        public int Height {
            get {
                return m_height;
            }
            set {
                m_height = value;
                ComputeBounds();
            }
        }

        /// <summary>
        /// Recomputed by every setter of X, Y, Width, Height and the offsets; used for the
        /// outside-click test and as the draw scale reference.
        /// </summary>
        private Rect m_bounds;

        private AniQueue _aniQueue;

        private bool m_showLoading = true;
        public bool ShowLoading {
            get { return m_showLoading; }
            set { m_showLoading = value; }
        }

        public FrmBase(Game game) {
            this.Game = game;
            _aniQueue = new AniQueue(this);
        }

        private void ComputeBounds() {
            // Uses the X and Y getters, so the bounds include the current offsets.
            m_bounds = new Rect(X, Y, Width, Height);
        }

        private bool m_useDefaultAnimation = true;

        public bool IsLoaded {
            get;
            private set;
        }

        public Game Game {
            get;
            private set;
        }

        public int ElapseMilliseconds {
            get;
            private set;
        }

        public void Update(int milliseconds) {
            if (IsVisable) {
                // A modal form takes the input handle only if nobody holds it; a modal Top form
                // also treats any click outside its bounds as an outside close.
                if (Modal) {
                    if (FInput.handleObject == null) {
                        FInput.handleObject = this;
                    }
                    if (Type == FrmType.Top) {
                        var mouseX = FInput.MouseX;
                        var mouseY = FInput.MouseY;
                        if (FInput.MouseType == FMouseType.Clicked) {
                            if (!m_bounds.Contains(new Vector2(mouseX, mouseY))) {
                                FireOutsideClose();
                            }
                        }
                    }
                }
                // Accumulates only while visible and is never reset here.
                ElapseMilliseconds += milliseconds;
                OnUpdate(milliseconds);
            }
        }

        public void Draw(FGraphics g) {
            if (IsVisable) {
                if (Modal) {
                    // Modal forms fill the screen before drawing their own content.
                    g.FillScreen();
                }
                var tempOpacity = g.Opacity;
                var tempScale = g.Scale;
                var tempScaleReference = g.ScaleReference;
                g.Scale = Scale;
                g.Opacity = Opacity;
                g.ScaleReference = m_bounds;
                OnDraw(g);
                // Texts are flushed before the graphics state is restored, while this form's
                // opacity and scale are still set.
                g.FlushTexts();
                g.Opacity = tempOpacity;
                g.Scale = tempScale;
                g.ScaleReference = tempScaleReference;
            }
        }

        DateTime lastOutsideCloseTime = DateTime.Now;
        private void FireOutsideClose() {
            // Outside clicks within 300 ms of the previous one are ignored; the timer starts at
            // construction, so clicks in the form's first 300 ms are ignored too.
            if ((DateTime.Now - lastOutsideCloseTime).TotalMilliseconds < 300) {
                //防止连续触发
                return;
            }
            lastOutsideCloseTime = DateTime.Now;
            if (OutsideClick != null) {
                OutsideClick(this, EventArgs.Empty);
            }
        }

        public event EventHandler OutsideClick;

        protected abstract void OnUpdate(int milliseconds);

        protected abstract void OnDraw(FGraphics g);

        public float X {
            get {
                // Setting X to 10 with OffsetX 5 reads back 15.
                return m_x + OffsetX;
            }
            set {
                m_x = value;
                ComputeBounds();
            }
        }

        public float Y {
            get {
                return m_y + OffsetY;
            }
            set {
                m_y = value;
                ComputeBounds();
            }
        }

        public int OffsetX {
            get {
                return m_offsetX;
            }
            set {
                m_offsetX = value;
                ComputeBounds();
            }
        }

        public int OffsetY {
            get {
                return m_offsetY;
            }
            set {
                m_offsetY = value;
                ComputeBounds();
            }
        }

        public bool Modal { get; internal set; }

        protected bool m_isVisable;

        private bool m_loading;

        private bool m_showPending;

        public bool IsVisable {
            get {
                return m_isVisable;
            }
            set {
                // While images are loading, only the requested state is recorded and applied
                // when loading ends.
                if (m_loading) {
                    m_showPending = value;
                    return;
                }
                // Setting the current value again does nothing.
                if (m_isVisable != value) {
                    var list = new List<String>();
                    // Collects the real resource paths under every declared image root; these are
                    // what get checked, loaded and later unloaded.
                    foreach (var path in UsingImageRoot) {
                        list.AddRange(FContent.GetRealResourceLinks(path));
                    }
                    var inculdes = list.ToArray();
                    if (value) {
                        // If everything is already loaded, the form becomes visible at once and
                        // OnShowed runs synchronously.
                        if (FContent.AllIsLoaded(inculdes)) {
                            m_isVisable = true;
                            OnShowed();
                        }
                        else {
                            // done is what the polling task returns, so the task keeps running
                            // until the load-complete callback sets it.
                            bool done = false;
                            m_loading = true;
                            m_showPending = true;
                            // Sets the loading form's field directly, bypassing the loading logic
                            // of its own IsVisable setter.
                            if (ShowLoading) { Game.FrmLoading.m_isVisable = true; } //[Loading的显示]
                            InvokeTask task = null;
                            task = Game.Invoke(
                                (t) => {
                                    //执行[Loading的动画]
                                    Game.FrmLoading.Update(0);
                                    // Until the task's Timer passes 500, each poll only animates
                                    // the loading form; IsInited ensures the copy-and-load starts
                                    // just once.
                                    if (task.Timer > 500 && task.IsInited == false) {
                                        task.IsInited = true;
                                        FContent.CopyStreamFilesToSDCard(inculdes, 0, (f, s) => {
                                            //执行[Loading的动画]
                                            Game.FrmLoading.Update(0);
                                        }, () => {
                                            m_loading = false;
                                            // m_showPending is false when Close ran during
                                            // loading; the form then stays hidden and the
                                            // resources Game reports as unused are unloaded.
                                            if (m_showPending) {
                                                m_isVisable = true;
                                                OnShowed();
                                            }
                                            else {
                                                foreach (var path in Game.GetOtherDoNotUsing(inculdes)) {
                                                    FContent.UnLoad(path);
                                                }
                                            }
                                            Game.FrmLoading.m_isVisable = false; //[Loading的隐藏]
                                            done = true;
                                        }, (index, inculde) => {
                                            // Called for each resource path to load it into
                                            // content.
                                            FContent.LoadContent(inculde);
                                        });
                                    }
                                    return done;//循环结束
                                }
                            );
                        }
                    }
                    else {
                        // Hiding resets IsLoaded, unloads the unused resources and then raises
                        // Closed through OnClosed.
                        m_isVisable = false;
                        IsLoaded = false;
                        foreach (var path in Game.GetOtherDoNotUsing(inculdes)) {
                            FContent.UnLoad(path);
                        }
                        OnClosed();
                    }
                }
            }
        }

        /// <summary>
        /// Show and ShowDialog differ only in Modal; both do nothing when OnShowing returns false.
        /// </summary>
        public void Show() {
            if (OnShowing()) {
                Modal = false;
                Game.StartShowWindows();
                Game.Show(this);
            }
        }

        public void ShowDialog() {
            if (OnShowing()) {
                Modal = true;
                Game.StartShowWindows();
                Game.Show(this);
            }
        }

        public void Close() {
            if (OnClosing()) {
                // Closing during a load cancels the pending show, so the load completion unloads
                // instead of showing.
                if (m_loading) m_showPending = false;
                Game.Close(this);
            }
        }


        internal void OnLoaded() {
            // Game is expected to call this; IsLoaded is set before the InternalLoaded hook runs.
            IsLoaded = true;
            InternalLoaded();
        }

        protected virtual void InternalLoaded() {

        }

        public abstract String[] UsingImageRoot { get; }

        public event EventHandler<EventArgs> Closed;

        protected virtual void OnClosed() {
            if (Closed != null) {
                Closed(this, EventArgs.Empty);
            }
        }

        protected virtual bool OnShowing() { return true; }

        protected virtual void OnShowed() {

        }

        protected virtual bool OnClosing() { return true; }
    }

    public abstract class FrmRecordClient : FrmBase {
        protected FrmRecordClient(Game game)
            : base(game) {
            this.guidComponentsMarks = new Dictionary<string, ComponentBase>();
        }

        public abstract Adventure.Client.Entity.Common.WimdowsType WimdowsType { get; }

        protected override bool OnShowing() {
            // Marks when showing began, so OnShowed can report the time taken to become visible.
            this.startShowTime = DogSE.Library.Time.OneServer.NowTime;
            return base.OnShowing();
        }

        protected override void OnShowed() {
            var usedTime = DogSE.Library.Time.OneServer.NowTime - this.startShowTime;
            // Resets the start time so OnClosing reports how long the form stayed open.
            this.startShowTime = DogSE.Library.Time.OneServer.NowTime;
            // While disconnected, reports are queued in static lists shared by all forms and sent
            // ahead of the next report once connected.
            if (GameCenter.Controller.Net.Connected) {
                if (openCache.Count > 0) {
                    foreach (var item in openCache) {
                        GameCenter.Controller.System.PlayerOpenForm(item.type, item.timeMs);
                    }
                    openCache.Clear();
                }
                GameCenter.Controller.System.PlayerOpenForm(this.WimdowsType, (int)usedTime.TotalMilliseconds);
            }
            else {
                openCache.Add(new OpenData() { type = WimdowsType, timeMs = (int)usedTime.TotalMilliseconds, });
            }
            base.OnShowed();
            //不用引导的窗口切换太快的话① 不会认为是切换窗口②guidComponentsMarks中的控件已经销毁。
            if (Game.FrmUserGuid != null) {
                Game.Invoke((o) => {
                    // The guide check waits until OffsetY is 0; returning false keeps the invoke
                    // pending.
                    if (this.OffsetY != 0) { return false; }
                    Game.FrmUserGuid.CheckUserGuid(this, guidComponentsMarks, true);
                    Game.FrmUserGuid.SkipChangeWindowWaitTime();
                    return true;
                }, null);
            }
        }

        protected override void InternalLoaded() {
            this.isLoaded = true;
        }

        protected override bool OnClosing() {
            var usedTime = DogSE.Library.Time.OneServer.NowTime - this.startShowTime;
            if (GameCenter.Controller.Net.Connected) {
                if (closeCache.Count > 0) {
                    foreach (var item in closeCache) {
                        GameCenter.Controller.System.PlayerCloseForm(item.type, item.timeMs, item.fps);
                    }
                    closeCache.Clear();
                }
                // The fps value sent is always 0.
                GameCenter.Controller.System.PlayerCloseForm(this.WimdowsType, (int)usedTime.TotalMilliseconds, 0);
            }
            else {
                closeCache.Add(new CloseData() { type = WimdowsType, timeMs = (int)usedTime.TotalMilliseconds, fps = 0, });
            }
            return base.OnClosing();
        }

        protected override void OnClosed() {
            base.OnClosed();
        }

        static List<OpenData> openCache
            = new List<OpenData>();
        static List<CloseData> closeCache
            = new List<CloseData>();

        struct CloseData {
            public Adventure.Client.Entity.Common.WimdowsType type;
            public int timeMs;
            public int fps;
        }

        struct OpenData {
            public Adventure.Client.Entity.Common.WimdowsType type;
            public int timeMs;
        }

        public Dictionary<String, ComponentBase> GetGuidComponentMarks() {
            return this.guidComponentsMarks;
        }

        Dictionary<String, ComponentBase> guidComponentsMarks;
        bool isLoaded;

        DateTime startShowTime;

        /// <summary>
        /// Returns null when no component is registered under the name.
        /// </summary>
        public ComponentBase FindGuidComponentByName(string name) {
            ComponentBase c = null;
            this.guidComponentsMarks.TryGetValue(name, out c);
            return c;
        }
    }
}
