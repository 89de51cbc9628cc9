/*
 * Holds one temple slot's tier, button, bound hero, icon sprite, price text, position and traded
 * mark, all set by the temple screen.
 */
using Adventure.Client.Entity.Common;
using AdvGame.FScene;
using Adventure.Client.Entity.Temples;
using AdvGame.View.Components;

namespace AdvGame.View.Forms.HeroView
{
    class TempleViewHero
    {
         //商品的框
         public QualityType QualityType;
         //商品icon按钮
        public CButtomZoom2 Button;

         //商品英雄数据
        public TempleHero Hero;
        
        public FSprite Sprite;

        public CTextArea Price;
        
        public int X;
        public int Y;

        public CImage IsTraded;
         
    }
}
