namespace AdvGame.View.Components
{
    using System;
    using System.Collections.Generic;
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using UnityEngine;

    public enum SpriteActions
    {
        LeftWalk, RightWalk, UpWalk, DownWalk
    }

#if false // second copy: the enum stands in SpriteExpresions.cs, with Other
    public enum SpriteExpresions
    {
        Null, Sleep, Talk, Sweat, Digging, Fight, Hungry, Laugh, Light, Money
    }
#endif

    public class CMiningSprite : ComponentBase
    {
        /// <summary>
        /// Gets or sets 角色的左侧最大移动坐标值.
        /// </summary>
        public int MaxLeft { get; set; }

        /// <summary>
        /// Gets or sets 角色的右侧最大移动坐标值.
        /// </summary>
        public int MaxRight { get; set; }

        public override float X
        {
            get
            {
                return base.X;
            }

            set
            {
                base.X = value;
                if (currentAnimation != null)
                {
                    currentAnimation.X = value;
                }
            }
        }

        public override float Y
        {
            get
            {
                return base.Y;
            }

            set
            {
                base.Y = value;
                if (currentAnimation != null)
                {
                    currentAnimation.Y = value;
                }
            }
        }

        public new Vector2 Scale
        {
            get
            {
                return base.Scale;
            }

            set
            {
                base.Scale = value;
                if (currentAnimation != null)
                {
                    currentAnimation.Scale = value;
                }
            }
        }

        /// <summary>
        /// Gets 角色宽度.
        /// </summary>
        public int Width { get { return currentAnimation == null ? 0 : currentAnimation.Width; } }

        /// <summary>
        /// Gets 角色高度.
        /// </summary>
        public int Height { get { return currentAnimation == null ? 0 : currentAnimation.Height; } }

        private Dictionary<SpriteActions, CAnimation> actionFrames;

        private Dictionary<SpriteExpresions, CAnimationInTime> expresionFrames;

        private SpriteActions cAction = SpriteActions.DownWalk;

        private SpriteExpresions cExpresion = SpriteExpresions.Null;

        private CAnimation currentAnimation;

        private CAnimationInTime currentExpresion;

        private CImage spriteShadow;

        private Vector2 currentSpeed = Vector2.zero;

        private Vector2 destination = Vector2.zero;

        private int costTime = 0;

        private int moveTime = 0;

        private bool isMoving = false;

        private SpriteExpresions[] allExpresions = new SpriteExpresions[] 
            { SpriteExpresions.Sleep, SpriteExpresions.Talk, SpriteExpresions.Sweat, SpriteExpresions.Digging, 
                SpriteExpresions.Fight, SpriteExpresions.Hungry, SpriteExpresions.Laugh, SpriteExpresions.Light, SpriteExpresions.Money };

        private SpriteActions[] spriteActions = new SpriteActions[] { SpriteActions.LeftWalk, SpriteActions.RightWalk, SpriteActions.DownWalk };

        private System.Random rnd;

        private int lostTime;

        /// <summary>
        /// 检查周期(ms).
        /// </summary>
        private int checkMillionSeconds = 5000;

