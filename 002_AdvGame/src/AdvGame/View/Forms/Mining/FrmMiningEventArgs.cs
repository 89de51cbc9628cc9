/*
 * Event argument types for the mining map: ReLocationEventArgs carries a tile rectangle for
 * repositioning the player, and CheckDigTileValidEventArgs carries the index of the tile being
 * checked.
 */
using System;
using UnityEngine;

namespace AdvGame.View.Forms.Mining
{
    /// <summary>
    /// 玩家重新定位事件参数
    /// </summary>
    public class ReLocationEventArgs:EventArgs
    {
        public Rect TileRect
        {
            get;
            set;
        }

       
    }

    /// <summary>
    /// 检测选择点合法事件参数
    /// </summary>
    public class CheckDigTileValidEventArgs : EventArgs
    {
        /// <summary>
        /// 瓦片索引
        /// </summary>
        public int TileIndex
        {
            get;
            set;
        }

        
    }
}
