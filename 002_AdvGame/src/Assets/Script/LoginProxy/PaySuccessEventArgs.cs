using System;

namespace Assets.Script.LoginProxy
{
    /// <summary>
    /// A payment the platform reported as done.
    /// </summary>
    public class PaySuccessEventArgs : EventArgs
    {
        public string OrderId { get; set; }
        public double CurrencyAmount { get; set; }
        public string CurrencyType { get; set; }
        public string PaymentType { get; set; }
    }
}
