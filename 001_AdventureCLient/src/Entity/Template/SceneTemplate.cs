using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Holds the visual setup of a scene: an icon, four layer values, top and bottom background
    /// colours and four decoration ids. The same fields appear in GameLevelTemplate and
    /// RiftTemplate. Here ID and Layer1 to Layer4 carry no CSVColumn attribute.
    /// </summary>
    public class SceneTemplate
    {
        public int ID { get; set; }                 //Id

        [CSVColumn("图标ID")]
        public string IconId { get; set; }          //图标Id

        public int Layer1 { get; set; }

        public int Layer2 { get; set; }

        public int Layer3 { get; set; }

        public int Layer4 { get; set; }

        [CSVColumn("背景顶部颜色")]
        public string BackgroundTopColor { get; set; }

        [CSVColumn("背景底部颜色")]
        public string BackgroundButtonColor { get; set; }

        [CSVColumn("装饰物ID_1")]
        public int Style1 { get; set; }

        [CSVColumn("装饰物ID_2")]
        public int Style2 { get; set; }

        [CSVColumn("装饰物ID_3")]
        public int Style3 { get; set; }
        
        [CSVColumn("装饰物ID_4")]
        public int Style4 { get; set; }
    }

}
