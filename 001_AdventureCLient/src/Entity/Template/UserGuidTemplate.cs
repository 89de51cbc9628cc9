/*
 * Holds one row of the user guide table, with each property filled from the CSV column named in
 * its attribute. A row sets the background and content image positions, the text and its position,
 * the touch area, and the alert animation with its offsets and frame count. It also carries two
 * delays, two flags and a hero template id. NextGuidId can link one row to another.
 */
using Adventure.Client.Entity.UserGuids;
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    public class UserGuidTemplate
    {
        [CSVColumn("Id")]
        public int Id { get; set; }

        [CSVColumn("名称")]
        public string Name { get; set; }

        /// <summary>
        /// Type uses the UserGuidTypes enum from the UserGuids namespace rather than a plain int.
        /// </summary>
        [CSVColumn("类型索引")]
        public UserGuidTypes Type { get; set; }

        [CSVColumn("背景图片像素x位置")]
        public int BackImageX { get; set; }

        [CSVColumn("图背景片像素y位置")]
        public int BackImageY { get; set; }

        [CSVColumn("内容图片路径")]
        public string ContentImageUrl { get; set; }

        [CSVColumn("内容图片像素x位置")]
        public int ContentImageX { get; set; }

        [CSVColumn("内容图片像素y位置")]
        public int ContentImageY { get; set; }

        [CSVColumn("信息文本")]
        public string Text { get; set; }

        [CSVColumn("文本像素x位置")]
        public int TextX { get; set; }

        [CSVColumn("文本像素y位置")]
        public int TextY { get; set; }

        [CSVColumn("触控区域名称")]
        public string TouchAreaName { get; set; }

        /// <summary>
        /// Names the follow-up guide step by its Id, per its column header.
        /// </summary>
        [CSVColumn("后续引导Id")]
        public int NextGuidId { get; set; }

        [CSVColumn("提示动画区域名称")]
        public string AlertAnimationName { get; set; }

        [CSVColumn("提示动画图片路径")]
        public string AlertAnimationUrl { get; set; }

        [CSVColumn("提示动画图片偏移X")]
        public int AlertAnimationOffsetX { get; set; }

        [CSVColumn("提示动画图片偏移Y")]
        public int AlertAnimationOffsetY { get; set; }

        [CSVColumn("提示动画图片帧数")]
        public int AlertAnimationFrames { get; set; }

        [CSVColumn("文本延迟")]
        public int ShowDelayTime { get; set; }

        [CSVColumn("指点特效延迟")]
        public int FocusShowDelayTime { get; set; }

        /// <summary>
        /// IsAutoSkip and IsNeedSwitchWindow are bool columns read from CSV.
        /// </summary>
        [CSVColumn("点击任意位置下一步")]
        public bool IsAutoSkip { get; set; }

        [CSVColumn("是否切换窗口")]
        public bool IsNeedSwitchWindow { get; set; }

        [CSVColumn("背景高度")]
        public int PanelHeight { get; set; }

        [CSVColumn("英雄模板ID")]
        public int HeroTemplateId { get; set; }
    }
}
