/*
 * Plays the gift-sent animation in two chained phases, each drawn over a cleared screen: a
 * one-second elastic drop of the gift icon, then a timed flipbook of the GIFT frames under the
 * resting icon.
 */
using UnityEngine;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Components;
using AdvGame.FScene.Content;
using AdvGame.FScene.TweenLite;

namespace AdvGame.View.Forms.Friend
{
    /// <summary>
    /// 送礼动画
    /// </summary>
    partial class FrmFriends
    {
        public void DrawGiveGitAniamtion()
        {

            // starty puts the icon 100 px above the top edge, and height makes the resting y
            // (starty + 30 + height) come out at LOGIC_HEIGHT / 2 - 170 whatever the icon's size.
            int starty = -imgGit.Height - 100;
            float height = -starty + Game.LOGIC_HEIGHT / 2 - 200;
            TweenLite.To(0, 1, 1000, Elastic.EaseInOut, rate =>
            {
                FInput.handleObject = 1;
                Game.Graphics.FillScreen(null, null);
                Game.Graphics.Draw(imgGit, (Game.LOGIC_WIDTH - imgGit.Width) * 0.5f, starty + 30 + height * rate, null, null, 0, null, 0, null, null, true, true);
            }, () =>
            {
                Game.Invoke(timer =>
                {
                    if (timer < 1400)
                    {
                        FInput.handleObject = 1;
                        // With 14 frames each one lasts 800 / 14 = 57 ms, so timer 741 gives i =
                        // 13. From 798 on, the clamp holds the last frame until the 1400 ms
                        // cutoff.
                        int i = Mathf.Min(timer / (800 / (textAnimationImages.Length)), textAnimationImages.Length - 1);
                        FImage img = textAnimationImages[i];
                        Game.Graphics.FillScreen(null, null);
                        Game.Graphics.Draw(imgGit, (Game.LOGIC_WIDTH - imgGit.Width) * 0.5f, starty + 30 + height, null, null, 0, null, 0, null, null, true, true);
                        Game.Graphics.Draw(img, (Game.LOGIC_WIDTH - img.Width) * 0.5f, starty + 120 + height, null, null, 0, null, 0, null, null, true, true);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }, null);
            });
        }
    }
}
