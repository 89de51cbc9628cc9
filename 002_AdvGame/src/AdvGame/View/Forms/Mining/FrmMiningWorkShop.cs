/*
 * Builds and runs the full-screen mining workshop window: the constructor lays out images, price
 * and count labels, purchase buttons and five agent slots, then centres the window using the
 * background size. Purchase buttons look up shop and resource templates when clicked and open the
 * shared FrmMiningBuyPrompt dialog, while the toolkit-use button calls the mining controller
 * directly. Each frame, OnUpdate copies counts and depth from the controller model into the
 * labels. About once a second it also asks every MiningDigAgentInfo slot to recompute its state,
 * and controller result events trigger the same slot refresh. OnDraw paints the background first
 * and the labels last.
 */
using System;
using AdvGame;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Utils;
using DogSE.Library.Util;
using UnityEngine;
using Color = UnityEngine.Color;

namespace AdvGame.View.Forms.Mining
{
	class FrmMiningWorkShop : FrmRecordClient
	{
		public override FrmType Type
		{
			get { return FrmType.FillScreen; }
		}

		public override WimdowsType WimdowsType
		{
			get { return WimdowsType.MiningWorkshop; }
		}

		/// <summary>
		/// Number of agent slots. It sizes m_digAgentList and bounds the loop in RefreshDigAgent,
		/// so both change together.
		/// </summary>
		private const int agentCount = 5;
		private string m_basePath = FContent.PATH_UI + @"工坊1280/";

		#region 课象
		/// <summary>
		/// Milliseconds gathered since the last slot refresh in OnUpdate.
		/// </summary>
		private int deltaTime = 0;

		public FrmMiningWorkShop(Game game)
			: base(game)
		{
			this.InitForm();
			// Centring uses the background image size, so InitForm must load m_background1 before
			// this line; e.g. a logical width of 800 and an image 600 wide give X = 100.
			this.X = (Game.LOGIC_WIDTH - m_background1.Image.Width) / 2f;
			this.Y = (Game.LOGIC_HEIGHT - m_background1.Image.Height) / 2f;
		}

