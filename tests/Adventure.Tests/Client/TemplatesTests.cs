using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Xunit;

namespace Adventure.Tests.Client
{
    /// <summary>Templates.InitTemplate over a few minimal tables; every other table reads as empty.</summary>
    [Collection("Client")]
    public class TemplatesTests
    {
        class Tables : ITemplateResource
        {
            public readonly Dictionary<string, string> Files = new Dictionary<string, string>();

            public string ReadFromFile(string fileName)
            {
                string text;
                return Files.TryGetValue(fileName, out text) ? text : string.Empty;
            }
        }

        [Fact]
        public void InitTemplateReadsAndLinksTheTables()
        {
            var r = new Tables();
            r.Files["GameLevel.zip"] = "关卡ID,事件ID队列\n1,12;99;11\n";
            r.Files["GameLevelEvent.zip"] = "事件ID,描述,事件需要时间,怪物血量\n11,a,10,300\n12,b,15,500\n";
            r.Files["GlobalData.zip"] = "Key,Value\n背包.默认开启的格子数,20\n竞技场.胜利场次,2;4\n";
            r.Files["Resouce.zip"] = "ID,商城id\n199,5\n200,5\n250,6\n251,5\n";
            r.Files["Shop.zip"] = "ID,价格,商城出售\n5,30,1\n6,40,0\n";
            r.Files["Item.zip"] = "Id,ShopId,ExType\n1001,6,1\n";

            Templates.InitTemplate(r);

            // Unknown event 99 is skipped, the order of the ids kept.
            Assert.Equal(new[] { 12, 11 }, Templates.GetGameLevelTemplate(1).Events.Select(o => o.Id));
            // An event's monster HP has its own column beside the event's time.
            Assert.Equal(new[] { 500, 300 }, Templates.GetGameLevelTemplate(1).Events.Select(o => o.HP));
            Assert.Equal(20, GlobalTemplate.Bag.MaxCount);
            Assert.Equal(new[] { 2, 4 }, GlobalTemplate.Arena.TotalWinCount);
            Assert.Equal(16, GlobalTemplate.Bag.CompensationItemId);
            Assert.Equal(4, Templates.Resouces.Count);
            Assert.Equal(new[] { 200, 250 }, Templates.Food.Select(o => o.Id));
            // Food takes the price only from a shop row on sale; items take it from any shop row.
            Assert.Equal(new[] { 30, 0 }, Templates.Food.Select(o => o.ShopPrice));
            var item = Templates.GetItemTemplate(1001);
            Assert.Equal(40, item.ShopPrice);
            Assert.Equal(ItemTypeEx.MiningToolkit, item.ExType);
        }
    }
}
