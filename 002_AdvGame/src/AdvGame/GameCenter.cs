/*
 * Static access point for shared client services: a single GameController created with the class,
 * the task manager taken from NetController, and a public connection flag.
 */
using DogSE.Client.Core;
using Adventure.Client.Logic.Controller;


namespace AdvGame
{
    /// <summary>
    /// 对客户端中各种功能模块的封装 
    /// 对底层功能模块的说明
    ///     任务(task)模块    
    ///     
    /// </summary>
    public static class GameCenter
    {
        #region 网络模块


        /// <summary>
        /// Created once when GameCenter is first initialised, so Controller always hands back this
        /// same instance.
        /// </summary>
        private static readonly GameController s_controller = new GameController();

        /// <summary>
        /// 游戏核心控制器
        /// </summary>
        public static GameController Controller
        {
            get { return s_controller; }
        }

        /// <summary>
        /// 任务中心
        /// </summary>
        public static DogSE.Client.Core.Task.Unity3DTaskManager TaskManager { get { return NetController.TaskManager; } }
        public static bool IsConnectServer = false;
        #endregion

    }
}
