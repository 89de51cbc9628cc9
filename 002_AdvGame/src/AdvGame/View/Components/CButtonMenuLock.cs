/*
 * Menu button tied to a MenuTypes value, whose lock is shown by a child lock image that IsLocked
 * shows or hides. Clicking while locked shows a two-second floating message with the unlock
 * condition from that menu's template instead of the normal click. Unlocked clicks go to the base
 * handler, and nothing happens while Game.IsEnableEvent is false.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using Adventure.Client.Entity.Character;
using AdvGame.View.Forms;
using Adventure.Client.Entity.Template;
using UnityEngine;

namespace AdvGame.View.Components
{
    class CButtonMenuLock : CButtomZoom2
    {


        public CButtonMenuLock(FrmBase parent, FImage normal, FImage lockImage, MenuTypes type, int layerDepth = 0)
            : this(parent, normal, lockImage, null, type, layerDepth)
        {
        }

        public CButtonMenuLock(FrmBase parent, FImage normal, FImage lockImage, FImage disenable, MenuTypes type, int layerDepth = 0)
            : base(parent, normal, disenable, layerDepth)
        {
            // The lock picture is a child CImage, so LockImageScale and IsLocked act on it rather
            // than on the button image.
            this.imgLock = new CImage(parent);
            this.imgLock.Image = lockImage;
            AddChild(this.imgLock);
            this.MemuType = type;
        }

        public UnityEngine.Vector2 LockImageScale
        {
            get
            {
                return this.imgLock.Scale;
            }

            set
            {
                this.imgLock.Scale = value;
            }
        }

        public MenuTypes MemuType { get; private set; }

        private bool _isLocked;
        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                _isLocked = value;
                imgLock.IsVisval = value;
            }
        }

        CImage imgLock;

        public override void FireClick()
        {
            if (!Game.IsEnableEvent)
            {
                return;
            }
            if (this.IsLocked)
            {
                MenuTemplate menu;
                // The template is looked up by the enum's integer value.
                menu = Templates.GetMenuTemplate((int)this.MemuType);
                FrmMessage.Float(menu.UnlockCondition, 2 * 1000, null, null, null, 380);
            }
            else
            {
                base.FireClick();
            }
        }

    }
}
