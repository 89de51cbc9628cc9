/*
 * Draws a row of resource costs, each as an icon followed by its cost number, which is red when
 * the held amount is below the cost and white otherwise. Bind stores the array and loads each
 * entry's icon. The length and draw delegates set in the constructor read that stored array, so
 * nothing shows until Bind has run.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using DogSE.Library;
using DogSE.Library.Log;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 资源消耗显示：红色代表当前值不够指定的数量，白色则代表够数
    /// </summary>
    internal class CResouceCostView : CDataListView
    {
        /// <summary>
        /// Starts as an empty array and stays non-null afterwards, because Bind replaces a null
        /// argument with an empty array.
        /// </summary>
        private Resouce[] m_resouce;

        /// <summary>
        /// Icons are drawn at half size, and the cost text is shifted right by the scaled icon
        /// width; for example, a 40-pixel icon puts the number 20 pixels to the right.
        /// </summary>
        private Vector2 scaleSize = new Vector2(0.5f, 0.5f);

        public CResouceCostView(FrmBase parent) : base(parent)
        {
            m_resouce = new Resouce[0];

            GetDataLength = () => { return m_resouce.Length; };
            DrawData = DrawResource;
        }

        private void DrawResource(FGraphics g, float x, float y, int index)
        {
            // An index out of range is logged and nothing is drawn, so a stale index cannot throw
            // here.
            if (index < 0 || index >= m_resouce.Length)
            {
                Logs.Error(string.Format("resouce error index {0} length {1}", index, m_resouce.Length));
                return;
            }

            Resouce item = m_resouce[index];

            g.Draw(item.Image, x, y, null, null, 0, this.scaleSize);

            var color = Color.white;
            // Equal amounts count as enough: Current 5 against Cost 5 stays white, while Current 4
            // turns red.
            if (item.Current < item.Cost)
            {
                color = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
            }


            // The number sits a fixed 10 pixels below the top of the icon.
            g.Text(item.Cost.ToString(), x + item.Image.Width * scaleSize.x, y + 10, color);

        }

        /// <summary>
        /// 绑定资源信息
        /// </summary>
        /// <param name="resouces"></param>
        public void Bind(Resouce[] resouces)
        {
            if (resouces == null)
            {
                Logs.Error("resouce view bind resouce is null.");
                resouces = new Resouce[0];
            }

            this.m_resouce = resouces;
            // Icons are loaded once per Bind and written into the caller's Resouce objects, so
            // DrawResource never loads images itself.
            foreach (var resouce in this.m_resouce)
            {
                var image = FContent.LoadIcon(resouce.ResouceId, IconType.Normal);
                resouce.Image = image;
            }
        }

        public class Resouce
        {
            public int ResouceId { get; set; }

            public string ResouceName { get; set; }

            public int Cost { get; set; }

            public int Current { get; set; }

            internal FImage Image { get; set; }
        }
    }
}
