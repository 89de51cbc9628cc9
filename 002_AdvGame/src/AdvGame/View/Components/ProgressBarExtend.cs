/*
 * Extension methods that build UI components on an FrmBase parent with preset images, positions,
 * flags and layer depths. They also map QualityType and DefaultColor values to Unity colors, and
 * one helper sets a component's X and Y together. Each factory loads any images through FContent
 * when it is called and returns the new component. The color lookups fall back to white for values
 * they don't list.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.Common;
using UnityEngine;

namespace AdvGame.View.Components
{
    internal static class ProgressBarExtend
    {
        public static CProgressBar CreateExpProcess(this FrmBase parent)
        {
            // Passes the three numbered images from one UI subfolder to CProgressBar in the order
            // 1, 2, 3.
            return new CProgressBar(parent,
                FContent.LoadImage(FContent.PATH_UI + "成员1920/经验条1.png"),
                FContent.LoadImage(FContent.PATH_UI + "成员1920/经验条2.png"),
                FContent.LoadImage(FContent.PATH_UI + "成员1920/经验条3.png")
            );
        }

        public static CProgressBarMask CreateProcessBarMask(this FrmBase parent, string imgUrl,int x, int y)
        {

            var img = FContent.LoadImage(imgUrl);
            // The mask gets no background, so its Height comes from the loaded image. It keeps the
            // constructor defaults: FixedValue -1, StartLocationX 0, MaxWidth equal to the image
            // width and scale one.
            return new CProgressBarMask(parent, img, null)
            {
                X = x,
                Y = y
            };
        }

        public static CStartProgressBar CreateAwakeProcess(this FrmBase parent,
            string url1, string url2, int x = 0, int y = 0)
        {
            // The two image paths go to CStartProgressBar unchanged; only the position is set
            // afterwards.
            return new CStartProgressBar(parent, url1, url2, 4, 0)
            {
                X = x,
                Y = y
            };
        }

        public static CTextArea CreateTextArea(this FrmBase parant, float x, float y, int layerDepth = 110)
        {
            // Builds an auto-width area at the default layer 110, with no text set.
            return new CTextArea(parant, layerDepth) { X = x, Y = y, AutoWidth = true };
        }

        public static CTextArea CreateTextArea(this FrmBase parant, float x, float y, string msg, Color? color = null, int layerDepth = 110)
        {
            var area = new CTextArea(parant, layerDepth);
            area.Text = msg;
            area.X = x;
            area.Y = y;
            area.AutoWidth = true;
            // The font color is set only when one is passed, so null keeps CTextArea's own
            // default.
            if (color != null)
                area.FontColor = color.Value;

            return area;
        }

        public static CCenterTextArea CreateCenterTextArea(
            this FrmBase parant, float x, float y, int layerDepth = 110)
        {
            return new CCenterTextArea(parant, layerDepth) { X = x, Y = y };
        }

        public static CImage CreateImage(
            this FrmBase parent, FImage image, float x = 0, float y = 0, int layerDepth = 0)
        {
            // Uses an already loaded image; CreateImage2 below loads one from a path first and
            // sets the same properties.
            return new CImage(parent) { Image = image, X = x, Y = y, LayerDepth = layerDepth };
        }

        public static CImage CreateRotationImage(
            this FrmBase parent, FImage image, float x, float y, int rotation, int layerDepth = 0)
        {
            return new CImage(parent)
            {
                Image = image,
                X = x,
                Y = y,
                Rotation = rotation,
                LayerDepth = layerDepth
            };
        }

        public static CImage CreateImage2(
            this FrmBase parent, string imagePath, float x = 0, float y = 0, int layerDepth = 0)
        {
            FImage image = FContent.LoadImage(imagePath);
            return new CImage(parent) { Image = image, X = x, Y = y, LayerDepth = layerDepth };
        }

        public static CTextArea CreateMultiLineTextArea(
            this FrmBase parant, float x, float y, int width)
        {
            // Turns off AutoWidth and sets the given Width with AllowMultiLine and line span 8 at
            // layer 110; CreateMultiLineTextAreaBG below applies the same settings to CTextAreaBG.
            return new CTextArea(parant, 110)
            {
                X = x,
                Y = y,
                Width = width,
                AllowMultiLine = true,
                AutoWidth = false,
                LineSpan = 8
            };
        }

        public static CTextAreaBG CreateMultiLineTextAreaBG(
            this FrmBase parant, float x, float y, int width)
        {
            return new CTextAreaBG(parant, 110)
            {
                X = x,
                Y = y,
                Width = width,
                AllowMultiLine = true,
                AutoWidth = false,
                LineSpan = 8
            };
        }

        public static CHitArea CreateHitArea(this FrmBase parant, float x, float y, float w, float h)
        {
            // Hit areas use layer depth 201, unlike the 110 default of the text areas here.
            return new CHitArea(parant, 201) { X = x, Y = y, Width = w, Height = h };
        }

        public static CButtonAnimation CreateAnimationButton(
            this FrmBase parent, string imgFormat, int frameCount, int frameStart = 1, int totalTime = 1000)
        {
            // Frame paths come from string.Format(imgFormat, frameStart + i). For example,
            // imgFormat "btn{0}.png" with frameCount 3 and frameStart 1 loads btn1.png, btn2.png
            // and btn3.png, while frameCount 0 gives an empty frame array.
            FImage[] images = new FImage[frameCount];
            for (int i = 0; i < frameCount; i++)
            {
                string str = string.Format(imgFormat, frameStart + i);
                images[i] = FContent.LoadImage(str);
            }
            return new CButtonAnimation(parent, images, totalTime, 0);
        }

        public static CButton CreateButton(this FrmBase parant, int x,int y)
        {
            // The two files from the default UI folder become the button's normal and highlighted
            // images.
            FImage normal = FContent.LoadImage(FContent.PATH_DEFAULT_UI + "21.png");
            FImage hilight = FContent.LoadImage(FContent.PATH_DEFAULT_UI + "22.png");
            return new CButton(parant, normal, hilight) { X = x, Y = y };
        }

        public static Color GetColor(this QualityType type)
        {
            // Gold and SplashGold map to the same color; the three-argument Color constructor
            // leaves alpha at 1.
            switch (type)
            {
                case QualityType.White: return new Color(1, 1, 1);
                case QualityType.Green: return new Color(0.10980392156862745f, 0.6980392156862745f, 0.050980392156862744f);
                case QualityType.Blue: return new Color(0.0196078431372549f, 0.5215686274509804f, 0.8745098039215686f);
                case QualityType.Purple: return new Color(0.4235294117647059f, 0.043137254901960784f, 0.8509803921568627f);
                case QualityType.Gold: return new Color(0.8666666666666667f, 0.5686274509803921f, 0.00784313725490196f);
                case QualityType.SplashGold: return new Color(0.8666666666666667f, 0.5686274509803921f, 0.00784313725490196f);
                default: return Color.white;
            }
        }

        public static Color GetColorA50(this QualityType type)
        {
            // Uses the same case set and white fallback as GetColor, with different components per
            // quality, each given as a byte over 255.
            switch (type)
            {
                case QualityType.White: return new Color(0xEA / 255f, 0xE0 / 255f, 0xC9 / 255f);
                case QualityType.Green: return new Color(0x91 / 255f, 0xBF / 255f, 0x69 / 255f);
                case QualityType.Blue: return new Color(0x8D / 255f, 0xAB / 255f, 0xC3 / 255f);
                case QualityType.Purple: return new Color(0xA8 / 255f, 0x82 / 255f, 0xBE / 255f);
                case QualityType.Gold: return new Color(0xDB / 255f, 0xAE / 255f, 0x65 / 255f);
                case QualityType.SplashGold: return new Color(0xDB / 255f, 0xAE / 255f, 0x65 / 255f);
                default: return Color.white;
            }
        }

        public static Color GetColor(this DefaultColor type)
        {
            // Components are byte values divided by 255f; any DefaultColor not listed falls back
            // to white.
            switch (type)
            {
                case DefaultColor.土黄色: return new Color(0xD2 / 255f, 0x94 / 255f, 0x0F / 255f);
                case DefaultColor.灰色: return new Color(0x6A / 255f, 0x61 / 255f, 0x38 / 255f);
                case DefaultColor.灰色2: return new Color(0x63 / 255f, 0x63 / 255f, 0x63 / 255f);
                case DefaultColor.紫色: return new Color(0xD2 / 255f, 0x94 / 255f, 0x0F / 255f);
                case DefaultColor.战斗力绿色: return new Color(0x2A / 255f, 0xEC / 255f, 0x33 / 255f);
                case DefaultColor.战斗力黄色: return new Color(0xFF / 255f, 0xEF / 255f, 0x38 / 255f);
                case DefaultColor.战斗力红色: return new Color(255 / 255f, 106 / 255f, 106 / 255f);
                case DefaultColor.资源不足红色: return new Color(0xBF / 255f, 0x16 / 255f, 0x09 / 255f);
                default: return Color.white;
            }
        }

        public static void SetXY(this ComponentBase componet, float x, float y)
        {
            componet.X = x;
            componet.Y = y;
        }
    }
}
