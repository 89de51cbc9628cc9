/*
 * Shows a scrolling announcement banner. AddMarqee builds a message, either a row of colored text
 * areas or one parsed rich-text block, places it just beyond one screen edge and queues it.
 * OnUpdate plays the queue one message at a time, moving the message horizontally so it crosses
 * one logic screen width every PerScreenTime seconds. Each time the message leaves the screen it
 * is wrapped back to its start edge until its loop count is used up, and then the next message is
 * taken. OnDraw paints a translucent band across the full logic width with the current message on
 * it, and pausing stops both movement and drawing.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using DogSE.Library.Log;
using UnityEngine;

namespace AdvGame.View.Components
{
	/// <summary>
	/// 跑马灯文字
	/// </summary>
	public class CMarqueeText : ComponentBase
	{
		/// <summary>
		/// Setting IsPause also sets IsEnable and IsVisval to the opposite value, hiding and
		/// disabling the banner while paused.
		/// </summary>
		public bool IsPause
		{
			get
			{
				return isPause;
			}
			set
			{
				isPause = value;
				IsEnable = IsVisval = !isPause;
			}
		}

		public float Height
		{
			get { return defaultHeight; }
			set { this.defaultHeight = value; }
		}
		
		public bool IsDirectionLeft { get; set; }
		
		/// <summary>
		/// Band height, also used to center the message vertically.
		/// </summary>
		float defaultHeight = 80;
		Color defaultBackColor = new Color(0,0,0,0.6f); //背景色
		float defaultFontRate = 1.5f; //字体
		string baseFolder = FContent.PATH_UI + "系统公告/";

		private Queue<MarqeeNode> nodeQueue;
		private MarqeeNode curNode = null;
		private bool isPause = false;
		
		/// <summary>
		/// One queued message. Either Texts or RTFText is used, chosen by IsRTF.
		/// </summary>
		private class MarqeeNode
		{
			public CTextArea[] Texts { get; set; } //文字对象

			public RichTextBlock2 RTFText { get; set; } //富文字对象

			public float PerScreenTime { get; set; } //单个屏幕的过场时间

			/// <summary>
			/// 0 means the message loops without end, because the end test requires LoopNumber !=
			/// 0.
			/// </summary>
			public int LoopNumber { get; set; } //循环次数

			public int HasLoopNumer { get; set; } // 已经循环了的次数

			public bool IsRTF = false;

			public bool IsDirectionLeft { get; set; } 

			public float TotalTextWidth { get; set; } //文字总长度

			public MarqeeNode()
			{

			}
		}

		public CMarqueeText(FrmBase parent) : base(parent)
		{
			nodeQueue = new Queue<MarqeeNode>();
			IsDirectionLeft = true;
		}

		protected override void OnUpdate(int milliseconds)
		{
			if (curNode == null && nodeQueue.Count == 0)
			{
				return;
			}

			// While paused, the current message keeps its position and resumes from there.
			if (isPause)
			{
				return;
			}

			if (curNode == null)
			{
				curNode = nodeQueue.Dequeue();
			}

			if (curNode == null)
			{
				return;
			}

			if (!curNode.IsRTF)
			{

				if (curNode != null)
				{
					float addx = 0;
					// Direction is read from the component's IsDirectionLeft, the same property
					// AddMarqee used to place the message, not from the node's own flag.
					if (IsDirectionLeft)
					{

						// The message has left the screen once its right end passes x = 0. With
						// LoopNumber 3 it is wrapped twice and ends on its third exit; with
						// LoopNumber 1 it ends on the first exit.
						if (curNode.Texts[0].X + curNode.TotalTextWidth < 0)
						{
							if (curNode.HasLoopNumer + 1 >= curNode.LoopNumber && curNode.LoopNumber != 0)
							{
								// Here a finished left-moving message hides the banner when
								// nothing else is queued. Otherwise the next message is dequeued
								// on the next update.
								curNode = null;
								if (nodeQueue.Count < 1)
								{
									IsVisval = false;
									return;
								}
							}
							else
							{
								curNode.HasLoopNumer++;

								for (int i = 0; i < curNode.Texts.Length; i++)
								{
									var node = curNode.Texts[i];
									// Shifting by the screen width plus the text width puts the
									// message back near the right edge and keeps the gaps between
									// its pieces.
									if (node != null)
										node.X += Game.LOGIC_WIDTH + curNode.TotalTextWidth;

								}
							}

							// A frame that wraps or finishes a message does no movement.
							return;
						}

						 // Speed is one screen width per PerScreenTime seconds. For example, with
						 // a 1000-unit logic width, PerScreenTime 5 and a 20 ms frame, the text
						 // moves 4 units left.
						 addx = -(milliseconds * Game.LOGIC_WIDTH) / (curNode.PerScreenTime * 1000);
					}
					else
					{
						// When moving right, the message is gone once its left end passes the
						// right edge of the screen.
						if (curNode.Texts[0].X > Game.LOGIC_WIDTH)
						{
							if (curNode.HasLoopNumer + 1 >= curNode.LoopNumber && curNode.LoopNumber != 0)
							{
								curNode = null;
								return;
							}

							curNode.HasLoopNumer++;
							for (int i = 0; i < curNode.Texts.Length; i++)
							{
								var node = curNode.Texts[i];
								if (node != null)
									node.X -= Game.LOGIC_WIDTH + curNode.TotalTextWidth;

							}
							return;
						}

						addx = milliseconds * Game.LOGIC_WIDTH / (curNode.PerScreenTime * 1000);
					}
					

					for (int i = 0; i < curNode.Texts.Length; i++)
					{
						var node = curNode.Texts[i];
						if (node != null)
							node.X += addx;
					}


				}
			}
			else
			{
				if (curNode != null)
				{
					float addx = 0;
					if (IsDirectionLeft)
					{

						// The rich-text block follows the same exit, loop and speed rules as the
						// plain-text branch.
						if (curNode.RTFText.X + curNode.TotalTextWidth < 0)
						{
							if(curNode.HasLoopNumer + 1 >= curNode.LoopNumber && curNode.LoopNumber!=0)
							{
								curNode = null;
								if (nodeQueue.Count < 1)
								{
									IsVisval = false;
									return;
								}
							}
							else
							{
								curNode.HasLoopNumer++;
								curNode.RTFText.X += Game.LOGIC_WIDTH + curNode.TotalTextWidth;
							}
						
							return;
						}

						addx = -(milliseconds * Game.LOGIC_WIDTH) / (curNode.PerScreenTime*1000);
					}
					else
					{
						if (curNode.RTFText.X > Game.LOGIC_WIDTH)
						{
							if(curNode.HasLoopNumer + 1 >= curNode.LoopNumber && curNode.LoopNumber!=0)
							{
								curNode= null;
								return;
							}

							curNode.HasLoopNumer++;
							curNode.RTFText.X -= Game.LOGIC_WIDTH + curNode.TotalTextWidth;
							return;
						}

						addx = milliseconds * Game.LOGIC_WIDTH / (curNode.PerScreenTime*1000);
					}

					if(curNode.RTFText!=null)
						curNode.RTFText.X += addx;

				}

			}
			base.OnUpdate(milliseconds);
		}

		protected override void OnDraw(FGraphics g)
		{

			if (isPause)
			{
				return;
			}

			if (curNode != null)
			{

				// The band spans the full logic width at the component's own position, whatever
				// the message's x.
				Primitives2D.FillRectangle(g, X, Y, Game.LOGIC_WIDTH, defaultHeight, defaultBackColor);

				if (!curNode.IsRTF)
				{
					for (int i = 0; i < curNode.Texts.Length; i++)
					{
						var text = curNode.Texts[i];
						if (text != null)
							text.Draw(g);

					}
				}
				else
				{
					if(curNode.RTFText!=null)
						curNode.RTFText.Draw(g);
				}
			}
			base.OnDraw(g);
		}

		/// <summary>
		/// texts and colors are parallel arrays. Null arrays or arrays of different lengths leave
		/// the queue unchanged.
		/// </summary>
		public void AddMarqee(string[] texts,Color[] colors,float perSceenTime,int loopNumer = 1,bool isLeftDirection = true)
		{
			if (texts == null || colors == null)
			{
				return;
			}
			if (texts.Length != colors.Length)
			{
				return;
			}

			float totalTextLength = 0;
			float totalTextHeight = 20;

			List<CTextArea> areaArr = new List<CTextArea>();
			for (int i = 0; i < texts.Length; i++)
			{
				var area = new CTextArea(Parent, 110);
				area.FontColor = colors[i];
				area.Text = texts[i];
				area.FontScale = new Vector2(defaultFontRate,defaultFontRate);
				// Each area starts where the previous one ended, so the pieces read as one line.
				// The height of the last area is used for vertical centering.
				area.X += totalTextLength;
				areaArr.Add(area);
				totalTextLength += area.Width;
				totalTextHeight = area.GetTextHeight();
			}

			var marqeeNode = new MarqeeNode() { Texts = areaArr.ToArray(), PerScreenTime = perSceenTime, LoopNumber = loopNumer,TotalTextWidth = totalTextLength,IsRTF = false,IsDirectionLeft = isLeftDirection};
			if (IsDirectionLeft)
			{
				for (int i = 0; i < marqeeNode.Texts.Length; i++)
				{
					var node = marqeeNode.Texts[i];
					if (node != null)
					{
						// Left-moving text starts just beyond the right edge of the screen.
						node.X += Game.LOGIC_WIDTH;
						node.Y = Y + (defaultHeight - totalTextHeight) / 2 - 5; //-5稍微偏上一些,应为下方有阴影
					}

				}
			}
			else
			{
				for (int i = 0; i < marqeeNode.Texts.Length; i++)
				{
					var node = marqeeNode.Texts[i];
					if (node != null)
					{
						node.X -= marqeeNode.TotalTextWidth;
						// Right-moving text starts with its right end at x = 0. Y uses the same
						// centering as above, for example (80 - 20) / 2 - 5 = 25 below the band's
						// top.
						node.Y = Y + (defaultHeight - totalTextHeight) / 2 - 5;
					}
				}
			}

			nodeQueue.Enqueue(marqeeNode);
		    // A count below 2 means the queue was empty before this message, so the banner is made
		    // visible again.
		    if (nodeQueue.Count < 2)
				IsVisval = true;
		}

		public void AddMarqee(string rtfText,float perSceenTime,int loopNumer = 1,bool isLeftDirection = true)
		{
			
			if (rtfText == null)
			{
				return;
			}

			// ComputeSize runs before Size is read. The resulting width and height drive the
			// message's placement and its exit test.
			RichTextBlock2 richText = RTFParser.Parse(Parent, rtfText);
			richText.ComputeSize();
			float totalLength = richText.Size.x;
			float totalHeight = richText.Size.y;

			var marqeeNode = new MarqeeNode() { RTFText = richText, PerScreenTime = perSceenTime, LoopNumber = loopNumer,IsRTF = true,TotalTextWidth = totalLength,IsDirectionLeft = isLeftDirection};
			if (IsDirectionLeft)
			{
				if(marqeeNode.RTFText!=null)
				{
					marqeeNode.RTFText.X += Game.LOGIC_WIDTH;
					marqeeNode.RTFText.Y = Y + (defaultHeight - totalHeight)/2 - 5;

				}
			}
			else
			{
				if (marqeeNode.RTFText != null)
				{
					marqeeNode.RTFText.X -=  marqeeNode.TotalTextWidth ;
					marqeeNode.RTFText.Y = Y + (defaultHeight - totalHeight) / 2 - 5;
				}
			}
			nodeQueue.Enqueue(marqeeNode);
		    if (nodeQueue.Count < 2)
				IsVisval = true;
		}


	}
}
