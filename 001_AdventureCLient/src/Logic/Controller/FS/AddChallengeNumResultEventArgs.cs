using Adventure.Client.Entity.FS;

namespace Adventure.Client.Logic.Controller.FS
{
    /// <summary>
    /// 增加竞技场挑战次数
    /// </summary>
    public class AddChallengeNumResultEventArgs : CommonEvent<AddChallengeNumResult>
    {
    
    }
}
