/*
 * Draws a string as a row of per-character images, looked up in a char-to-image map that is either
 * supplied directly or built from the digit images 0–9 plus optional '+' and '-' images in one
 * folder with one name prefix. Setting Text only stores the string and logs any character with no
 * map entry. OnDraw passes the text, map, depth, spacing and scale to FGraphics.ImageText. Width
 * sums image widths plus Space so callers can lay the text out.
 */
using System.Collections.Generic;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using DogSE.Library.Log;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 文件路径下的图片以数字为文件名,通过提供这些图片和输入内容,生成Label.
    /// 
    /// 使用示例:
    /// CImageNumberText lv = new CImageNumberText(this, "UI/战斗UI/", "战斗物理等级_"){X = 10, Y = 10, Space=1};
    /// lv.Text = "040";
    /// </summary>
    class CImageNumberText : ComponentBase
    {
        /// <summary>
        /// Shared by all members. A key mapped to null, as the space is, counts as a known
        /// character, but Width skips it.
        /// </summary>
        private readonly Dictionary<char, FImage> m_images = null;
        private string _text;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="imgs"> key为字符值(char)如'0',value为图片 </param>
        public CImageNumberText(FrmBase parent, Dictionary<char, FImage> imgs)
            : base(parent)
        {
           m_images = imgs;
        }

        /// <summary>
        ///  构造函数
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="baseFolder">图片所在路径下的文件夹名称,以 / 结尾</param>
        /// <param name="preStr">图片名称中数字的前缀</param>
        public CImageNumberText(FrmBase parent, string baseFolder, string preStr, int layerDepth = 120)
            : base(parent)
        {
            m_images = new Dictionary<char, FImage>();

            for (int i = 0; i <= 9; i++)
            {
                // LoadImage is used for the digits, so all ten digit files are expected. The sign
                // images below go through TryLoadImage and are added only when found.
                FImage imgNumber = FContent.LoadImage(string.Format("{0}{1}{2}.png", baseFolder, preStr, i));
                // i.ToString()[0] turns 0–9 into the keys '0'–'9'.
                m_images[i.ToString()[0]] = imgNumber;
            }

            FImage imgPlus = FContent.TryLoadImage(string.Format("{0}{1}{2}.png", baseFolder, preStr, "+"));
            if (imgPlus != null)
            {
                m_images['+'] = imgPlus;
            }

            FImage imgMins = FContent.TryLoadImage(string.Format("{0}{1}{2}.png", baseFolder, preStr, "-"));
            if (imgMins != null)
            {
                m_images['-'] = imgMins;
            }

            //空格
            m_images[' '] = null;

            LayerDepth = layerDepth;
        }
        
        public int LayerDepth { get; set; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value; 

                // The value is split into characters, so it must not be null. An unknown character
                // is logged by its code point, but the text is still stored.
                foreach (char c in value.ToCharArray())
                {
                    if(!m_images.ContainsKey(c))
                    {
                        Logs.Error("CImageNumberText not init '{0}' image", (int)c);
                    }
                }
            }
        }
        
        public int Width
        {
            get
            {
                if(string.IsNullOrEmpty(_text))
                {
                    return 0;
                }

                int width = 0;
                foreach (char c in _text)
                {
                    FImage img;
                    // Unknown characters and the null space entry add nothing. Each drawn image
                    // adds its width plus Space, including after the last one, so "040" with
                    // 12-wide digits and Space 1 gives 3 × 13 = 39.
                    if (m_images.TryGetValue(c, out img) && img != null)
                    {
                        width += img.Width + Space;
                    }
                }

                return width;
            }
        }
        
        protected override void OnDraw(FGraphics g)
        {
            // The position is the parent's position plus this component's X and Y, so X and Y are
            // offsets inside the parent.
            g.ImageText(Text,
                    X + Parent.X, Y + Parent.Y,
                    m_images,
                    LayerDepth,
                    null, null,
                    Space, Scale);
            
            base.OnDraw(g);
        }

        /// <summary>
        /// 字符间距
        /// </summary>
        public int Space { get; set; } 

        /// <summary>
        /// Measures an integer as it would print by summing bare image widths, with no Space. A
        /// negative value adds the '-' image only if that image was loaded.
        /// </summary>
        internal int GetWidth(int addhp)
        {
            int width = 0;
            foreach (char c in addhp.ToString().ToCharArray())
            {
                FImage img;
                if(m_images.TryGetValue(c, out img))
                {
                    width += img.Width;
                }
            }

            return width;
        }
    }
}