		/// <summary>初始化窗体组件</summary>
		private void InitForm()
		{
			// 
			// m_ingotIcon
			// 
			this.m_ingotIcon = new CImage(this);
			this.m_ingotIcon.Image = FContent.LoadImage(m_basePath + "血钻.png");
			// 
			// m_detonatorIcon
			// 
			this.m_detonatorIcon = new CImage(this);
			this.m_detonatorIcon.Image = FContent.LoadImage(m_basePath + "雷管.png");
			this.m_detonatorIcon.SetXY(305, 508);
			// 
			// m_miningPickIcon
			// 
			this.m_miningPickIcon = new CImage(this);
			this.m_miningPickIcon.Image = FContent.LoadImage(m_basePath + "挖掘次数.png");
			this.m_miningPickIcon.SetXY(383, 508);
			// 
			// m_background1
			// 
			this.m_background1 = new CImage(this);
			this.m_background1.Image = FContent.LoadImage(m_basePath + "工坊1280.png");

			// Shop template 5005 supplies the price shown beside m_buyDigNumTopBtn. When it is
			// missing, the return below leaves every later text area, button and agent slot
			// unbuilt and subscribes no controller event.
			ShopTemplate shopTemplate = Templates.GetShopTemplate(5005);
			if (shopTemplate == null)
			{
				return;
			}
			// 
			// m_digNumTopPriceText
			// 
			this.m_digNumTopPriceText = new CTextArea(this, 110);
			this.m_digNumTopPriceText.FontColor = Color.white;
			this.m_digNumTopPriceText.SetXY(152, 854);
			this.m_digNumTopPriceText.Text = shopTemplate.ShopPrice.ToString();
			// 
			// m_detonatorPriceText
			// 
			shopTemplate = Templates.GetShopTemplate(5003);
			this.m_detonatorPriceText = new CTextArea(this, 110);
			this.m_detonatorPriceText.FontColor = Color.white;
			this.m_detonatorPriceText.SetXY(152, 962);
			this.m_detonatorPriceText.Text = shopTemplate.ShopPrice.ToString();
			// 
			// m_miningToolkitPriceText
			// 
			shopTemplate = Templates.GetShopTemplate(5004);
			this.m_miningToolkitPriceText = new CTextArea(this, 110);
			this.m_miningToolkitPriceText.FontColor = Color.white;
			this.m_miningToolkitPriceText.SetXY(445, 962);
			this.m_miningToolkitPriceText.Text = shopTemplate.ShopPrice.ToString();
			// 
			// m_miningToolkitCountText
			// 
			this.m_miningToolkitCountText = new CTextArea(this, 110);
			this.m_miningToolkitCountText.FontColor = Color.white;
			this.m_miningToolkitCountText.SetXY(445, 854);
			// 
			// m_detonatorCountText
			// 
			this.m_detonatorCountText = new CTextArea(this, 110);
			this.m_detonatorCountText.FontColor = Color.white;
			this.m_detonatorCountText.SetXY(350, 522);
			// 
			// m_miningPickNumText
			// 
			this.m_miningPickNumText = new CTextArea(this, 110);
			this.m_miningPickNumText.FontColor = Color.white;
			this.m_miningPickNumText.SetXY(425, 522);
			// 
			// m_digDepthHeadText
			// 
			this.m_digDepthHeadText = new CTextArea(this, 110);
			this.m_digDepthHeadText.FontColor = Color.yellow;
			this.m_digDepthHeadText.SetXY(467, 522);
			this.m_digDepthHeadText.Text = Lang.Trans("挖掘深度");
			// 
			// m_digDepthText
			// 
			this.m_digDepthText = new CTextArea(this, 110);
			this.m_digDepthText.FontColor = Color.white;
			// Placed 3 units to the right of the header's right edge, so the header must be
			// positioned and given its text first.
			this.m_digDepthText.SetXY((int) (this.m_digDepthHeadText.X + this.m_digDepthHeadText.Width + 3), 522);
			// 
			// m_buyDigNumTopBtn
			// 
			this.m_buyDigNumTopBtn = new CButtonZoom(this, FContent.LoadImage(m_basePath + "耐久上限.png"));
			this.m_buyDigNumTopBtn.SetXY(236, 830);
			this.m_buyDigNumTopBtn.Click += (sender, e) =>
			{
				// Resource template 8 and shop template 5005 are fetched on each click and passed
				// with quantity 1 to the shared buy prompt, which is then shown as a dialog.
				IResouceTemplate resTemp = Templates.GetResouceTemplate(8);
				shopTemplate = Templates.GetShopTemplate(5005);
				this.Game.FrmMiningBuyPrompt.SetData(resTemp as ResouceTemplate, shopTemplate, 1);
				this.Game.FrmMiningBuyPrompt.ShowDialog();
			};
			// 
			// m_buyDetonatorBtn
			// 
			this.m_buyDetonatorBtn = new CButtonZoom(this, FContent.LoadImage(m_basePath + "购买雷管.png"));
			this.m_buyDetonatorBtn.SetXY(236, 935);
			this.m_buyDetonatorBtn.Click += (sender, e) =>
			{
				IResouceTemplate resTemp = Templates.GetResouceTemplate(6);
				shopTemplate = Templates.GetShopTemplate(5003);
				this.Game.FrmMiningBuyPrompt.SetData(resTemp as ResouceTemplate, shopTemplate, 1);
				this.Game.FrmMiningBuyPrompt.ShowDialog();
			};
			// 
			// m_buyMiningToolkitBtn
			// 
			this.m_buyMiningToolkitBtn = new CButtonZoom(this, FContent.LoadImage(m_basePath + "购买旷工包.png"));
			this.m_buyMiningToolkitBtn.SetXY(550, 935);
			this.m_buyMiningToolkitBtn.Click += (sender, e) =>
			{
				// Unlike the other buy buttons, no resource template is passed; the prompt gets
				// only shop template 1006.
				shopTemplate = Templates.GetShopTemplate(1006);
				this.Game.FrmMiningBuyPrompt.SetData(null, shopTemplate, 1);
				this.Game.FrmMiningBuyPrompt.ShowDialog();
			};
			// 
			// m_useMiningToolkitBtn
			// 
			this.m_useMiningToolkitBtn = new CButtonZoom(this, FContent.LoadImage(m_basePath + "恢复次数.png"));
			this.m_useMiningToolkitBtn.SetXY(550, 830);
			this.m_useMiningToolkitBtn.Click += (sender, e) =>
			{
				// No prompt here: the controller is called directly, and OnUpdate disables this
				// button while the toolkit count is below 1.
				GameCenter.Controller.MiningMap.UseMiningToolkit();
			};
			// 
			// m_backBtn
			// 
			FImage img = FContent.LoadImage(m_basePath + "返回-1280.png");
			this.m_backBtn = new CButtonZoom(this, img);
			this.m_backBtn.SetXY(65, 1076);
			this.m_backBtn.Click += (sender, e) =>
			{
				this.Close();
			};
			// 
			// 挖矿代理子项目
			// 
			this.m_digAgentList = new MiningDigAgentInfo[agentCount];
			for (int i = 0; i < agentCount; i++)
			{
				this.m_digAgentList[i] = new MiningDigAgentInfo(this);
				// Slots sit 126 units apart on one row, so slot 4 lands at x = 47 + 4 * 126 = 551.
				this.m_digAgentList[i].SetXY(47 + i * 126, 602);
				// The slot supplies the shop template id in e.ResId, chosen from its Show index,
				// and the same buy prompt is opened for it.
				this.m_digAgentList[i].BuyDigAgentEvent += (sender, e) =>
				{
					shopTemplate = Templates.GetShopTemplate(e.ResId);
					this.Game.FrmMiningBuyPrompt.SetData(null, shopTemplate, 1);
					this.Game.FrmMiningBuyPrompt.ShowDialog();
				};
			}
			// On an add-proxy result, the result's description floats for 2000 ms in either case,
			// and success also refreshes every slot first.
			GameCenter.Controller.MiningMap.AddDiggingProxyResultEvent += (sender, e) =>
			{
				if (e.Result == AddDiggingProxyResult.Success)
				{
					this.RefreshDigAgent();
					FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
				}
				else
				{
					FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
				}
			};
			// A successful collect only refreshes the slots, with no message; failures float the
			// result description.
			GameCenter.Controller.MiningMap.GetDiggingProxyResultEvent += (sender, e) =>
			{
				if (e.Result == GetDiggingProxyResult.Success)
				{
					this.RefreshDigAgent();
				}
				else
				{
					FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
				}
			};
		}
		#endregion

