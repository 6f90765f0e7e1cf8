using Client.Scenes;
using Library;
using Xunit;

namespace Client.Tests
{
    public class BagTests
    {
        [Fact]
        public void TheBagWindowShowsTheCharactersItemsFromTheGate()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("背包");
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid[0].Item != null, "the bag's items");
                ClientUserItem potion = GameScene.Game.InventoryBox.Grid.Grid[0].Item;
                Assert.Equal("金创药(小量)", potion.Info.ItemName);
                Assert.Equal(10, potion.Count);
                Assert.Equal(20, potion.Info.Stats.Values[Stat.HP]);
            }
        }
    }
}
