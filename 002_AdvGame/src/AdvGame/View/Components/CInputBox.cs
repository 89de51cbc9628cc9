/*
 * Implements a tap-to-edit text field for touch screens. Each update it rebuilds its screen
 * bounds, detects a click inside them, opens the platform touch keyboard and copies the keyboard
 * text into its text area. Two CTextArea objects share position and size: one holds the typed text
 * and the other a gray placeholder. OnDraw shows the placeholder only while the text is empty. A
 * static field records which box last took focus, so with several boxes only that box receives
 * keyboard input.
 */
using System.Text.RegularExpressions;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using UnityEngine;
using System;
/// <summary>
/// 文本输入框
/// </summary>
namespace AdvGame.View.Components
{
	public class CInputBox : ComponentBase
	{
		private bool m_isAttached = false;
		private FImage m_background;
		private float m_offsetX = 0;
		private CTextArea m_textArea = null;
		private CTextArea m_tipsArea = null; //没有字符输入之前的提示内容
		private Vector2 m_inputSize;
        public bool IsPassword
        {
            get
            {
                return m_textArea.IsPassword;
            }
            set
            {
                m_textArea.IsPassword = value;
            }
        }
		/// <summary>
		/// Alignment is set on both areas but read back only from the text area.
		/// </summary>
		public bool InCenter {
			get {
				return m_textArea.InCenter;
			}
			set {
				m_textArea.InCenter = value;
				m_tipsArea.InCenter = value;
			}
		}

	    public string Text
	    {
	        get { return m_textArea.Text; }
			set { m_textArea.Text = value; }
	    }
		public Color FontColor {
			get {
				return m_textArea.FontColor;
			}
			set {
				m_textArea.FontColor = value;
			}

		}

		public Rect Bounds { 
			get{ return m_textArea.Bounds;}
			set{ 
				m_textArea.Bounds = value;
				m_tipsArea.Bounds = value;
			}
		}

		/// <summary>
		/// Position is stored in the two text areas rather than the base component, so the two
		/// areas always move together.
		/// </summary>
		public override float X { get { return m_textArea.X; } set { m_textArea.X = value ;m_tipsArea.X  = value;} }
		public override float Y { get { return m_textArea.Y; } set { m_textArea.Y = value;m_tipsArea.Y = value; } }

		public float Width { get {
				return m_textArea.Width;
			}
			set
			{ m_textArea.Width = value;
				m_tipsArea.Width = value;
			}
		}

		public override bool IsEnable {
			get {
				return m_textArea.IsEnable;
			}
			set { 
				m_textArea.IsEnable = value;

			}
		}

		/// <summary>
		/// 点击才显示的提示文字
		/// </summary>
		public string Tips {
			get {
				return m_tipsArea.Text;
			}
			set {
				m_tipsArea.Text = value;
			}
		}

		public Color TipsFontColor {
			get {
				return m_tipsArea.FontColor;
			}
			set {
				m_tipsArea.FontColor = value;
			}
		}

	    /// <summary>
	    /// The placeholder area keeps a width 80 less than the background, while the text area is
	    /// then reset to the full background width. The input rectangle takes the background's
	    /// size.
	    /// </summary>
	    public CInputBox(FrmBase parent, FImage background, float offsetX) : base(parent)
	    {
	        m_background = background;
			m_offsetX = offsetX ;
			m_tipsArea  = new CTextArea(parent,110);
			m_tipsArea.AutoWidth = false;
			m_textArea = new CTextArea(parent,110);
			m_textArea.AutoWidth = true;
			Width = m_background.Width-80;
			m_inputSize = new Vector2(m_background.Width , m_background.Height);
			m_textArea.Width = m_background.Width;
			TipsFontColor = Color.gray;
	    }