        public CMiningSprite(FrmBase parent)
            : base(parent)
        {
            actionFrames = new Dictionary<SpriteActions, CAnimation>();
            expresionFrames = new Dictionary<SpriteExpresions, CAnimationInTime>();
            rnd = new System.Random();
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (currentAnimation != null)
            {
                currentAnimation.Update(milliseconds);
                if (currentExpresion != null)
                {
                    currentExpresion.Update(milliseconds);
                    // The bubble is centred over the body with an extra 15-pixel shift to the
                    // right, and it sits directly above the head.
                    currentExpresion.X = currentAnimation.X + (currentAnimation.Width - currentExpresion.Width) * currentExpresion.Scale.x / 2 + 15;
                    currentExpresion.Y = currentAnimation.Y - currentExpresion.Height * currentExpresion.Scale.y;
                }

                if (spriteShadow != null)
                {
                    spriteShadow.X = currentAnimation.X + (currentAnimation.Width * currentAnimation.Scale.x - spriteShadow.Image.Width) / 2;
                    // The shadow is centred under the body and raised by 80% of its own height, so
                    // it overlaps the feet.
                    spriteShadow.Y = currentAnimation.Y + currentAnimation.Height * currentAnimation.Scale.y - spriteShadow.Image.Height * 0.8f;
                }

                CheckMove(milliseconds);
                // Every 5 seconds of accumulated update time, a new random action and possibly an
                // expression are chosen.
                lostTime += milliseconds;
                if (lostTime > checkMillionSeconds)
                {
                    lostTime = 0;
                    RandomAction();
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            if (spriteShadow != null)
            {
                spriteShadow.Draw(g);
            }

            if (currentAnimation != null)
            {
                currentAnimation.Draw(g);
            }

            if (currentExpresion != null)
            {
                currentExpresion.Draw(g);
            }
        }

        private void CheckMove(int milliseconds)
        {
            if (isMoving && currentAnimation != null)
            {
                costTime += milliseconds;
                // When the move time runs out, the sprite snaps to the exact destination. This
                // discards any rounding drift built up from per-frame steps, and the sprite
                // returns to the idle DownWalk pose.
                if (costTime >= moveTime)
                {
                    isMoving = false;
                    currentSpeed = Vector2.zero;
                    currentAnimation.X = destination.x;
                    X = destination.x;
                    currentAnimation.Y = destination.y;
                    Y = destination.y;
                    PlayAction(SpriteActions.DownWalk);
                }
                else
                {
                    var deltaX = currentSpeed.x * milliseconds;
                    var deltaY = currentSpeed.y * milliseconds;
                    // The animation and the component are advanced together so both report the
                    // same position.
                    X = currentAnimation.X += deltaX;
                    Y = currentAnimation.Y += deltaY;
                }
            }
        }

        public void AddAction(SpriteActions action, string basePath, string frameHead, int frames, int totalTime)
        {
            CAnimation frame = new CAnimation(Parent, frameHead, frames, totalTime, basePath);
            // Dictionary.Add throws if the same action or expression is registered twice.
            actionFrames.Add(action, frame);
        }

        public void AddExpresion(SpriteExpresions expresion, string basePath, string frameHead, int frames, int totalTime)
        {
            CAnimationInTime frame = new CAnimationInTime(Parent, frameHead, frames, totalTime, basePath);
            expresionFrames.Add(expresion, frame);
        }

        public void SetSpriteShadow(string shadowFile)
        {
            spriteShadow = new CImage(Parent);
            spriteShadow.Image = FContent.LoadImage(shadowFile);
        }

        public void PlayAction(SpriteActions action)
        {
            // For an action that was not registered, TryGetValue sets currentAnimation to null.
            // This stops updating and drawing until a registered action is played.
            if (actionFrames.TryGetValue(action, out currentAnimation))
            {
                cAction = action;
                currentAnimation.X = X;
                currentAnimation.Y = Y;
                currentAnimation.Scale = Scale;
            }
        }

        public void PlayExpresion(SpriteExpresions expresion)
        {
            if (expresionFrames.TryGetValue(expresion, out currentExpresion))
            {
                cExpresion = expresion;
                currentExpresion.Scale = Scale;
                // The expression bubble is given a lifetime of 5 through SetLife.
                currentExpresion.SetLife(5);
            }
        }

        public void MoveTo(Vector2 pos, float speed)
        {
            costTime = 0;
            // The duration is based only on horizontal distance divided by speed in pixels per ms.
            // For example, 300 pixels at 0.03 gives 10000 ms. A distance under one step makes
            // moveTime 0, the speeds become infinite or NaN, and the next update snaps straight to
            // the destination.
            moveTime = Math.Abs((int)((pos.x - X) / speed));
            destination = pos;
            var speedX = (pos.x - X) / moveTime;
            var speedY = (pos.y - Y) / moveTime;
            currentSpeed = new Vector2(speedX, speedY);
            isMoving = true;
        }

        public void RandomAction()
        {
            // UpWalk is never picked. Near either screen edge, an idle sprite is made to walk back
            // toward the middle.
            var action = spriteActions[rnd.Next(0, spriteActions.Length)];
            if (cAction == SpriteActions.UpWalk || cAction == SpriteActions.DownWalk)
            {
                if (X < Width * Scale.x)
                {
                    action = SpriteActions.RightWalk;
                }
                else if (X > Game.LOGIC_WIDTH - Width * Scale.x * 2)
                {
                    action = SpriteActions.LeftWalk;
                }
            }

            if (action != cAction)
            {
                PlayAction(action);
                if (action == SpriteActions.LeftWalk)
                {
                    // The sprite walks to a random x to its left, or to its right up to the screen
                    // width minus its scaled width. Its height stays the same.
                    MoveTo(new Vector2(rnd.Next(0, (int)X), currentAnimation.Y), 0.03f);
                }
                else if (action == SpriteActions.RightWalk)
                {
                    MoveTo(new Vector2(rnd.Next((int)X, (int)(Game.LOGIC_WIDTH - currentAnimation.Width * Scale.x)), currentAnimation.Y), 0.03f);
                }
                else
                {
                    isMoving = false;
                }
            }

            // About 39% of checks show a random mood bubble: values 61..99 out of 0..99.
            if (rnd.Next(0, 100) > 60)
            {
                var expresion = allExpresions[rnd.Next(0, allExpresions.Length)];
                PlayExpresion(expresion);
            }
        }
    }
}
