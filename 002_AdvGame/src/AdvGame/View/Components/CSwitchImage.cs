/*
 * Loads a fixed set of numbered frame images and shows one at a time, switching frames by fading
 * the current one out. The position and opacity setters copy each value onto every frame, so
 * whichever frame becomes current is already placed. Each visible update adds DeltaOpacity to the
 * current frame. When that frame's opacity falls below zero, the fade stops, the frame is restored
 * to full opacity and ChangeNextImageEvent is raised, which leaves the listener to pick the next
 * frame through PlayNext. PlayNext(float) only starts a fade. The other two overloads jump to a
 * random frame or a given frame and cancel any fade.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using System;

namespace AdvGame.View.Components
{
    public  class CSwitchImage : ComponentBase
    {
        private CImage lastFrame;
        private CImage[] frameList;
        private Random rnd;
        /// <summary>
        /// Declared with new, so it hides the base property: the copy to every frame happens only
        /// when Opacity is set through a CSwitchImage-typed reference.
        /// </summary>
        public new float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                base.Opacity = value;
                for (int i = 0; i < this.frameList.Length; i++)
                {
                    this.frameList[i].Opacity = value;
                }
            }
        }
        public override float X
        {
            get
            {
                return base.X;
            }
            set
            {
                base.X = value;
                for (int i = 0; i < this.frameList.Length; i++)
                {
                    this.frameList[i].X = value;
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
                for (int i = 0; i < this.frameList.Length; i++)
                {
                    this.frameList[i].Y = value;
                }
            }
        }
		/// <summary>
		/// The size follows the frame currently shown, so it can change whenever the frame
		/// switches.
		/// </summary>
		public int Width
        {
			get { return this.frameList[currentFrame].Image.Width; }
        }
        public int Height
        {
			get {  return this.frameList[currentFrame].Image.Height; }
        }

        private int currentFrame;
        public float DeltaOpacity { get; set; }

        public event EventHandler<EventArgs> ChangeNextImageEvent;
        public CSwitchImage(FrmBase parent,string animationHead, int frames, string basePath,int layerDepth = 120, int nameLength = 4)
            : base(parent)
        {
            this.rnd = new Random();
            this.frameList = new CImage[frames];
            // File numbers start at 1 while array slots start at 0; with basePath "ui/", head
            // "fire" and nameLength 4, slot 0 loads ui/fire0001.png.
            for (int i = 1; i <= frames; i++)
            {
                this.frameList[i - 1] = new CImage(parent);
                // Builds a format such as "{0:D4}", so the frame number is zero-padded to
                // nameLength digits.
                string num = string.Format("{0:D" + nameLength + "}", i);
                string imagePath = string.Format("{0}{1}{2}.png",basePath, animationHead,num);
                this.frameList[i - 1].Image = FContent.LoadImage(imagePath);
            }
            this.currentFrame = 0;
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (this.IsVisval)
            {
                this.frameList[this.currentFrame].Update(milliseconds);
                this.frameList[this.currentFrame].Opacity += DeltaOpacity;
              if (frameList[currentFrame].Opacity < 0)
                {
                    // DeltaOpacity is zeroed before the event is raised, so no further fading
                    // happens until a handler calls PlayNext(float) again.
                    DeltaOpacity = 0;
                    frameList[currentFrame].Opacity = 1;
                    if (ChangeNextImageEvent != null)
                    {
                        ChangeNextImageEvent(this, new EventArgs());
                    }
                }
                // The base update, like the frame update, runs only while the control is visible.
                base.OnUpdate(milliseconds);
            }
          
        }

        protected override void OnDraw(FGraphics g)
        {
            if (this.IsVisval)
            {

                this.frameList[this.currentFrame].Draw(g);
                base.OnDraw(g);
            }
          
        }

        private int RandomFrame()
        {
            return this.rnd.Next(0,this.frameList.Length);
        }

        /// <summary>
        /// Advances one frame and wraps to the first frame after the last.
        /// </summary>
        private void GoNextFrame()
        {
            this.currentFrame++;
            if (this.currentFrame >= this.frameList.Length)
            {
                this.currentFrame = 0;
            }
        }

        public void PlayNext(float op)
        {
            DeltaOpacity = op;
            
        }
      

        /// <summary>
        /// Picks a random frame, which can be the one already showing, and cancels any fade in
        /// progress.
        /// </summary>
        public void PlayNext()
        {
            this.currentFrame = this.RandomFrame();
            this.DeltaOpacity = 0;
        }
        /// <summary>
        /// 指定播放frame
        /// </summary>
        /// <param name="frame"></param>
        public void PlayNext(int frame)
        {
            // The index is zero-based and refers to the array slot, not the one-based number in
            // the file name.
            this.currentFrame = frame;
            this.DeltaOpacity = 0;
        }
        
    }
}
