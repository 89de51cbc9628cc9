/*
 * Base for an item in FrmMessage's list, where Update returning true means finished. The default
 * returns true at once, so a subclass that does not override it is dropped on its first update.
 */
using UnityEngine;
using AdvGame.FScene.Graphics;
using DogSE.Library.Log;
using AdvGame.RichText;

namespace AdvGame.View.Forms
{
    abstract class Message
    {
        /// <summary>
        /// 当前消息所在的消息盒子
        /// </summary>
        public FrmMessage Parent { get; private set; }

        public Message(FrmMessage mb)
        {
            this.Parent = mb;
        }

        public virtual bool Update(int m)
        {
            return true;
        }

        public virtual void Draw(FGraphics g)
        { }
    }
}
