/*
 * Moves a group of components along a chain of legs queued by callers. StartFly takes the next
 * destination, plus the target scale, speed, time and acceleration when these are queued. OnUpdate
 * then advances every visible component with one shared speed and acceleration, rescaling as the
 * remaining distance shrinks. A component stops once its next step would take it farther from the
 * destination. When all have stopped, FirstEndEvent fires; on a later frame the next leg starts
 * or, with no destinations left, AllEndEvent fires.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CFlyAnimation : ComponentBase
    {
        private List<ComponentBase> components = new List<ComponentBase>();

        // 目标位置.
        private UnityEngine.Vector2 currentDestination = UnityEngine.Vector2.zero;

        //目标加速度.
        private UnityEngine.Vector2 currentAcceleration = UnityEngine.Vector2.zero;

        private UnityEngine.Vector2 currentScale = UnityEngine.Vector2.zero;
        private UnityEngine.Vector2 currentSpeed = UnityEngine.Vector2.zero;
        /// <summary>
        /// Per component, the smallest distance to the destination reached so far. A step is
        /// applied only if it does not exceed this.
        /// </summary>
        private List<double> deltaDistances;
        /// <summary>
        /// Per component, the distance at the start of the leg, used as the denominator when
        /// interpolating scale.
        /// </summary>
        private List<double> lastDistances;
        private bool isFirstEnd = false;
        private bool isAllEnd = false;
        /// <summary>
        /// Leg duration in seconds. It is never cleared by StartFly, so a leg with no queued time
        /// reuses the previous value.
        /// </summary>
        private float currentTime = 0;

        public Queue<UnityEngine.Vector2> Speeds
        {
            get;
            set;
        }

        //加速度列表.
        public Queue<UnityEngine.Vector2> Accelerations
        {
            get;
            set;
        }

        //目的地列表.
        public Queue<UnityEngine.Vector2> Destinations
        {
            get;
            set;
        }

        public Queue<UnityEngine.Vector2> Scales
        {
            get;
            set;
        }

		public Queue<float> Times
		{
			get;
			set;
		}

        public int OverSplashCount
        {
            get;
            set;
        }

        public int SplashCount
        {
            get;
            set;
        }

        public bool NeedDrawSplash
        {
            get;
            set;
        }

        public bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// Setting the scale also pushes it to each non-null component in the current list.
        /// </summary>
        override public UnityEngine.Vector2 Scale
        {
            get
            {
                return base.Scale;
            }
            set
            {
                for (int i = 0; i < this.components.Count; i++)
                {
                    ComponentBase c = components[i];
                    if (c != null)
                    {
                        c.Scale = value;
                    }
                }

                base.Scale = value;
            }
        }

        public event System.EventHandler<System.EventArgs> FirstEndEvent;

        public event System.EventHandler<System.EventArgs> AllEndEvent;

        public CFlyAnimation(FrmBase parent) : base(parent)
        {
            this.deltaDistances = new List<double>();
            this.lastDistances = new List<double>();
            this.Accelerations = new Queue<UnityEngine.Vector2>();
            this.Destinations = new Queue<UnityEngine.Vector2>();
            this.Scales = new Queue<UnityEngine.Vector2>();
            this.Speeds = new Queue<UnityEngine.Vector2>();
			this.Times = new Queue<float>();
			this.ResetOverSplashSetting();

			this.IsActive = false;
		}

        /// <summary>
        /// Motion uses constant acceleration over the frame time in seconds. At speed (200, 0) with
        /// no acceleration, a 16 ms frame moves X by 3.2. The shared speed is advanced inside the
        /// component loop, once per visible component.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            if (!this.IsActive)
            {
                return;
            }

            if (this.components != null)
            {
                int doneCount = 0;

                for (int i = 0; i < this.components.Count; i++)
                {
                    ComponentBase c = components[i];

                    if (c != null && c.IsVisval)
                    {
                        float t = milliseconds / 1000.0f;
                        double a = Math.Pow(t, 2) / 2;

                        float deltaX = (float)(this.currentSpeed.x * t + this.currentAcceleration.x * a);
                        float deltaY = (float)(this.currentSpeed.y * t + this.currentAcceleration.y * a);

                        this.currentSpeed.x += this.currentAcceleration.x * t;
                        this.currentSpeed.y += this.currentAcceleration.y * t;

                        double distance = AdvGame.FScene.FMathHepler.GetDistance(new UnityEngine.Vector2(c.X + deltaX, c.Y + deltaY), this.currentDestination);

                        // A step that would end farther away than the best distance so far is not
                        // applied. The component stays put and counts as done, which is how
                        // overshooting the destination ends the leg.
                        if (distance <= this.deltaDistances[i])
                        {
                            this.deltaDistances[i] = distance;
                            c.X += deltaX;
                            c.Y += deltaY;

                            // Scale shrinks linearly with the remaining distance toward the
                            // target, using the x terms for both axes. For example, target 0.5 at
                            // half the starting distance gives 0.5 * 0.5 + 0.5 = 0.75. This step
                            // is skipped when either target axis is 1.
                            if (this.currentScale.x != 1.0f && this.currentScale.y != 1.0f)
                            {
                                float fixScale = (float)(distance / this.lastDistances[i]) * (1 - this.currentScale.x);
                                this.Scale = new UnityEngine.Vector2(fixScale + this.currentScale.x, fixScale + this.currentScale.y);
                            }
                        }
                        else
                        {
                            doneCount++;
                        }

                        c.Update(milliseconds);
                    }
                }

                // FirstEndEvent is raised on the first frame all components report stopped. Only
                // on a later frame with all stopped does the next leg start or the chain finish.
                if (doneCount == this.components.Count)
                {
                    if (!this.isFirstEnd)
                    {
                        this.isFirstEnd = true;
                        if (this.FirstEndEvent != null)
                        {
                            this.FirstEndEvent(this, new EventArgs());
                        }
                    }
                    else if (!isAllEnd)
                    {
                        if (this.Destinations.Count > 0)
                        {
                            this.StartFly(this.components);
                        }
                        else
                        {
                            isAllEnd = true;

                            // Only when AllEndEvent has a handler does the animation deactivate,
                            // apply the final target scale, snap every component onto the
                            // destination and set NeedDrawSplash.
                            if (this.AllEndEvent != null)
                            {
                                this.IsActive = false;
                                this.Scale = currentScale;

                                foreach (ComponentBase cmp in components)
                                {
                                    cmp.X = currentDestination.x;
                                    cmp.Y = currentDestination.y;
                                }
                                NeedDrawSplash = true;
                                this.AllEndEvent(this, new EventArgs());
                            }
                        }
                    }
                }
            }

            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            if (!this.IsActive)
            {
                return;
            }

            if (this.components != null)
            {
                for (int i = 0; i < this.components.Count; i++)
                {
                    ComponentBase c = components[i];
                    if (c != null && c.IsVisval)
                    {
                        c.Draw(g);
                    }
                }
            }

            base.OnDraw(g);
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy. Without a queued destination it only resets
        /// state and leaves IsActive unchanged. A missing scale or time keeps the previous value,
        /// while a missing speed becomes zero.
        /// </summary>
        public void StartFly(List<ComponentBase> flyList)
        {
            this.isFirstEnd = false;
            this.isAllEnd = false;
            this.components = flyList;
            this.deltaDistances.Clear();
            this.lastDistances.Clear();

            if (this.components != null && this.Destinations.Count > 0)
            {
                currentDestination = this.Destinations.Dequeue();
                if (this.Scales.Count > 0)
                {
                    currentScale = this.Scales.Dequeue();
                }
                if (this.Speeds.Count > 0)
                {
                    currentSpeed = this.Speeds.Dequeue();
                }
                else
                {
                    currentSpeed = Vector2.zero;
                }

                if (this.Times.Count > 0)
                {
                    currentTime = this.Times.Dequeue();
                }

                for (int i = 0; i < this.components.Count; i++)
                {
                    ComponentBase c = components[i];

                    if (c != null)
                    {
                        // Only the first component decides the motion. A queued acceleration is
                        // used as given. Otherwise, a positive time sets the speed so that
                        // component covers the gap in that time, with zero acceleration: from X
                        // 100 to 400 in 0.5 s gives 600 per second. With neither, the previous
                        // acceleration stays.
                        if (i == 0)
                        {
                            if (this.Accelerations.Count > 0)
                            {
                                this.currentAcceleration = this.Accelerations.Dequeue();
                            }
                            else if (currentTime > 0)
                            {
                                currentAcceleration = Vector2.zero;
                                currentSpeed = new Vector2((currentDestination.x - c.X) / currentTime, (currentDestination.y - c.Y) / currentTime);
                            }
                        }

                        // Both lists start at the current distance. deltaDistances shrinks as the
                        // component approaches, while lastDistances stays fixed for the leg.
                        this.deltaDistances.Add(AdvGame.FScene.FMathHepler.GetDistance(new UnityEngine.Vector2(c.X, c.Y), this.currentDestination));
                        this.lastDistances.Add(AdvGame.FScene.FMathHepler.GetDistance(new UnityEngine.Vector2(c.X, c.Y), this.currentDestination));
                    }
                }

                this.IsActive = true;
            }
        }

        public void ResetOverSplashSetting()
        {
            this.NeedDrawSplash = false;
            this.SplashCount = OverSplashCount;
        }

        //RESET cScale
        public void ResetScale()
        {
            this.Scale = new UnityEngine.Vector2(1.0f, 1.0f);
        }

        /// <summary>
        /// While components exist, X and Y report the first component's position, so readers follow
        /// the flying item. Setting them only changes this component's own position.
        /// </summary>
        public override float X
        {
            get
            {
                if (components.Count > 0)
                {
                    return this.components[0].X;
                }

                return base.X;
            }
            set
            {
                base.X = value;
            }
        }

        public override float Y
        {
            get
            {
                if (components.Count > 0)
                {
                    return this.components[0].Y;
                }

                return base.Y;
            }
            set
            {
                base.Y = value;
            }
        }

        /// <summary>
        /// Because StartFly keeps the caller's list, clearing components here also empties that
        /// list.
        /// </summary>
        internal void Clear()
        {
            this.Speeds.Clear();
            this.Accelerations.Clear();
            this.Times.Clear();
            this.Scales.Clear();
            this.Destinations.Clear();
            this.components.Clear();
        }
    }
}
