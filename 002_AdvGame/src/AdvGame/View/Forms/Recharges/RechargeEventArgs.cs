namespace AdvGame.View.Forms.Recharges
{
    using System;
    /// <summary>
    /// 充值 完成事件
    /// </summary>
    public class RechargeEventArgs : EventArgs
    {
        /// <summary>
        /// 角色 id
        /// </summary>
        public int PlayerId { get; set; }
        /// <summary>
        ///   充值 id
        /// </summary>
        public int RechargeTemplateId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public int RechargeValue { get; set; }
    }
}
