using DogSE.Library.Serialize;


namespace Adventure.Client.Entity.Template
{
    //菜单模板
    public class MenuTemplate
    {
        //菜单ID
        [CSVColumn("菜单id")]
        public int MenuId { get; set; }

        //名称
        [CSVColumn("菜单名称")]
        public string MenuName { get; set; }

        //引导图标id
        [CSVColumn("引导图标id")]
        public string GuidIconId { get; set; }

        //菜单开启状态
        [CSVColumn("状态")]
        public bool IsUnlock { get; set; }

        //菜单开启条件
        [CSVColumn("解锁条件描述")]
        public string UnlockCondition { get; set; }

    }
}