		protected override void OnUpdate(int milliseconds)
		{
			// Frame time accumulates until more than 1000 ms have gathered. The counter then
			// resets to 0, dropping the overshoot; e.g. 16 ms frames trigger a refresh after 63
			// frames (1008 ms).
			deltaTime += milliseconds;
			if(deltaTime > 1000)
			{
				deltaTime = 0;
				RefreshDigAgent();
            }

			m_buyDigNumTopBtn.Update(milliseconds);
			m_buyDetonatorBtn.Update(milliseconds);
			m_buyMiningToolkitBtn.Update(milliseconds);
			m_useMiningToolkitBtn.Update(milliseconds);
			m_backBtn.Update(milliseconds);
			var j = this.m_digAgentList.Length;
			for (int i = 0; i < j; i++)
			{
				this.m_digAgentList[i].Update(milliseconds);
			}

			// Labels are rewritten from the controller model every frame, so they follow purchases
			// and usage without any event.
			this.m_miningToolkitCountText.Text = GameCenter.Controller.Model.Res.MiningToolkit.ToString();
			this.m_digNumTopPriceText.Update(milliseconds);
			this.m_detonatorPriceText.Update(milliseconds);
			this.m_miningToolkitPriceText.Update(milliseconds);
			this.m_miningToolkitCountText.Update(milliseconds);
			// The use button is enabled exactly when at least one toolkit is held.
			if (GameCenter.Controller.Model.Res.MiningToolkit < 1)
			{
				m_useMiningToolkitBtn.IsEnable = false;
			}
			else
			{
				m_useMiningToolkitBtn.IsEnable = true;
			}
            this.m_detonatorCountText.Text = GameCenter.Controller.Model.Res.Detonator.ToString();
			// The model's MiningMap is cast to MiningMapBase to read the pick count and maximum
			// depth; the depth label appends the translated unit.
			this.m_miningPickNumText.Text = ((MiningMapBase) GameCenter.Controller.Model.MiningMap).MiningPickNum.ToString();
			this.m_detonatorCountText.Update(milliseconds);
			this.m_miningPickNumText.Update(milliseconds);
			this.m_digDepthText.Text = ((MiningMapBase) GameCenter.Controller.Model.MiningMap).MaxMiningDepth + Lang.Trans("米");
			this.m_digDepthHeadText.Update(milliseconds);
			this.m_digDepthText.Update(milliseconds);
		}
		protected override void OnDraw(FGraphics g)
		{
			// Drawing order sets the layering: background first, then icons, buttons and slots,
			// with the labels on top.
			m_background1.Draw(g);
			m_detonatorIcon.Draw(g);
			m_miningPickIcon.Draw(g);
			m_buyDigNumTopBtn.Draw(g);
			m_buyDetonatorBtn.Draw(g);
			m_buyMiningToolkitBtn.Draw(g);
			m_useMiningToolkitBtn.Draw(g);
			m_backBtn.Draw(g);

			var j = this.m_digAgentList.Length;
			for (int i = 0; i < j; i++)
			{
				this.m_digAgentList[i].Draw(g);
			}
			this.m_digNumTopPriceText.Draw(g);
			this.m_detonatorPriceText.Draw(g);
			this.m_miningToolkitPriceText.Draw(g);
			this.m_miningToolkitCountText.Draw(g);
			this.m_detonatorCountText.Draw(g);
			this.m_miningPickNumText.Draw(g);
			this.m_digDepthHeadText.Draw(g);
			this.m_digDepthText.Draw(g);

		}