		/// <summary>
		/// Here the order is reversed: the text area is first given inputWidth, then the Width
		/// setter narrows both areas to inputWidth - 80.
		/// </summary>
		public CInputBox(FrmBase parent,int inputWidth,int inputHeight,float offsetX = 0) : base(parent)
		{
			m_inputSize = new Vector2(inputWidth , inputHeight);
			m_tipsArea  = new CTextArea(parent,110);
			m_tipsArea.AutoWidth = false;
			m_textArea = new CTextArea(parent,110);
			m_textArea.AutoWidth = true;
			m_textArea.Width = inputWidth;
			Width = m_inputSize.x - 80;
			m_offsetX = offsetX;
			TipsFontColor = Color.gray;
		}


	    protected override void OnUpdate(int milliseconds)
	    {
	        float x = Parent.X + X;
	        float y = Parent.Y + Y;
	        // Bounds are rebuilt every update from the parent's position, so the hit test below
	        // always uses current screen coordinates.
	        Bounds = new Rect(x, y, m_inputSize.x, m_inputSize.y);

			m_tipsArea.Update(milliseconds);
			m_textArea.Update(milliseconds);

	        int mouseX = FInput.MouseX;
	        int mouseY = FInput.MouseY;

	        // Clicks are taken only when no object holds input, or when this box's modal parent
	        // holds it. A click outside the bounds clears the attach flag.
	        if (FInput.handleObject == null || Parent.Modal && FInput.handleObject == Parent)
	        {
		        if (FInput.MouseType == FMouseType.Clicked)
					{
							m_isAttached = Bounds.Contains(new Vector2(mouseX, mouseY));
					}

	        }
	        
	        if (m_isAttached)
	        {
					// The keyboard opens when none is shown or when this box has none of its own.
					// Otherwise tapping another box while the keyboard is up only moves catchInputBox.
					if(!TouchScreenKeyboard.visible || keyboard == null)
					{
						keyboard = TouchScreenKeyboard.Open(Text , TouchScreenKeyboardType.Default ,false,false,IsPassword);
					}

	            // Focus moves to this box even if the keyboard was already open. The flag is
	            // cleared so the next update does not reopen the keyboard.
	            catchInputBox = this;
	            m_isAttached = false;
			}

			if (TouchScreenKeyboard.visible)
			{
				// Only the focused box copies the keyboard text, but every box strips its own text
				// while the keyboard is visible.
				if(catchInputBox == this)
						Text = keyboard.text;
				//清除emoji表情
				string filter = Regex.Replace(Text,"\\p{Cs}","");
				// \p{Cs} matches UTF-16 surrogate code units, so every character outside the Basic
				// Multilingual Plane is removed, not only emoji.
				Text = filter;
			}
			else
			{
				// Once the keyboard has closed, a cancel clears the text and drops the keyboard,
				// so the next tap opens a fresh one.
				if(keyboard != null)
				if(keyboard.wasCanceled)
				{
					keyboard = null;
					Text = "";
				}
			}

	    }

		private TouchScreenKeyboard keyboard;
		/// <summary>
		/// Static, so a single focused box is tracked across all instances.
		/// </summary>
		static CInputBox  catchInputBox;

	    protected override void OnDraw(FGraphics g)
	    {

	        if (m_background != null)
	        {
				g.Draw(m_background, Bounds.x, Bounds.y, fixedLocation: true, convertUV: true);
	        }

			if(!string.IsNullOrEmpty(m_textArea.Text))
			{
				//竖直方向居中
				Vector2 meature = FGraphics.MeasureString(m_textArea.Text);
				// Centers the text vertically: a box 60 high with text 20 high gives an offset of
				// 20. m_offsetX is the fixed left inset.
				float offY = (Bounds.height - meature.y)/2;
				m_textArea.Draw(g,m_offsetX,offY);
			}else if(!string.IsNullOrEmpty(m_tipsArea.Text))
			{
				Vector2 meature = FGraphics.MeasureString(m_tipsArea.Text);
				float offY = (Bounds.height - meature.y)/2;
				m_tipsArea.Draw(g,m_offsetX,offY);
			}
	      
	    }

	}
}
