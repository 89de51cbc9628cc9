/*
 * Shows one reward as a banner with an icon and a "name +amount" caption, and draws its own child
 * components. The constructor builds the banner, a 0.7-scaled icon and a text area into a
 * SubComponentManager, then fills them through SetDate when a reward is passed. SetDate can be
 * called again later to reuse the same view for another reward. Updates and draws go through the
 * manager.
 */
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Forms.Adv
{
    class CRewardView : ComponentBase
    {
        private CImage imgIcon;
        private string baseFolder = FContent.PATH_UI + "提示界面1280point/";

        private CTextArea txtReward;
        protected SubComponentManager Components;
        public CRewardView(FrmBase parent, ViewReward reward = null)
            : base(parent)
        {
            // The manager must exist before the first AddChild call below, since AddChild forwards
            // straight to it.
            Components = new SubComponentManager(this);
            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "加速冒险banner.png", 0, 0, 0));

            imgIcon = new CImage(parent);
            ProgressBarExtend.SetXY(imgIcon, -6, -20);
            imgIcon.Scale = new UnityEngine.Vector2(0.7f, 0.7f);
            AddChild(imgIcon);

            txtReward = new CTextArea(parent, 110);
            txtReward.X = 70;
            txtReward.Y = 6;
            AddChild(txtReward);

            if (reward != null)
            {
                SetDate(reward);
            }
        }

        /// <summary>
        /// Picks the icon and caption from the reward type. Resource types look Param1 up as a
        /// resource template and Item looks it up as an item template. Exp uses fixed resource
        /// template 15 for its icon, with a translated caption. In each known type Param2 is the
        /// displayed amount, e.g. Param2 = 50 gives "Name +50".
        /// </summary>
        public void SetDate(ViewReward reward)
        {
            switch (reward.Type)
            {
                case RewardEventType.Property:
                case RewardEventType.RandProperty:
                    {
                        var t = Templates.GetResouceTemplate(reward.Param1);
                        var iconImage = FContent.LoadIcon(t.IconId, IconType.Normal);
                        imgIcon.Image = iconImage;
                        txtReward.Text = string.Format("{0} +{1}", t.Name, reward.Param2);
                        break;
                    }
                case RewardEventType.Exp:
                    {
                        txtReward.Text = DogSE.Library.Util.Lang.TransFormat("经验 +{0}", reward.Param2);
                        var t = Templates.GetResouceTemplate(15);
                        var iconImage = FContent.LoadIcon(t.IconId, IconType.Normal);
                        imgIcon.Image = iconImage;
                        break;
                    }
                case RewardEventType.Item:
                    {
                        var t = Templates.GetItemTemplate(reward.Param1);
                        var iconImage = FContent.LoadIcon(t.IconId, IconType.Normal);
                        imgIcon.Image = iconImage;
                        txtReward.Text = string.Format("{0} +{1}", t.Name, reward.Param2);
                        break;
                    }
                default:
                    {
                        // Unknown types are logged and the view is blanked rather than left
                        // showing the previous reward.
                        DogSE.Library.Log.Logs.Error("unknow reardtype:{0}", reward.Type.ToString());
                        imgIcon.Image = null;
                        txtReward.Text = string.Empty;

                        break;
                    }
            }
        }

        public void AddChild(ComponentBase c)
        {
            Components.Add(c);
        }

        protected override void OnUpdate(int milliseconds)
        {
            base.OnUpdate(milliseconds);
            Components.Update(milliseconds);
        }

        /// <summary>
        /// Only the children are drawn; the view itself paints nothing.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            Components.Draw(g);
        }
    }
}
