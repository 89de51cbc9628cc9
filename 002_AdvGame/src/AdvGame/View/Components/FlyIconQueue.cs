/*
 * Moves a set of icon components toward target components found by name, then reports completion.
 * CreateFlyIconQueue stores the icons and their types, which are paired by index, and clears
 * IsFlying. DoFlyIconQueue maps each type to a dictionary key and takes the target's position,
 * keeping the icon's own position when no target is found. It then starts a 1500 ms tween and sets
 * IsFlying so updates and draws reach the icons. Each tween step moves the icons by a fraction of
 * their remaining distance and shrinks them. The completion callback snaps them to their
 * destinations and raises EndFlyIconEvent.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Forms;
using UnityEngine;

namespace AdvGame.View.Components
{

    public class EndFlyIconEventArgs : EventArgs
    {
        public FlyIconQueue EndFlyIcons { get; set; }
    }

    public class FlyIconQueue : ComponentBase
    {
        private FrmBase m_parent;

        private ComponentBase[] m_flyIcons;

        private TempGoodsBelongTypes[] m_flyIconTypes;

        private Vector2[] m_flyIconDestinations;

        public event EventHandler<EndFlyIconEventArgs> EndFlyIconEvent;

        /// <summary>
        /// While false, OnUpdate and OnDraw do nothing. It stays true after the tween completes
        /// until CreateFlyIconQueue is called again.
        /// </summary>
        public bool IsFlying { get; set; }

        public FlyIconQueue(FrmBase parent)
            : base(parent)
        {
            m_parent = parent;
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (IsFlying)
            {
                for (int i = 0; i < m_flyIcons.Length; i++)
                {
                    m_flyIcons[i].Update(milliseconds);
                }
                base.OnUpdate(milliseconds);
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            if (IsFlying)
            {
                for (int i = 0; i < m_flyIcons.Length; i++)
                {
                    m_flyIcons[i].Draw(g);
                }
                base.OnDraw(g);
            }
        }

        /// <summary>
        /// 设置特效
        /// </summary>
        /// <param name="anis"></param>
        public void CreateFlyIconQueue(ComponentBase[] anis, TempGoodsBelongTypes[] types)
        {
            this.m_flyIcons = anis;
            this.m_flyIconTypes = types;
			this.IsFlying = false;
        }

        /// <summary>
        /// 执行特效
        /// </summary>
        public void DoFlyIconQueue(Dictionary<string, ComponentBase> clist)
        {
            // A null dictionary leaves the queue idle and starts no tween.
            if(clist == null ) 
            {
                return;
            }
            List<Vector2> list = new List<Vector2>();
            for (int i = 0; i < this.m_flyIcons.Length; i++)
            {
                ComponentBase cb = null;
                string type = "";
                ComponentBase ani = this.m_flyIcons[i];
                TempGoodsBelongTypes name = this.m_flyIconTypes[i];
                // Hero and Artifact share one target key, but only Hero gets the special aiming
                // below.
                switch (name)
                {
                    case TempGoodsBelongTypes.Coin:
                    
                        type = "金币";
                        break;
                    case TempGoodsBelongTypes.Diamond:
                        type = "元宝";
                   
                        break;
                    case TempGoodsBelongTypes.Food:
                        type = "吃食物";
                   
                        break;
                    case TempGoodsBelongTypes.Bag:
                        type = "背包";
                   
                        break;
                    case TempGoodsBelongTypes.Hero:
                    case TempGoodsBelongTypes.Artifact:
                        type = "英雄列表";
                        break;
                }

                // An icon without a target keeps its own position as destination, so every icon
                // stays paired with its destination by index.
                if (!clist.TryGetValue(type, out cb))
                {
                    list.Add(new Vector2(ani.X, ani.Y));
                }
                else
                {
                    // Hero targets are read as CButtonZoom and aimed at the bottom centre of its
                    // bounds, 20 pixels up; for example, X 100, width 60, Y 300 and height 80 give
                    // (130, 360).
                    if (name == TempGoodsBelongTypes.Hero)
                    {
                        CButtonZoom tcb = ((object)cb) as CButtonZoom;
                        list.Add(new Vector2(tcb.X + tcb.Bounds.width/2, tcb.Y + tcb.Bounds.height-20));
                    }
                    else
                    {
                        list.Add(new Vector2(cb.X , cb.Y  ));
                    }
                    
                }

            }
            this.m_flyIconDestinations = list.ToArray();
			// On each step, an icon moves by (destination - position) times (1 - rate); with rate
			// 0.8, an icon at X 0 heading for 100 moves 20 to X 20, and its scale is multiplied by
			// 0.8.
			TweenLite.To(1,0,1500,Circular.EaseIn,rate =>
            {
                if (this.m_flyIcons != null)
                {
							bool isover = false;
							float rat = 1f;
							if ((rate)>rat )
							{
								rat = 1f;
								isover = true;
							} else {
								rat = (rate)/(1f);
							}
							for (int i = 0; i < this.m_flyIconDestinations.Length; i++)
							{
									ComponentBase comp = this.m_flyIcons[i];
									if (comp != null)
									{
											// A rate above 1 marks the step as over: horizontal
											// movement stops, while vertical movement and scaling
											// still apply.
											if(!isover)
												comp.X += (m_flyIconDestinations[i].x - comp.X)* (1-rat);
											

											comp.Y += (m_flyIconDestinations[i].y - comp.Y)* (1-rat);
											comp.Scale *= rate;
											// Scale is multiplied on every step, so the shrinking
											// compounds; once x drops below 0.5, both axes are
											// reset to 0.5.
											if(comp.Scale.x < 0.5f)
												comp.Scale = new Vector2(0.5f,0.5f);
									}
							}
                }

            },()=> {
                // Completion places each icon exactly on its destination and leaves its scale as
                // the last step set it.
                if (this.m_flyIcons != null)
                {
                    for (int i = 0; i < this.m_flyIconDestinations.Length; i++)
                    {
						ComponentBase comp = this.m_flyIcons[i];
						if (comp != null)
						{
							comp.X = m_flyIconDestinations[i].x;
							comp.Y = m_flyIconDestinations[i].y;
						}
                    }
                }

                if (EndFlyIconEvent != null)
                {
                    EndFlyIconEvent(this,new EndFlyIconEventArgs{EndFlyIcons = this});
                }
            });
            // IsFlying is set only after destinations are filled and the tween has been started.
            this.IsFlying = true;
        }
    }
}
