/*
 * Saves the scene's progress through LocalDataStoreProvider and loads it back, checking which
 * values survive. A Load before any save gives progress with no level name.
 */
using System.Collections.Generic;
using System.Linq;
using QUAREDEX.GoldRush;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void ProgressButNotTheMoundsLootComesBackFromTheSaveFileAndAMissingFileGivesFreshProgress()
        {
            Game.InScene(() =>
            {
                LocalDataStoreProvider store = new LocalDataStoreProvider();
                Assert.Null(store.Load().CurrentLevelName);

                GameProgress progress = GameModel.Instance.Progress;
                progress.ResetLevelProgress("KLONDIKE GULCH CLAIM", false, 4);
                progress.Gold = 120;
                progress.UsedBonusCodes.Add("BONANZA");
                // The mound's loot is moved to the level's list before saving, so the load expects
                // it back only as level loot, with the mound's list null.
                progress.SelectedMound = new Mound(3, 2, new Vector3(1, -1, 2));
                progress.SelectedMound.ReducePanCount();
                progress.MoundCollectedLoot = new List<Loot> { new Loot("Gold", 7) };
                progress.MoveMoundLootToLevelLoot();
                store.Save(progress);

                GameProgress loaded = store.Load();
                Assert.Equal("KLONDIKE GULCH CLAIM", loaded.CurrentLevelName);
                Assert.Equal(4, loaded.MoundsDugMax);
                Assert.Equal(120, loaded.Gold);
                // Experience is never set here, yet it loads as 120, the same as the gold.
                Assert.Equal(120f, loaded.Experience);
                Assert.Equal(new[] { "BONANZA" }, loaded.UsedBonusCodes);
                // The mound keeps its reduced current count, its total and its position, negative
                // y included.
                Assert.Equal(1, loaded.SelectedMound.CurrentPanCount);
                Assert.Equal(3, loaded.SelectedMound.PanCount);
                Assert.Equal(new Vector3(1, -1, 2), loaded.SelectedMound.Position);
                Assert.Null(loaded.MoundCollectedLoot);
                Assert.Equal("Gold", loaded.LevelCollectedLoot.Single().Id);
            });
        }
    }
}