		#region 字段
		private MiningDigAgentInfo[] m_digAgentList;                      // 挖矿代理列表
		private CImage m_ingotIcon;										// 钻石图片
		private CImage m_detonatorIcon;										//雷管图片
		private CImage m_miningPickIcon;										//挖掘次数图片
		private CImage m_background1;	//第一层背景
		private CTextArea m_digNumTopPriceText;							// 开采量上限价格文本
		private CTextArea m_detonatorPriceText;                           // 雷管价格文本
		private CTextArea m_miningToolkitPriceText;						// 神秘旷工包价格文本
		private CTextArea m_miningToolkitCountText;						// 神秘旷工包数量文本
		private CTextArea m_detonatorCountText;                           // 雷管数量文本
		private CTextArea m_miningPickNumText;                            // 剩余挖掘次数
		private CTextArea m_digDepthHeadText;                             // 显示挖掘深度文字
		private CTextArea m_digDepthText;                             // 显示挖掘深度
		private CButtonZoom m_buyDigNumTopBtn;							// 购买开采量上限按钮
		private CButtonZoom m_buyDetonatorBtn;							// 购买雷管按钮
		private CButtonZoom m_buyMiningToolkitBtn;						// 购买旷工包按钮
		private CButtonZoom m_useMiningToolkitBtn;						// 使用神秘旷工包按钮
		private CButtonZoom m_backBtn;									// 返回按钮
        #endregion

		protected override void OnShowed()
		{
			// Tells the player controller that the workshop menu opened, before the base show
			// logic runs.
			GameCenter.Controller.Player.OpenMenu(MenuTypes.MiningWorkshop);
			base.OnShowed();
		}

		/// <summary>
		/// Asks each slot to recompute its state from the model, passing its own index. The slot
		/// uses that index both as its position in the proxy array and to pick its unlock shop
		/// template.
		/// </summary>
		private void RefreshDigAgent()
		{
			for (int j = 0; j < agentCount; j++)
			{
				this.m_digAgentList[j].Show(j);
			}
		}

		#region 组装共享部分

		/// <summary>
		/// Returns a new one-element array holding the workshop image folder on each call.
		/// </summary>
		public override string[] UsingImageRoot
		{
			get { return new[] { m_basePath }; }
		}
		#endregion
	}

    #region 工具类型对象
	/// <summary>
	/// Carries the shop template id that a slot wants to buy; the workshop form looks it up and
	/// opens the buy prompt.
	/// </summary>
	public class BuyDigAgentEventArgs : EventArgs
	{
		public int ResId { get; set; }
	}
    #endregion
}
