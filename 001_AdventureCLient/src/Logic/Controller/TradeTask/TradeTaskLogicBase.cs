/*
 * Event argument types carry the results of trade task operations: recreating orders, handing over
 * a task, which also carries the task's index, and unlocking. Their results can only be set from
 * within this assembly.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity;
using Adventure.Client.Entity.TradeTasks;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Log;
using DogSE.Library.Time;
using Encoding = DogSE.Client.Core.Net.Encoding;

namespace Adventure.Client.Logic.Controller.TradeTask {
    #region EventArgs

    public class ReCreateOrdersEventArgs : System.EventArgs {

        public ReCreateOrdersResult Result { get; internal set; }
    }

    public class HandOverTradeTaskEventArgs : System.EventArgs {

        public HandOverTradeTaskResult Result { get; internal set; }

        public int TaskIndex { get; internal set; }
    }

    public class UnlockTradeTaskEventArgs : System.EventArgs {

        public UnlockTradeTaskResult Result { get; internal set; }
    }
    #endregion
}
