/*
 * Links one platform type to a recharge template group id, read from a two-column CSV table.
 */
using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Template
{
    public class PlatformVsRechargeTemplate
    {
        [CSVColumn("平台类型")]
        public PlatformTypes PlatformType { get; set; }

        [CSVColumn("充值模板分组id")]
        public int RechargeTemplateGroupId { get; set; }
    }

}
