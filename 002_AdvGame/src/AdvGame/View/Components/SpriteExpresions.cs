namespace AdvGame.View.Components
{
    /// <summary>
    /// Twelve members numbered 0 to 11; Nothing is 9 and Null is 11.
    /// </summary>
    public enum SpriteExpresions
    {
        Hungry,     //饥饿
        Fight,      //战斗
        Digging,    //挖矿
        Talk,       //聊天
        Sleep,      //睡觉
        Sweat,      //流汗
        Laugh,      //大笑
        Light,      //发光
        Money,      //金钱
        Nothing,     //无特殊表情
        Other,       //其他
        Null,      	//无表情
    }
}
