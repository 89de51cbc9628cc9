/*
 * Quality toggle button for the dismiss form. It shows a quality icon, scaled 0.56 at (7, 7), and
 * owns the count text that the form fills in each frame. IsSelect is a plain flag that the form
 * sets.
 */
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView
{
    class SelectUnemployHero : CButtomZoom2
    {
        static string baseFolder = FContent.PATH_UI + "批量解雇/";
        SubComponentManager components;
        CImage imgColor;

        public SelectUnemployHero(FrmUnManyEmploy parent)
            : base(parent, FContent.LoadImage(baseFolder + "big.png"), null)
        {
            components = new SubComponentManager(this);

            imgColor = new CImage(Parent);
            imgColor.SetXY(7, 7);
            imgColor.Scale = new Vector2(0.56f, 0.56f);
            AddChild(imgColor);
        }

        public CCenterTextArea TxtHeroNumber { get; set; }

        QualityType _quality;

        public QualityType Quality
        {
            get { return _quality; }
            set
            {
                // Loads the icon for this quality and colours the count text. TxtHeroNumber must
                // be assigned before this setter runs.
                _quality = value;
                var img = value.GetQualityTypePng();
                var image = FContent.LoadImage(baseFolder + img);
                imgColor.Image = image;
                TxtHeroNumber.FontColor = value.GetQualityColor();
            }
        }

        public bool IsSelect { get; set; }

        public string NumberText
        {
            get
            {
                return TxtHeroNumber.Text;
            }
            set
            {
                TxtHeroNumber.Text = value;
            }
        }
    }
}
