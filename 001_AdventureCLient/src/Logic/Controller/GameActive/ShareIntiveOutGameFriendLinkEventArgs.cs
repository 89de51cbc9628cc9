using System;

namespace Adventure.Client.Logic.Controller.GameActive
{
    /// <summary>
    /// Event data describing a share link: target address, icon, title and text.
    /// </summary>
    public class ShareIntiveOutGameFriendLinkEventArgs:EventArgs
    {
        /// <summary>
        /// 分享的网址
        /// </summary>
        public string Url { set; get; }

        /// <summary>
        /// 分享的图标地址
        /// </summary>
        public string IconUrl { set; get; }

        /// <summary>
        /// 分享的标题
        /// </summary>
        public string Title { set; get; }

        /// <summary>
        /// 分享的内容
        /// </summary>
        public string Context { set; get; }
    }
}
