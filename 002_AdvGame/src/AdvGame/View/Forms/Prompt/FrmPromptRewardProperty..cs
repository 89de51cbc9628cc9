/*
 * A popup lists reward entries in a one-column data list view, with two entries side by side in
 * each row. SetData turns the reward array into view items, then resizes and moves the list,
 * background, text and button to fit the number of rows. While DrawItem paints each row, it stores
 * every entry's screen position on its view item. The Done click reads those positions to fly the
 * entries' icons toward the player, so SetData must run before the list draws for the positions to
 * be meaningful.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Logic.Controller.Rewards;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Prompt
{
	public class FrmPromptRewardProperty : FrmRecordClient
	{
		#region view
		private CDataListView m_listView = null;
		private CTextArea labContent;
		private CButton btnDone;

		private C3Panel m_background;

		private FImage rewardBackgound;
		private FImage itemBG;

		#endregion

		#region Attribute

		public override FrmType Type { get { return FrmType.Top; } }

		public override WimdowsType WimdowsType { get { return WimdowsType.RewardForProperty; } }

		#endregion

		private void AddChild(ComponentBase c)
		{
			components.Add(c);
		}

		public override string[] UsingImageRoot
		{
			get { return new[] { baseFolder, FContent.PATH_ICON }; }
		}

		private void InitFrom()
		{
			m_background = new C3Panel(this,
				FContent.LoadImage(baseFolder + "触发事件-奖励-1280_01_01.png"),
				FContent.LoadImage(baseFolder + "触发事件-奖励-1280_01_02.png"),
				FContent.LoadImage(baseFolder + "触发事件-奖励-1280_01_03.png"));
			m_background.Y = 0;
			// This height is only the starting value; SetData replaces it once the number of rows
			// is known.
			m_background.Height = Game.LOGIC_HEIGHT - Y - m_background.Y - 70;
			AddChild(m_background);

			// The form width comes from the bottom slice of the three-part background.
			Width = m_background.Bottom.Width;
			Height = (int)(m_background.Height);

			itemBG = FContent.LoadImage(baseFolder + "人物物品底框-1280.png");
			rewardBackgound = FContent.LoadImage(baseFolder + "触发事件-奖励内容底框.png");
			var png = FContent.LoadImage(baseFolder + "确定.png");
			btnDone = new CButtonZoom(this, png, png) { GuidName = "确定" };
			btnDone.SetXY(280, 424);
			AddChild(btnDone);

			// The Y of 0 is a placeholder; SetData moves the text below the last list row.
			labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 90, 0, 530);
			labContent.FontColor = fontColor;
			AddChild(labContent);

			m_listView = new CDataListView(this);

			m_listView.X = 0;
			m_listView.Y = 110;
			// Each list row is 720 wide and 204 high, and the row count comes from GetItemsLength.
			m_listView.DataSize = new Vector2(720, 204);
			m_listView.ColumnShowCount = 1;
			m_listView.DrawData = DrawItem;
			m_listView.GetDataLength = GetItemsLength;
			AddChild(m_listView);

		}
		/// <summary>
		/// PosX and PosY are written by DrawItem and stay 0 until that entry's row has been drawn.
		/// </summary>
		private class RewardViewItem
		{
			public FImage Image;
			public String Text;
			public String Num;
			public TempGoodsBelongTypes Type;
			public float PosX;
			public float PosY;
		}

		private ViewReward[] m_rewards = new ViewReward[0];
		private readonly FormComponentManager components = new FormComponentManager();

		private readonly Color fontColor = new Color(0x48 / 255.0f, 0x3e / 255.0f, 0x1e / 255.0f);
		private readonly Color titleColor = new Color(0x4f / 255.0f, 0x49 / 255.0f, 0x2f / 255.0f);

		private readonly string baseFolder = FContent.PATH_UI + "提示界面1280point/";
		private Vector2 scale = new Vector2(0.66f, 0.66f);

		/// <summary>
		/// Entries are stored in reward order, and DrawItem reads them two per row.
		/// </summary>
		private readonly List<RewardViewItem> viewItems = new List<RewardViewItem>();

		public FrmPromptRewardProperty(Game game)
			: base(game)
		{
			InitFrom();

			// Each entry whose Type is not None gets a CImage on FrmAdv at its last drawn
			// position. The image and type lists stay parallel, so index i in both refers to the
			// same entry when passed to FlyIconToPlayer.
			btnDone.Click += (s, e) =>
			{
				var ary = new List<CImage>();
				var argys = new List<TempGoodsBelongTypes>();
				foreach (var v in viewItems)
				{
					if (v.Type != TempGoodsBelongTypes.None)
					{
						var _img = new CImage(this.Game.FrmAdv);
						_img.Image = v.Image;
						_img.SetXY(v.PosX, v.PosY);
						ary.Add(_img);
						argys.Add(v.Type);
					}
				}
				
				this.Game.FlyIconToPlayer(ary.ToArray(), argys.ToArray());

				Close();
			};
           	// Clicking outside the form closes it without the icon flight.
           	OutsideClick += (s, e) => Close();
		}

		/// <summary>
		/// This is the row count, rounded up: 5 entries give 2 + 1 = 3 rows, and 0 entries give 0
		/// rows.
		/// </summary>
		private int GetItemsLength()
		{
			return viewItems.Count / 2 + viewItems.Count % 2;
		}
		/// <summary>
		/// The index is a row number, not an entry number. Row r draws entry 2r on the left and
		/// entry 2r+1 on the right when that entry exists, and records each one's position.
		/// </summary>
		private void DrawItem(FGraphics g, float x, float y, int index)
		{
			g.Draw(rewardBackgound, x, y);

			var _index = index * 2;
			if (_index < viewItems.Count)
			{
				// When there is only one entry in total, the left slot moves 110 to the right so
				// the entry sits roughly centred.
				int _hrx = viewItems.Count == 1 ? 110 : 0;
				var _property = viewItems[_index];
				_property.PosX = x + 120 + _hrx;
				_property.PosY = y + 44;
				g.Draw(itemBG, x + 120 + _hrx, y + 44);
				g.Draw(_property.Image, x + 120 + _hrx, y + 44);
				g.Text(_property.Text, x + 120 + 140 + _hrx, y + 30 - 4
					+ 40,
					titleColor, null, 0.0, null, 110);
				g.Text(_property.Num, x + 120 + 140 + _hrx, y + 74 - 2
					+ 40,
					titleColor, null, 0.0, null, 110);
			}
			// This is the right-hand slot, at a fixed offset of 384 from the row's X.
			_index++;
			if (_index < viewItems.Count)
			{
				var _property = viewItems[_index];
				_property.PosX = x + 384;
				_property.PosY = y + 44;
				g.Draw(itemBG, x + 384, y + 44);
				g.Draw(_property.Image, x + 384, y + 44);
				g.Text(_property.Text, x + 384 + 140, y + 30 - 6
					+ 40,
					titleColor, null, 0.0, null, 110);
				g.Text(_property.Num, x + 384 + 140, y + 74 - 4
					+ 40,
					titleColor, null, 0.0, null, 110);
			}
		}
		#region Method

		/// <summary>
		/// The method rebuilds viewItems from scratch. Items and resources with a quantity of 0 are
		/// skipped, and item or artifact ids with no template are dropped. The hero biography item
		/// always shows +1, and artifacts show no count. For resources, Param1 sets the fly target:
		/// 1 is coin, 2 is diamond, 200–250 is food, and anything else is None, which is shown but
		/// never flown.
		/// </summary>
		public void SetData(RewardResultEventArgs rewardargs)
		{
			labContent.Text = rewardargs.Context;

			m_rewards = rewardargs.ViewRewards;
			viewItems.Clear();

			foreach (var reward in m_rewards)
			{
				try
				{
					if (reward.Type == RewardEventType.Item)
					{
						if (reward.Param2 == 0)
							continue;
						var _data = Templates.Items.FirstOrDefault(o => o.Id == reward.Param1);
						if (_data != null)
						{
							if (_data.Id == Adventure.Client.Entity.Template.Global.GlobalTemplate.Hero.HeroBiographyId)
							{
								var _image = FContent.LoadIcon(_data.IconId, IconType.Normal);
								var _item = new RewardViewItem
								{
									Image = _image,
									Text = _data.Name,
									Num = "+" + 1,
									Type = TempGoodsBelongTypes.Bag
								};
								viewItems.Add(_item);
							}
							else
							{
								var _image = FContent.LoadIcon(_data.IconId, IconType.Normal);
								var _item = new RewardViewItem
								{
									Image = _image,
									Text = _data.Name,
									Num = "+" + reward.Param2,
									Type = TempGoodsBelongTypes.Bag
								};
								viewItems.Add(_item);
							}
						}
					}
					else if (reward.Type == RewardEventType.UnlockArtifact)
					{
						var _data = Templates.Artifacts.FirstOrDefault(o => o.Id == reward.Param1);
						if (_data != null)
						{
							var _image = FContent.LoadIcon(_data.IconId, IconType.Normal);
							var _item = new RewardViewItem
							{
								Image = _image,
								Text = _data.Name,
								Num = "",
								Type = TempGoodsBelongTypes.Artifact
							};
							viewItems.Add(_item);
						}
					}
					else
					{
						if (reward.Param2 == 0)
							continue;
						var _data = Templates.GetResouceTemplate(reward.Param1);
						var _image = FContent.LoadIcon(_data.IconId, IconType.Normal);
						var _item = new RewardViewItem
						{
							Image = _image,
							Text = _data.Name,
							Num = "+" + GloFunc.Ins.ToShortNum(reward.Param2),
						};
						if (reward.Param1 == 1)
						{
							_item.Type = TempGoodsBelongTypes.Coin;
						}
						else if (reward.Param1 == 2)
						{
							_item.Type = TempGoodsBelongTypes.Diamond;
						}
						else if (reward.Param1 >= 200 &&
								   reward.Param1 <= 250)
						{
							_item.Type = TempGoodsBelongTypes.Food;
						}
						else
						{
							_item.Type = TempGoodsBelongTypes.None;
						}
						viewItems.Add(_item);
					}

				}
				catch (Exception)
				{

					throw;
				}
			}

			// The layout scales with the number of rows. With 1 row, _y = 150 and _height = 204,
			// so the background is 150 + 170 + 204 = 524. With 2 rows, _y = 130 and the background
			// is 708.
			int _length = GetItemsLength();
			int _y = 110 + (3 - _length) * 20;
			int _height = 204 * _length;
			m_listView.DrawSize = new Vector2(720, _height + 60);
			m_listView.Y = _y;

			m_background.Height = _y + 170 + _height;

			// The form is centred vertically on the new background height, with an extra 50 taken
			// off.
			Y = (Game.LOGIC_HEIGHT - m_background.Height - 50) / 2;
			Height = (int)(m_background.Height);

			// The text sits just under the list, and the button sits 90 below the top of the text.
			labContent.Y = _y + _height;
			btnDone.Y = _y + _height + 100 - 20 + 10;
		}

		#endregion

		#region Update & Draw


		protected override void OnUpdate(int milliseconds)
		{
			components.Update(milliseconds);
		}

		protected override void OnDraw(FGraphics g)
		{
			components.Draw(g);
		}
		#endregion
	}
}
