/*
 * Shows barrage chat as lines of text that scroll right to left across the panel. Messages
 * arriving from the barrage chat controller are buffered while the barrage setting is open. While
 * the main view alone is showing, OnUpdate shifts every on-screen item left and drops items that
 * have fully left the panel. After a random delay it spawns the next buffered message at the right
 * edge in a lane that GetVaildLine finds free. Lanes are bands of Height / 70. OnDraw clips to the
 * panel and draws all background strips before any text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Adventure.Client.Logic.Controller;
using AdvGame.View.Components;
using Adventure.Client.Entity;
using Adventure.Client.Entity.BarrageChat;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.Template.Global;
using DogSE.Library.Util;
namespace AdvGame.View.Forms.Acfun
{
    using Message = Adventure.Client.Entity.BarrageChat.Message;
    class AcfunBulltePanel:ComponentBase
    {
        /// <summary>
        /// Messages waiting to be shown; filled by the sync event and drained one per spawn in
        /// OnUpdate.
        /// </summary>
        private Queue<Message> m_messages;
        /// <summary>
        /// Items currently on screen, in the order they were spawned.
        /// </summary>
        private List<AcfunBullteItem> m_items;
        private FImage m_imgTextBackground;
        public AcfunBulltePanel(FrmBase parent)
            : base(parent)
        {
            m_imgTextBackground = FContent.LoadImage(FContent.PATH_UI + "冒险合并/text_shadow.png");
            m_messages = new Queue<Message>(1024);
            m_items = new List<AcfunBullteItem>();
            // Messages that arrive while the barrage setting is off are dropped rather than
            // buffered.
            GameCenter.Controller.BarrageChat.SyncBarrageMessage += (s, e) =>
            {
                if (Workflow.PlayerBarrageSet.IsOpen)
                {
                    for (int i = 0; i < e.Message.Length; i++)
                    {
                        m_messages.Enqueue(e.Message[i]);
                    }
                }
            };
            // With Height 430 there are 430 / 70 = 6 lanes, each 430 / 6 = 71 units tall.
            Width = 690;
            Height = 430;
        }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Delay in milliseconds before the next spawn. m_updateTime starts at 1000, so the first
        /// spawn needs about another 1000 ms of updates.
        /// </summary>
        private int m_nextNeedTime = 2000;
        private int m_updateTime = 1000;
        private int m_lastChannecl = -1;
        protected override void OnUpdate(int milliseconds)
        {
            //如果不是 主界面就不出来了
            if (Parent.Game.IsOnlyShowMainView() && Workflow.PlayerBarrageSet.IsOpen)
            {
                //移动 已经存在的东西
                for (int i = 0; i < m_items.Count; i++)
                {
                    var item = m_items[i];
                    item.X -= GlobalTemplate.Game.ChatMoveSpeed;
                    // An item is removed once its right end passes the panel's left X; the i--
                    // keeps the loop on the element that slid into the freed slot.
                    if (item.X + item.Width < X)
                    {
                        m_items.RemoveAt(i);
                        i--;
                    }
                }

                //高度可容纳多少行
                int channecls = Height / 70;
                m_updateTime += milliseconds;
                // The check is <=, so up to ChatAdvShowCount + 1 items can be on screen.
                if (m_messages.Count > 0 && m_items.Count <= GlobalTemplate.Game.ChatAdvShowCount && m_updateTime > m_nextNeedTime)
                {
                    //获得一个可以用的通道
                    int channeclId = GetVaildLine(new HashSet<int>());

                    //如果没有通道提供，就直接停止
                    if (channeclId == -1)
                    {
                        // With no free lane the timer is reset, so the next attempt waits another
                        // full m_nextNeedTime.
                        m_updateTime = 0;
                        return;
                    };

                    //取出一组信息
                    var msg = m_messages.Dequeue();

                    //计算一下这个通道的y坐标
                    int lineHeigth = Height / channecls;
                    // Adds jitter of up to 20% of a lane. For a lane 71 tall the integer Range(0,
                    // 14) gives 0 to 13, so lane 2 gets y between 142 and 155.
                    int y = lineHeigth * channeclId + UnityEngine.Random.Range(0, (int)(lineHeigth * 0.2f));

                    //X坐标直接放入面板最右边
                    int x = Width;

                    //颜色
                    UnityEngine.Color color;
                    switch (msg.Color)
                    {
                        // Red is drawn with a violet tone, which matches the form's violet button
                        // sending MessageColor.Red.
                        case MessageColor.Yellow: color = new UnityEngine.Color(255 / 255f, 190 / 255f, 29 / 255f); break;
                        case MessageColor.Green: color = new UnityEngine.Color(142 / 255f, 231 / 255f, 2 / 255f); break;
                        case MessageColor.Blue: color = new UnityEngine.Color(8 / 255f, 255 / 255f, 255 / 255f); break;
                        case MessageColor.Red: color = new UnityEngine.Color(218 / 255f, 137 / 255f, 255 / 255f); break;
                        default: color = new UnityEngine.Color(255 / 255f, 255 / 255f, 255 / 255f); break;
                    }

                    var item = new AcfunBullteItem()
                    {
                        X = x,
                        Y = y,
                        PlayerName = Workflow.PlayerBarrageSet.IsShowPlayerName ? (msg.PlayerName + ":") : string.Empty,
                        PlayerColor = msg.PlayerId == GameCenter.Controller.Model.Player.Id ? new UnityEngine.Color(255 / 255f, 148 / 255f, 148 / 255f) : color,
                        Content = msg.Context,
                        Color = color,
                        ChanneclId = channeclId
                    };
                    item.NameWidth = (int)FGraphics.MeasureString(item.PlayerName, UnityEngine.Vector2.one * 1.3f).x;
                    // The width covers name plus content plus 30 units of padding. The text starts
                    // 25 units in, and the same width drives removal, the lane check and the
                    // background strip.
                    item.Width = (int)FGraphics.MeasureString(item.Content, UnityEngine.Vector2.one * 1.3f).x + 30 + item.NameWidth;
                    m_items.Add(item);

                    //重置计时器，和下一次计时时间
                    m_updateTime = 0;
                    // The next delay is a random integer from ChatRandomTimeMin up to, but
                    // excluding, ChatRandomTimeMax.
                    m_nextNeedTime = UnityEngine.Random.Range(GlobalTemplate.Game.ChatRandomTimeMin, GlobalTemplate.Game.ChatRandomTimeMax);
                }
            }
        }

        /// <summary>
        /// 递归寻找可用通道
        /// </summary>
        private int GetVaildLine(HashSet<int> checkLines)
        {
            //高度可容纳多少行
            int channecls = Height / 70;

            //随机生成一个通道
            //先有的通道然后 随机获得通道
            List<int> allowLines = new List<int>();

            for (int i = 0; i < channecls; i++)
            {
                if (!checkLines.Contains(i))
                {
                    allowLines.Add(i);
                }
            }


            // Every lane has been ruled out, so the caller gets -1.
            if (allowLines.Count < 1)
            {
                return -1;
            }

            var channeclIndex = allowLines[UnityEngine.Random.Range(0, allowLines.Count)];
            if (m_lastChannecl == channeclIndex)
            {
                return GetVaildLine(checkLines);
            }

            //重复判定，如果存在就再找一遍
            if (checkLines.Contains(channeclIndex))
                return GetVaildLine(checkLines);

            //获得这个通道上wenben
            //判断最后一个字与右边界是否满足要求，如果是不满足查找其他
            foreach (var obj in m_items.Where(o => o.ChanneclId == channeclIndex))
            {
                // A lane stays busy while any of its items ends within 20 units of the right edge.
                // For example, with Width 690, an item at X 500 with Width 180 reaches 700 > 690.
                // That lane is added to checkLines and another is tried, and once all lanes are
                // added the call returns -1.
                if (obj.X + obj.Width + 20 > Width)
                {
                    checkLines.Add(channeclIndex);
                    return GetVaildLine(checkLines);
                }
            }
            return channeclIndex;
        }
        protected override void OnDraw(FGraphics g)
        {
            if (Workflow.PlayerBarrageSet != null && Workflow.PlayerBarrageSet.IsOpen)
            {
                // Item positions are relative to the panel, and the panel's position is relative
                // to its parent.
                float x = Parent.X + X;
                float y = Parent.Y + Y;
                g.Clip((int)x, (int)y, Width, Height);

                //一次性将所有背景刷出来
                for (int i = 0; i < m_items.Count; i++)
                {
                    var item = m_items[i];

                    g.ScaleXDraw(m_imgTextBackground, x + item.X, y + item.Y, 10, 10, item.Width);
                }


                for (int i = 0; i < m_items.Count; i++)
                {
                    var item = m_items[i];
                    g.Text(item.PlayerName, x + item.X + 25, y + item.Y, item.PlayerColor, UnityEngine.Vector2.zero, 0, UnityEngine.Vector2.one * 1.3f, 110);
                    // Content starts NameWidth after the name, so the two read as one line.
                    g.Text(item.Content, x + item.X + 25 + item.NameWidth, y + item.Y, item.Color, UnityEngine.Vector2.zero, 0, UnityEngine.Vector2.one * 1.3f, 110);
                }
                g.EndClip();
            }
        }
    }
}
