/*
 * Drives a signed-in client through the settings window's automatic-medicine tab. Each potion
 * button opens the drug-choice dialog, which lists the matching bag items. Picking a row stores
 * its index and fills the tab's labels, and dragging the slider changes the HP threshold, which
 * then shows up in the saved prefs file. The test first waits for the bag's first slot to fill,
 * since the dialog lists from the bag.
 */
using System.IO;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class BagTests
    {
        [Fact]
        public void ThePotionChosenFromTheBagAndItsThresholdAreKept()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("喝药");
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid[0].Item != null, "the bag's items");
                DXConfigWindow config = GameScene.Game.ConfigBox;
                client.Click("MenuBar/SettingsButton");
                Host.Click(config.TakeMedicineAutomaticallyTab.TabButton.gameObject);
                // One frame runs after the tab click and before the tab's controls are read.
                Host.Frame();
                TakeMedicineAutomatically take = config.take;
                SelectDrugDialog drugs = GameScene.Game.SelectDrugBox;

                // No mana potion in the bag: the list is empty and nothing is chosen.
                Host.Click(take.BlueMedicineBtn.gameObject);
                Assert.True(drugs.Visible);
                Assert.Empty(drugs.Cells);
                Assert.Equal(0, Config.BlueMedicineIndex);

                Host.Click(take.BloodDrugBtn.gameObject);
                SelectDrugRow row = Assert.Single(drugs.Cells);
                Assert.Equal("金创药(小量)", row.NameLabel.Text);
                Assert.Equal("血量增加:20", row.DetailsLabel.Text);
                Host.Click(row.gameObject);
                Assert.Equal(2, Config.BloodDrugIndex);
                Assert.Equal("10", take.BloodDrugNumText.text);
                Assert.Equal("HP低于50%自动使用金创药(小量)", take.BloodDrugText.text);

                Host.Drag(take.BloodDrugSlider.gameObject, new Vector2(-20, 0));
                // The 20-unit leftward drag takes the threshold from the 50 shown above to 30.
                Assert.Equal(30, Config.BloodDrugSlider);
                Assert.Equal("HP低于30%自动使用金创药(小量)", take.BloodDrugText.text);
                string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
                // The prefs file must hold the key, so the choice was written to disk and not only
                // kept in Config.
                Assert.True(saved.Contains("BloodDrugIndex"), saved);
                // Host.Errors gathers errors raised during the run, and the failure message lists
                // them one per line.
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }
    }
}
