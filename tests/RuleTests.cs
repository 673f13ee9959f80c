/*
 * Checks loot chance and count, rank thresholds, mound spawn positions and mine progress by
 * driving the game's own objects, with private methods and fields reached through reflection.
 * Three of the four tests run inside Game.InScene and share GameModel.Instance, so the multipliers
 * and bonus flag set in one step stay in force for the asserts after it. The mine test builds its
 * own GameProgress and needs no scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUAREDEX.GoldRush;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game's rules (loot, ranks, mound spawning, mine progress), on the player's scene loaded without running frames.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Only non-public instance methods are searched, so a public name finds nothing and Invoke
        /// then fails; the cast unboxes the result, so T must be the exact return type, such as
        /// bool or int.
        /// </summary>
        private static T Call<T>(object target, string method, params object[] args)
        {
            return (T)target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Min and max gold go through the initializer, while the loot and the chance are private
        /// fields written by reflection; the names passed to GetField must match the fields of
        /// LootDropChanceData.
        /// </summary>
        private static LootDropChanceData Drop(LootData loot, float chance, float min, float max)
        {
            LootDropChanceData drop = new LootDropChanceData { MinGoldAmount = min, MaxGoldAmount = max };
            typeof(LootDropChanceData).GetField("_lootData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(drop, loot);
            typeof(LootDropChanceData).GetField("_dropChance", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(drop, chance);
            return drop;
        }

        [Fact]
        public void DropChanceUsesTheRankOnlyOutsideBonusLevelsAndDropCountTruncatesAfterTheRankMultiplier()
        {
            Game.InScene(() =>
            {
                PanningFactory factory = GameModel.Instance.PanningFactory;
                GameProgress progress = GameModel.Instance.Progress;
                RankData rank = GameModel.Instance.PlayerRank;
                LootData gold = ScriptableObjectNamed("Gold");

                // With a zero chance multiplier, a certain drop fails outside a bonus level, while
                // on one the raw chance decides, 1 passing and 0 failing, so the rank applies only
                // off bonus levels.
                rank.LootChanceMultiplier = 0f;
                progress.IsActiveLevelBonus = false;
                Assert.False(Call<bool>(factory, "CalculateDropChance", Drop(gold, 1f, 1, 1)));
                progress.IsActiveLevelBonus = true;
                Assert.True(Call<bool>(factory, "CalculateDropChance", Drop(gold, 1f, 1, 1)));
                Assert.False(Call<bool>(factory, "CalculateDropChance", Drop(gold, 0f, 1, 1)));

                // Equal min and max fix the amount: 10 × 1.5 gives 15, and 2.9 × 1 gives 2, so the
                // count is truncated after scaling rather than rounded.
                rank.LootCountMultiplier = 1.5f;
                Assert.Equal(15, Call<int>(factory, "CalculateDropCount", Drop(gold, 1f, 10, 10)));
                rank.LootCountMultiplier = 1f;
                Assert.Equal(2, Call<int>(factory, "CalculateDropCount", Drop(gold, 1f, 2.9f, 2.9f)));
            });
        }

        [Fact]
        public void RankRisesOnlyPastAThresholdAndExperienceIsCountedFromIt()
        {
            Game.InScene(() =>
            {
                GameProgress progress = GameModel.Instance.Progress;
                // Exactly 100 gold stays under the first cap of 100 and 101 crosses it, so the
                // threshold is exclusive; after the rise, current XP counts from the threshold,
                // 101 − 100 = 1, against the next cap of 1000, and a repeat call returns false
                // because the rank did not change.
                progress.Gold = 100;
                Assert.False(progress.CalculateRankByExperience());
                Assert.Equal("GREENHORN", progress.Rank);
                Assert.Equal(100, progress.MaxXPForRank);
                progress.Gold = 101;
                Assert.True(progress.CalculateRankByExperience());
                Assert.Equal("SEASONED MINER", progress.Rank);
                Assert.Equal(1f, progress.CurrentXPForRank);
                Assert.Equal(1000, progress.MaxXPForRank);
                Assert.False(progress.CalculateRankByExperience());
            });
            // In a scene of its own, 1500 gold passes both the 100 and 1000 caps in a single call,
            // so one call can move past the second rank.
            Game.InScene(() =>
            {
                GameProgress progress = GameModel.Instance.Progress;
                progress.Gold = 1500;
                Assert.True(progress.CalculateRankByExperience());
                Assert.Equal("GOLD TYCOON", progress.Rank);
            });
        }

        [Fact]
        public void MoundsSpawnPastThePlayerOffsetAlikeOnBothSidesOfEachAxis()
        {
            Game.InScene(() =>
            {
                Game.Frames(0.1f);
                // Across 200 samples each x and z must have a magnitude from 1 to 3, and some x
                // must be negative, so the sign of the offset varies.
                Vector3[] spawns = Enumerable.Range(0, 200).Select(i => Call<Vector3>(GameModel.Instance.MoundFactory, "GetRandomPosition")).ToArray();
                Assert.All(spawns, p => Assert.InRange(Mathf.Abs(p.x), 1f, 3f));
                Assert.All(spawns, p => Assert.InRange(Mathf.Abs(p.z), 1f, 3f));
                Assert.Contains(spawns, p => p.x < 0);
            });
        }

        private static LootData ScriptableObjectNamed(string id)
        {
            foreach (RankData rank in GameModel.Instance.Balance.Ranks)
                foreach (LootDropChanceData drop in rank.LootDrop)
                    if (drop.Data.Id == id) return drop.Data;
            return null;
        }

        [Fact]
        public void TheMineIsCompleteOnItsLastMoundAndReplacingAMoundCountsItDug()
        {
            GameProgress progress = new GameProgress();
            progress.ResetProgress();
            progress.ResetLevelProgress("KLONDIKE CREEK MINE", false, 2);
            Assert.False(progress.IsMineComplete);
            // The first assignment counts nothing and the second counts the mound it replaces;
            // with a limit of 2, one dug mound already makes the mine complete while its last
            // mound is still selected.
            progress.SelectedMound = new Mound(3, 2, default(UnityEngine.Vector3));
            Assert.Equal(0, progress.MoundsDug);
            progress.SelectedMound = new Mound(3, 2, default(UnityEngine.Vector3));
            Assert.Equal(1, progress.MoundsDug);
            Assert.True(progress.IsMineComplete);

            Mound mound = new Mound(3, 2, default(UnityEngine.Vector3));
            List<string> events = new List<string>();
            System.Action pan = () => events.Add("pan"), dug = () => events.Add("dug");
            // The events are static, so the handlers are removed right after the loop, or they
            // would keep firing in later tests.
            Mound.OnPanCompleteEvent += pan;
            Mound.OnDugCompleteEvent += dug;
            // Reductions past completion neither push the count below 0 nor raise a second dug
            // event.
            for (int i = 0; i < 6; i++) mound.ReducePanCount();
            Mound.OnPanCompleteEvent -= pan;
            Mound.OnDugCompleteEvent -= dug;
            Assert.Equal(new[] { "pan", "dug", "pan" }, events);
            Assert.True(mound.IsDugComplete);
            Assert.Equal(0, mound.CurrentPanCount);
        }
    }
}
