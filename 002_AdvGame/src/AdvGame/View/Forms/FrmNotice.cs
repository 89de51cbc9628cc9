/*
 * Shows a dimmed patch-notes panel: Show stores a callback, turns each content string into a
 * stacked text area, then fades and slides the panel in. ShowEx fetches the version and notice
 * text from the server list and passes them to Show. The text areas are painted by a one-item
 * scrolling list, shifted by its scroll offset. Show must run before the first update or draw,
 * because both walk m_textAreas. The OK button slides the panel up out of view, hides it, then
 * fires the callback.
 */
using UnityEngine;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using System;
using AdvGame.FScene.Input;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity;
using DogSE.Library.Util;
using AdvGame.View.Components;
using AdvGame.FScene.TweenLite;
using AdvGame.FScene;

namespace AdvGame.View.Forms
{
	//版本公告弹窗
	class FrmNotice : FrmRecordClient
	{
		public override Adventure.Client.Entity.Common.WimdowsType WimdowsType{ get { return Adventure.Client.Entity.Common.WimdowsType.Notice; } }
		public override FrmType Type{ get { return FrmType.Top; } }
		private string m_title;
		private FImage m_background_p1;
		private FImage m_background_p2;
		private FImage m_background_p3;
		private FImage imgTitle;
		private FImage imgVersionBG;
		private CTextArea[] m_textAreas;
		private CButtonZoom m_btnOk;
		private CDataListView m_dataListView;
		private Action m_callback;
		private string baseFolder = FContent.PATH_UI + "版本公告/";
		public override string[] UsingImageRoot { 
			get {return new string[]{FScene.Content.FContent.PATH_UI + "版本公告"};} 
		}
		
		public FrmNotice (AdvGame.Game game):base(game)
		{
			m_dataListView = new CDataListView(this);
			
			m_dataListView.DrawSize = m_dataListView.InputSize = new Vector2(450,390);
			m_dataListView.ColumnShowCount = 1;
			// With a single item, one DrawData call paints every paragraph; scrolling comes from
			// subtracting the list's offsets, and only vertical scrolling is enabled.
			m_dataListView.GetDataLength += ()=>{ return 1;};
			m_dataListView.X = 140;
			m_dataListView.Y = 530;
			m_dataListView.MAX_OVER_Y= 50;
			m_dataListView.ScrollSpeed = 1.2f;
			m_dataListView.SpeedTimes = 3;
			m_dataListView.ScrollSpeedx2 = 3.2f;
			m_dataListView.ScrollTriggerDistance = 30;
			m_dataListView.EnableXScroll = false;
			m_dataListView.EnableYScroll = true;
			
			m_dataListView.DrawData += (FGraphics g,float x,float y,int index) => {
				for(int i=0;i<m_textAreas.Length;i++){
					m_textAreas[i].Draw(g, -m_dataListView.OffsetX, -m_dataListView.OffsetY);
				}
			};
			m_background_p1 = FContent.LoadImage(baseFolder + "版本公告-1280_p1.png");
			m_background_p2 = FContent.LoadImage(baseFolder + "版本公告-1280_p2.png");
			m_background_p3 = FContent.LoadImage(baseFolder + "版本公告-1280_p3.png");
			
			imgTitle = FContent.LoadImage(baseFolder + "版本公告文字_01.png");
			imgVersionBG = FContent.LoadImage(baseFolder + "版本好文字底_01.png");
			
			m_btnOk = new CButtonZoom(this,FContent.LoadImage(baseFolder + "ConfirmButton.png"));
			// Centres the button on the first background layer, whose size also sets the panel's X
			// and Height below.
			m_btnOk.X = (m_background_p1.Width - m_btnOk.Bounds.width)/2f;
			m_btnOk.Y = 996;
			m_btnOk.Click += ( (s,e)=>{
				this.IsVisable = true;
				// OffsetY runs from 0 to -Height, lifting the whole panel off screen; the panel is
				// hidden and the callback run only when the tween completes.
				TweenLite.To(0f,1f,680,Linear.EaseIn,(rate2) =>{
					OffsetY = (int)(-Height * rate2);
				},()=>{
					this.IsVisable = false;
					if (m_callback != null) m_callback();
				});
			});
			
			X = (Game.LOGIC_WIDTH - m_background_p1.Width)/2f;
			Y = 	(Game.LOGIC_HEIGHT - 700f)/2f - 360;
			Height = m_background_p1.Height;
		}

