/*
 * A modal tip box that shows a title and a block of rich text over a stretchable background, with
 * a decorative image pinned near its lower edge. Init builds the widgets once and registers them
 * with the component manager, which OnUpdate and OnDraw then drive. ShowTips fills the text, sizes
 * the background and form to the measured text height, centres the form vertically and opens it.
 * Any click, on the oversized hit area or outside the form, closes it.
 */
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Forms.Prompt
{
	internal class FrmHelpTips : FrmBase
	{
		private RichTextBlock2 txtInfo;

		private RichTextBlock2 txtTitle;

		private C3Panel2 m_background;

		private CImage m_Sprite;

		private CHitArea hitArea;

		private readonly FormComponentManager components = new FormComponentManager();

		private readonly string baseFolder = FScene.Content.FContent.PATH_UI + "floatmessage/";

		public FrmHelpTips(Game game)
			: base(game)
		{
			Init();
			hitArea.Click += btnClose_Click;
			OutsideClick += delegate
			{
				Close();
			};
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void AddChild(ComponentBase c)
		{
			components.Add(c);
		}

		public override string[] UsingImageRoot
		{
			get
			{
				return new string[0];
			}
		}

		private void Init()
		{
			FImage image = FScene.Content.FContent.LoadImage(baseFolder + "新手引导1280-大-new_02.png");
			m_background = new C3Panel2(this, image, 50, 106, 160, 0);
			m_background.SetXY(0f, 0f);
			AddChild(m_background);
			image = FScene.Content.FContent.LoadImage(baseFolder + "navi_s01-hd.png");
			m_Sprite = ProgressBarExtend.CreateImage(this, image, -120, 0f, 0);
			AddChild(m_Sprite);
			// The hit area starts one logical screen up and to the left and is two screens wide
			// and tall, so any click within it closes the tip wherever the form sits.
			hitArea = ProgressBarExtend.CreateHitArea(this, -(int)Game.LOGIC_WIDTH, -(int)Game.LOGIC_HEIGHT, (int)Game.LOGIC_WIDTH * 2, (int)Game.LOGIC_HEIGHT * 2);
			AddChild(hitArea);
			txtTitle = new RichTextBlock2(this, null, 300);
			txtTitle.SetXY(110f, 30f);
			AddChild(txtTitle);
			txtInfo = new RichTextBlock2(this, null, 300);
			txtInfo.SetXY(50f, 70f);
			txtInfo.MaxWidth = 400;
			txtInfo.Leading = 10f;
			AddChild(txtInfo);
		}

		public void ShowTips(string title, string context)
		{
			txtTitle.Text = title;
			txtInfo.Text = context;
			// ComputeSize runs after the new text is set and before MaxHeight is read, so the
			// height below follows this call's text.
			txtInfo.ComputeSize();
			// The height is the text height plus 132 pixels of frame. For example, MaxHeight 100
			// gives 232, Y = (LOGIC_HEIGHT - 232) / 2, and the image Y = 232 - 222 = 10.
			int num = 132 + txtInfo.MaxHeight;
			m_background.SetHeight(num);
			X = 140f;
			Y = (Game.LOGIC_HEIGHT - num) / 2f;
			Width = m_background.Width;
			Height = (int)num;
			m_Sprite.Y = (float)(num - 222);
			ShowDialog();
		}

		public override FrmType Type
		{
			get
			{
				return FrmType.Top;
			}
		}

		protected override void OnUpdate(int milliseconds)
		{
			components.Update(milliseconds);
		}

		protected override void OnDraw(FGraphics g)
		{
			components.Draw(g);
		}
	}
}
