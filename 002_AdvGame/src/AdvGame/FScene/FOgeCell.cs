/*
 * One cell of a fog-covered map, pairing a visibility flag with a background texture and an
 * optional fog texture drawn above it.
 */
using AdvGame.FScene.Graphics;

namespace AdvGame.FScene
{
    /// <summary>
    /// 地图迷雾的信息格
    /// </summary>
    public class FOgeCell
    {
        // 是否可见
        public bool IsVisable
        {
            get;
            set;
        }

        // 背景的图块
        public FTexture BackTexture
        {
            get;
            set;
        }

        // 上面的迷雾
        public FTexture OgeTexture
        {
            get;
            set;
        }
    }
}
