/*
 * Draws one numbered rift-level icon button. Its look depends on how its index compares with the
 * player's current rift level: earlier levels, the current level, and later levels each draw
 * differently. It reads shared static state on FrmAdv, such as images, the name colour, the
 * star-animation level and index, and the pass flags. It changes the graphics scale around its own
 * rectangle while drawing and puts the previous scale back at the end.
 */
using UnityEngine;

using Adventure.Client.Entity.Template;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Util;
using Adventure.Client.Entity.Rift;
namespace AdvGame.View.Forms
{
    //  秘境的按钮(大图标，特殊)
    internal class CButtonRiftIcon : CButtonZoom
    {
        public bool isOpened;
        private int m_index;
        public int Index { get { return m_index; } }

        public CButtonRiftIcon(FrmBase parent, FImage image, FImage disenable, int index)
            : base(parent, image, disenable)
        {
            m_index = index;
            IsPressScale = false;
        }

        protected override void OnUpdate(int milliseconds)
        {
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            // Save the scale settings so they can be restored at the end; otherwise later drawing
            // on the same FGraphics would keep this button's scale.
            float oldScale = g.Scale;
            Rect? oldScaleReference = g.ScaleReference;
            g.Scale = CurrentScale;
            // The scale reference is in parent-relative screen space: the parent offset plus this
            // button's offset, sized to the normal image.
            g.ScaleReference = new Rect(Parent.X + X, Parent.Y + Y, m_normal.Width, m_normal.Height);

            // If the index is past the template list, only the base button is drawn, and the scale
            // is still restored below.
            if (m_index < Templates.GameRiftLevels.Count)
            {
                // Shifts the origin so scaling stays centred, for example width 200 at scale 0.9
                // moves it right by 200*0.1/2 = 10.
                float drawX = X + g.ScaleReference.Value.width * (1 - g.Scale) / 2;
                float drawY = Y + g.ScaleReference.Value.height * (1 - g.Scale) / 2;
                RiftTemplate item = Templates.GetGameRiftLevelTemplate(Templates.GameRiftLevels[m_index].Id);
                RiftGameLevel currentRiftGameLevel = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel;

                float levelNameLeft = drawX + m_normal.Width / 2 - 82;
                float levelNameRight = drawX + m_normal.Width / 2 + 72;
                float levelNameBottom = drawY + m_normal.Height;
				// Level Id is treated as 1-based, so with Id 3, indices 0 and 1 take this branch,
				// index 2 is current and index 3 onward count as later levels.
				if(m_index<currentRiftGameLevel.Id-1)
				{
	                g.Draw(FrmAdv.imgRiftShadow,drawX+14,drawY);
	                g.Draw(FrmAdv.imgStar,drawX+48,drawY+9-5);
	                g.Draw(FrmAdv.imgStar,drawX+100,drawY+11-6);
	                g.Draw(FrmAdv.imgStar,drawX+147,drawY+11-6);
	                g.Draw(FrmAdv.imgRiftPass,drawX+55,drawY+15);
					g.LeftText(
						Lang.Trans("秘境.已通关.前缀"),
						levelNameLeft,levelNameBottom-71,
						FrmAdv.m_colLevelName,
						layerDepth: 110);
					g.RightText(
						Lang.Trans("秘境.已通关.后缀"),
		    			levelNameRight,levelNameBottom-42,FrmAdv.m_colLevelName,
		    			layerDepth: 110);
				}
				
				if(m_index == currentRiftGameLevel.Id-1 && !FrmAdv.isPassAllRiftLevels)
				{
                    for (int i = 0; i < currentRiftGameLevel.EventList.Count; i++)
                    {
                        RiftEvent riftEvent = currentRiftGameLevel.EventList[i];
                        // A finished event's star is held back while it is the event being
                        // animated, meaning both the level and index match, unless
                        // isDrawingRiftPass is set.
                        if (riftEvent.IsFinished
                            && (FrmAdv.m_event_animation_level != currentRiftGameLevel.Id
                            || FrmAdv.m_event_animation_index != i
                            || FrmAdv.isDrawingRiftPass))
                        {
                            // Only the first three events have star positions; any further
                            // finished events draw nothing.
                            switch (i)
                            {
                            case 0:
                                g.Draw(FrmAdv.imgStar, drawX + 48, drawY + 9 - 5);
                                break;
                            case 1:
                                g.Draw(FrmAdv.imgStar, drawX + 100, drawY + 11 - 6);
                                break;
                            case 2:
                                g.Draw(FrmAdv.imgStar, drawX + 147, drawY + 11 - 6);
                                break;
                            }
                        }
                    }

                    // The name is split on '.', for example "A.B" gives left text "A" and right
                    // text "B"; any parts after the second are ignored.
                    string[] strs = currentRiftGameLevel.GameLevelName.Split(new char[]{'.'});
                    g.LeftText(strs[0], levelNameLeft,levelNameBottom-71,FrmAdv.m_colLevelName,layerDepth: 110);
                    if (strs.Length >= 2)
                    {
                        g.RightText(strs[1], levelNameRight,
                            levelNameBottom-42,FrmAdv.m_colLevelName,layerDepth: 110);
                    }
                    else
                    {
                        Debug.LogWarning("麻烦了，传过来的秘境名字没有【.】");
                    }
				}

                // Once all levels are passed, the current index is drawn like an earlier, passed
                // level.
                if(m_index == currentRiftGameLevel.Id-1
                	&& FrmAdv.isPassAllRiftLevels)
                {
	                g.Draw(FrmAdv.imgRiftShadow,drawX+14,drawY);
	                g.Draw(FrmAdv.imgStar,drawX+48,drawY+9-5);
	                g.Draw(FrmAdv.imgStar,drawX+100,drawY+11-6);
	                g.Draw(FrmAdv.imgStar,drawX+147,drawY+11-6);
	                g.Draw(FrmAdv.imgRiftPass,drawX+55,drawY+15);
					g.LeftText(
						Lang.Trans("秘境.已通关.前缀"),
						levelNameLeft,levelNameBottom-71,
						FrmAdv.m_colLevelName,
						layerDepth: 110);
					g.RightText(
						Lang.Trans("秘境.已通关.后缀"),
		    			levelNameRight,levelNameBottom-42,FrmAdv.m_colLevelName,
		    			layerDepth: 110);
                }

                if (m_index > currentRiftGameLevel.Id-1)
				{
					g.LeftText(
						Lang.Trans("秘境.未激活.前缀"),
						levelNameLeft,levelNameBottom-71,
						FrmAdv.m_colLevelName,
						layerDepth: 110);
					g.RightText(
						Lang.Trans("秘境.未激活.后缀"),
		    			levelNameRight,levelNameBottom-42,FrmAdv.m_colLevelName,
		    			layerDepth: 110);
				}
				

		    	// Clipping is turned off only when the number box, from drawX+183 to drawX+240,
		    	// lies inside x 0 to 720; it is turned back on afterwards either way.
		    	if((drawX + 183) > 0
		    		 && (drawX + 240) < 720)
		    	{
		    		g.EnableClip = false;
		    	}
				g.Draw(FrmAdv.imgBoxNumber,drawX+183,drawY+158,1);
                // Shows the 1-based index, centred at offset (26, 19) inside the number box.
                g.CenterText((m_index + 1).ToString(), drawX + 183 + 26, drawY + 158 + 19);
		    	g.EnableClip = true;
			}

			g.Scale = oldScale;
			g.ScaleReference = oldScaleReference;
        } 
    }
}