        public void Show(string title,string[] content, Action callback) {
			
			m_callback = callback;
			
			string version = Game.GetVersion();
			// The server-supplied title is used only when the client reports no version; otherwise
			// the heading is the translated "V " prefix plus the version.
			if (string.IsNullOrEmpty(version))
			{
				version = title;
			}
			else
			{
				version = Lang.Trans("V ")+version;
			}
			m_title = version;
			
			int stepY = 0;
			m_textAreas = new CTextArea[content.Length];
			for(int i=0;i<content.Length;i++){
				CTextArea text = new CTextArea(this,110);
				text.Width = m_dataListView.DrawSize.x;
				text.AllowMultiLine = true;
				text.AutoWidth = false;
				text.FontColor = new Color(80f/255f,64f/255f,34f/255f);//#503F22
				text.Text = content[i];
				text.X = m_dataListView.X;
				text.Y = m_dataListView.Y + stepY;
				m_textAreas[i] = text;
				stepY+=(text.GetTextHeight()-15);
			}
			
			this.m_dataListView.DataSize = new Vector2(m_dataListView.DrawSize.x,stepY);

			this.IsVisable = true;
			TweenLite.To(0f,1f,1000f,Back.EaseInOut,(rate) =>{
				Opacity = rate;
				// OffsetY eases from -Height-30 toward -30 as opacity rises; the completion
				// handler pins it to 0 and full opacity before calling OnLoaded.
				OffsetY = (int)(-Height * (1f - rate)) - 30;
			},()=>{
				OffsetY = 0;
				Opacity = 1f;
				OnLoaded();
			});
        }

		public void ShowEx() {
            FContent.RequestServerList((result, serverStatus) =>{
				if (result) {
					// Splitting on a character array breaks at '\r' and '\n' separately, so
					// "a\r\nb" yields "a", "" and "b", and the empty entry becomes an empty text
					// area; nothing is shown when result is false.
					Show(serverStatus.Version, serverStatus.Notice.Split("\r\n".ToCharArray()),null);
				}
			},(e)=>{
				FrmMessage.Float(e,2000);
			});
		}
		
		//更新
		protected override void OnUpdate(int milliseconds){
			for(int i=0;i<m_textAreas.Length;i++){
				m_textAreas[i].Update(milliseconds);
			}
			m_btnOk.Update(milliseconds);
			this.m_dataListView.Update(milliseconds);
			FInput.handleObject = this;
		}
		//绘制
		protected override void OnDraw (FGraphics g){
			
			// The mask extends 100 units past the logical screen on every side, covering
			// everything behind the panel.
			Primitives2D.FillRectangle(g,new Rect(-100,-100,Game.LOGIC_WIDTH+200,Game.LOGIC_HEIGHT+200),FGraphics.MASK_COLOR);
			
			g.Draw(m_background_p1,X,Y,null,null,0,null,0);
			g.Draw(m_background_p2,X,Y,null,null,0,null,0);
			g.Draw(m_background_p3,X,Y,null,null,0,null,0);
			g.Draw(imgTitle,X+266,Y+380,null,null,0,null,0);
			g.Draw(imgVersionBG,X+220,Y+470,null,null,0,null,0);
			
			g.CenterText(m_title, X+380,Y+488,new Color(255f/255f,222f/255f,0f/255f));

			m_dataListView.Draw(g);

			m_btnOk.Draw(g);
		}
	}
}
