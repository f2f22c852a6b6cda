/*
 * Checks game rules end to end through the host's typed commands: each test starts a round (or
 * only the play screen), places the player with At, hands items, and drives keys and waits through
 * World.Run. The tests then assert on the shared Items list, the held item, display alpha, image
 * colors and open windows. Steps depend on order, because each command advances the same static
 * world that the next assertion reads.
 */
using System.Linq;
using Entities.ItemSystem;
using Host;
using UnityEngine;
using Xunit;
using static Tests.GameJobsTests;

namespace Tests
{
    public class GameRulesTests
    {
        /// <summary>
        /// Sets the position directly, then waits 0.1 s so the host runs frames at the new spot
        /// before the next command.
        /// </summary>
        private static void At(float x, float z)
        {
            Player.transform.position = new Vector3(x, 0, z);
            World.Run("wait 0.1");
        }

        /// <summary>
        /// Asserts a station refused the item: after tapping space and waiting 0.4 s, the item
        /// still exists with its definition unchanged. It is then despawned so later checks on
        /// Items don't see it.
        /// </summary>
        private static void Refused(AItemDefinition definition)
        {
            PhysicalItem item = Hand(definition);
            World.Run("tap space", "wait 0.4");
            Assert.Contains(item, Items);
            Assert.Equal(definition, item.ItemDefinition);
            item.Despawn();
        }

        [Fact]
        public void RecyclerRefusesWrongTrashAndBurnsUntakenMaterial()
        {
            Round();
            At(3, 0);
            Refused(Content.Bottle);
            // A refused bottle leaves the recycler display hidden (alpha 0).
            Assert.Equal(0f, Alpha("MetalRecycler/Display"));
            Hand(Content.Can);
            World.Run("tap space", "wait 2.5");
            // 2.5 s after a can goes in, the progress bar is red.
            Assert.Equal(Color.red, Img("MetalRecycler/Display/ProgressBar").color);
            // The player taps space 5 s later still; their hand stays empty and no Metal item
            // exists, so the material was not handed out.
            World.Run("wait 5", "tap space", "wait 0.4");
            Assert.Null(Player.CurrentlyHeldItem);
            Assert.DoesNotContain(Items, i => i.ItemDefinition == Content.Metal);
            Assert.Equal(0f, Alpha("MetalRecycler/Display"));
        }

        [Fact]
        public void FabricatorTakesUpToThreeMaterialsAndClearsAtRoundEnd()
        {
            Round();
            At(0, 3);
            Refused(Content.Can);
            // Three plastics go in with no wait between taps, filling all three slots.
            for (int i = 0; i < 3; i++)
            {
                Hand(Content.Plastic);
                World.Run("tap space");
            }
            World.Run("wait 0.4");
            Assert.True(On("Incorrect"));
            Assert.False(On("Correct"));
            Assert.Equal(1f, Alpha("Fabricator/Display/Ready"));
            // A full fabricator refuses a fourth material.
            Refused(Content.Metal);
            // Tapping with an empty hand takes back the last plastic, clearing slot 3 and the
            // Ready display.
            World.Run("tap space", "wait 0.4");
            Assert.Equal(Content.Plastic, Player.CurrentlyHeldItem.ItemDefinition);
            Assert.Equal(Color.clear, Img("Ingredient3").color);
            Assert.Equal(0f, Alpha("Fabricator/Display/Ready"));
            Player.CurrentlyHeldItem.Despawn();
            // Metal in the freed slot switches the display from Incorrect to Correct.
            Hand(Content.Metal);
            World.Run("tap space", "wait 0.4");
            Assert.True(On("Correct"));
            Assert.False(On("Incorrect"));
            Assert.Equal(1f, Alpha("Fabricator/Display/Ready"));
            World.Run("tap e", "wait 0.5");
            // After crafting starts with e, stopping the round leaves no Robot, hides progress and
            // clears all three ingredient images.
            Rounds.StopRound();
            World.Run("wait 2");
            Assert.DoesNotContain(Items, i => i.ItemDefinition == Content.Robot);
            Assert.Equal(0f, Alpha("Fabricator/Display/Progress"));
            Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(Color.clear, Img("Ingredient" + i).color));
        }

        [Fact]
        public void CollectorRefusesNonProductsAndTakesThrownProducts()
        {
            Round();
            At(0, -3);
            Refused(Content.Can);
            // Moves closer and throws the gear while holding s.
            At(0, 1.5f);
            PhysicalItem gear = Hand(Content.Gear);
            World.Run("wait 0.3", "press s", "tap space", "release s", "wait 1.5");
            Assert.DoesNotContain(gear, Items);
            Rounds.StopRound();
            World.Run("wait 3");
            // The thrown gear is gone and the post-round score reads 6.
            Assert.Equal("6", Text("Score"));
        }

        [Fact]
        public void PlayerMovesOnlyWhileTheRoundRuns()
        {
            Play();
            // Movement keys before the start tap and right after it leave the player at the
            // origin.
            World.Run("press d", "wait 0.3", "release d", "tap space", "press d", "wait 0.3", "release d");
            // Vector3 == compares approximately, so tiny float drift still passes.
            Assert.True(Player.transform.position == Vector3.zero);
            World.Run("wait 3", "press d", "wait 0.3");
            Assert.True(Player.transform.position.x > 0.3f);
            Rounds.StopRound();
            World.Run("wait 1");
            // Holding d for another second after the round stops doesn't move the player.
            Vector3 stopped = Player.transform.position;
            World.Run("wait 1", "release d");
            Assert.True(Player.transform.position == stopped);
        }

        [Fact]
        public void AnItemHeldWhenGoingToTheMenuReturnsToThePool()
        {
            Round();
            ToTrash();
            Assert.NotNull(Player.CurrentlyHeldItem);
            Rounds.StopRound();
            World.Run("wait 2.5", "click Menu", "click Play", "tap space", "wait 3.1");
            // After returning via the menu and starting again, the pool is back to 6 items, the
            // hand is empty, and no errors or exceptions were logged.
            Assert.Equal(6, Items.Length);
            Assert.Null(Player.CurrentlyHeldItem);
            World.AssertNoExceptions();
        }

        [Fact]
        public void StopRoundDoesNothingWhenNoRoundRuns()
        {
            Play();
            // Stopping with no round running opens no window and keeps the pre-round view.
            Rounds.StopRound();
            World.Run("wait 1.5");
            Assert.Equal("", Windows);
            Assert.True(On("PreRoundView"));
            World.Run("tap space", "wait 3.1");
            Rounds.StopRound();
            World.Run("wait 1.5");
            Rounds.StopRound();
            World.Run("wait 1.5");
            // A second stop after the round ended adds no second post-round window.
            Assert.Equal("PostRound(Clone)", Windows);
        }
    }
}
