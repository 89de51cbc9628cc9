namespace Adventure.Client.Entity.Notice
{
    /// <summary>
    /// 游戏内的新闻公告
    /// </summary>
    public class PlayerServerNews
    {
        /// <summary>
        /// 模板ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        /// 内容
        /// </summary>
        public string Context { get; set; }

        /// <summary>
        /// 链接单词
        /// </summary>
        public string LinkTitle { get; set; }

        /// <summary>
        /// 链接连接到网址
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead { get; set; }
    }
}
