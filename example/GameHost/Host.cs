// Example host: does Unity's part for the game and no more: the device's screen, platform and folders,
// the "Main Camera" object with the Game script, the login proxy, Awake/Start, then frames and the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using AdvGame;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// One running game, set up as the engine sets it up on a 720x1280 portrait phone, run frame by frame.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Length of a frame, in game time and in real time (30 frames a second by default).
        /// </summary>
        public int FrameMilliseconds { get; set; } = 33;

        private readonly GameObject m_camera;
        private IEnumerator m_start;

        public Game Game { get; private set; }

        /// <summary>
        /// The last exception a script threw in a frame (the engine logs it and goes on).
        /// </summary>
        public Exception LastError { get; private set; }

        /// <param name="streamingAssets">The packed content folder.</param>
        /// <param name="persistentData">A local folder the game may write.</param>
        /// <param name="server">host:port of the server stand-in's HTTP side (the ADVENTURE_SERVER setting).</param>
        public Host(string streamingAssets, string persistentData, string server)
        {
            Screen.width = 720;
            Screen.height = 1280;
            Screen.dpi = 320;
            // A desktop player: StreamingAssets is a plain folder. Game.RuntimePlatform keeps the game's own
            // build setting (Android), which picks its resource address.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.dataPath = AppContext.BaseDirectory;
            Application.streamingAssetsPath = Path.GetFullPath(streamingAssets);
            Application.persistentDataPath = Path.GetFullPath(persistentData);
            Directory.CreateDirectory(Application.persistentDataPath);
            Environment.SetEnvironmentVariable("ADVENTURE_SERVER", server);

            m_camera = new GameObject("Main Camera");
            m_camera.AddComponent<Camera>();
            Game = m_camera.AddComponent<Game>();
            Send("Awake");
            // The phone's Java side passes its build's platform key; the ADVENTURE_PLATFORM setting picks it here.
            Game.SetPlatformProxy(Environment.GetEnvironmentVariable("ADVENTURE_PLATFORM") ?? "dalvatra");
            m_start = Game.Start();
        }

        /// <summary>
        /// What the player sees: the visible forms, bottom to top, by class name (read from the game's form list,
        /// as this host draws nothing).
        /// </summary>
        public string Forms
        {
            get
            {
                IEnumerable forms = (IEnumerable)typeof(Game).GetField("m_formList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
                List<string> names = new List<string>();
                foreach (FrmBase form in forms ?? new FrmBase[0])
                {
                    if (form.IsVisable)
                    {
                        names.Add(form.GetType().Name);
                    }
                }
                return string.Join(" ", names);
            }
        }

        /// <summary>
        /// Runs one frame: the rest of Start (a coroutine), Update, then rendering; waits out the frame's time.
        /// While the game is paused only the time passes.
        /// </summary>
        public void Frame()
        {
            Stopwatch watch = Stopwatch.StartNew();
            if (Paused)
            {
                Thread.Sleep(FrameMilliseconds);
                return;
            }
            Time.frameCount++;
            Time.smoothDeltaTime = FrameMilliseconds / 1000f;
            try
            {
                StepStart();
                Send("Update");
                Send("OnPreRender");
                Send("OnPostRender");
            }
            catch (Exception ex)
            {
                LastError = ex;
                Debug.LogError(ex);
            }
            Input.EndFrame();
            int rest = FrameMilliseconds - (int)watch.ElapsedMilliseconds;
            if (rest > 0)
            {
                Thread.Sleep(rest);
            }
        }

        public void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Runs frames until done holds (true) or maxFrames have run (false).
        /// </summary>
        public bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Frame();
            }
            return done();
        }

        /// <summary>
        /// A finger down at logic (x, y) (720 wide, origin top-left) for one frame, then up.
        /// </summary>
        public void Tap(float x, float y)
        {
            SetFinger(x, y);
            Input.SetMouseButton(0, true);
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
        }

        /// <summary>
        /// A finger down at logic (x1, y1), moved in steps over the given frames to (x2, y2), then up.
        /// </summary>
        public void Drag(float x1, float y1, float x2, float y2, int frames)
        {
            frames = Math.Max(frames, 1);
            for (int i = 0; i <= frames; i++)
            {
                SetFinger(x1 + (x2 - x1) * i / frames, y1 + (y2 - y1) * i / frames);
                Input.SetMouseButton(0, true);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }

        /// <summary>
        /// The game sent to the background (paused) or brought back, told to the scripts as the engine tells
        /// them: OnApplicationFocus(false) then OnApplicationPause(true); back, OnApplicationPause(false) then
        /// OnApplicationFocus(true). No frame runs while the game is paused.
        /// </summary>
        public void Pause(bool pause)
        {
            try
            {
                if (pause)
                {
                    Send("OnApplicationFocus", false);
                    Send("OnApplicationPause", true);
                }
                else
                {
                    Send("OnApplicationPause", false);
                    Send("OnApplicationFocus", true);
                }
            }
            catch (Exception ex)
            {
                LastError = ex;
                Debug.LogError(ex);
            }
            Paused = pause;
        }

        public bool Paused { get; private set; }

        /// <summary>
        /// A message from the phone's Java side, as a platform SDK answers (its login, for one): the engine calls
        /// the method with the text on every script of the camera object (UnitySendMessage).
        /// </summary>
        public void SdkMessage(string method, string message)
        {
            try
            {
                Send(method, message);
            }
            catch (Exception ex)
            {
                LastError = ex;
                Debug.LogError(ex);
            }
        }

        private void SetFinger(float x, float y)
        {
            float startX = (1 - FGraphics.DPI_FIXED) * Screen.width / 2;
            Input.mousePosition = new Vector3(x / Game.LOGIC_WIDTH * Screen.width * FGraphics.DPI_FIXED + startX,
                Screen.height - y / Game.LOGIC_HEIGHT * Screen.height, 0);
        }

        /// <summary>
        /// Types text into the open on-screen keyboard and closes it with Done; false when none is open.
        /// </summary>
        public bool Type(string text)
        {
            TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
            if (keyboard == null || !TouchScreenKeyboard.visible)
            {
                return false;
            }
            keyboard.text = text;
            Frame();
            keyboard.Close(false);
            Frame();
            return true;
        }

        /// <summary>
        /// The Escape key (the phone's back button) pressed for one frame.
        /// </summary>
        public void Escape()
        {
            Input.SetKey(KeyCode.Escape, true);
            Frame();
            Input.SetKey(KeyCode.Escape, false);
            Frame();
        }

        /// <summary>
        /// The player quits: the scripts are disabled (the game closes its connection).
        /// </summary>
        public void Quit()
        {
            Send("OnDisable");
        }

        private void StepStart()
        {
            IEnumerator start = m_start;
            WWW www = start == null ? null : start.Current as WWW;
            if (start == null || www != null && !www.isDone)
            {
                return;
            }
            m_start = null;
            if (start.MoveNext())
            {
                m_start = start;
            }
        }

        /// <summary>
        /// Calls the method on every script of the camera object, as the engine does.
        /// </summary>
        private void Send(string method, object value = null)
        {
            try
            {
                m_camera.SendMessage(method, value);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
