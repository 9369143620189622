using System.Collections;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static OneNightTwoCrazies.Tests.Play;

namespace OneNightTwoCrazies.Tests
{
    /// <summary>The rules that play rests on, each path once.</summary>
    public class RuleTests
    {
        [Fact]
        public void The_dpad_walks_every_link_of_the_camera_map()
        {
            // From the front door, a walk over all 16 links: 4 Down, 4 Up, 4 Left, 4 Right.
            var walk = new (Buttons press, int to)[]
            {
                (Buttons.DPadDown, 5), (Buttons.DPadDown, 0), (Buttons.DPadLeft, 1), (Buttons.DPadUp, 2),
                (Buttons.DPadDown, 1), (Buttons.DPadRight, 0), (Buttons.DPadUp, 5), (Buttons.DPadLeft, 2),
                (Buttons.DPadRight, 5), (Buttons.DPadRight, 3), (Buttons.DPadUp, 4), (Buttons.DPadDown, 3),
                (Buttons.DPadLeft, 5), (Buttons.DPadUp, 6), (Buttons.DPadRight, 4), (Buttons.DPadLeft, 6),
            };
            Assert.True(Run(Walking));
            IEnumerable Walking(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                foreach (var (press, to) in walk)
                {
                    int from = g.theroom;
                    yield return Tap(pad, press);
                    Assert.True(to == g.theroom, $"{press} from {from} went to {g.theroom}, not {to}");
                    yield return Frames(10);
                }
            }
        }

        [Fact]
        public void EJ_entering_on_Chris_steps_to_the_next_room_and_7_wraps_to_0()
        {
            // Seed 31's first two rooms are both 6: Chris's, then EJ's, as night 3 lets them in.
            Assert.True(Run(Entering, seed: 31));
            IEnumerable Entering(Game1 g, VirtualGamePad pad)
            {
                g.next_level();
                g.next_level();
                yield return Claim(pad);
                yield return Until(() => g.chris_inside && g.ej_inside, 800);
                Assert.Equal(6, g.chris_room);
                Assert.Equal(0, g.ej_room);
            }
        }

        [Fact]
        public void A_step_onto_the_other_intruder_is_cancelled()
        {
            // Seed 5 sends Chris from the bedroom toward the bathroom, where EJ stands, and EJ's
            // only way out of the bathroom is the bedroom, where Chris stands.
            Assert.True(Run(Blocked, seed: 5));
            IEnumerable Blocked(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                (g.chris_inside, g.chris_room, g.ej_inside, g.ej_room) = (true, 1, true, 2);
                yield return Frames(601); // night 1 moves both every 601 frames
                Assert.Equal(0, g.chris_decide + g.ej_decide);
                Assert.Equal(1, g.chris_room);
                Assert.Equal(2, g.ej_room);
            }
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void The_kill_countdown_sends_back_from_a_shut_door_and_kills_at_an_open_one(bool chrisAtDoor, bool doorShut)
        {
            // Seed 6's first room is 6, where the intruder at the door is sent back to.
            Assert.True(Run(Countdown, seed: 6));
            IEnumerable Countdown(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                if (doorShut)
                {
                    yield return Turn(pad);
                    pad.Set(Buttons.A, true);
                    yield return Frames(30);
                }
                g.chris_inside = g.ej_inside = true;
                (g.chris_room, g.ej_room) = chrisAtDoor ? (8, 6) : (6, 8);
                int frames = 0;
                for (; (chrisAtDoor ? g.chris_room : g.ej_room) == 8 && g.dead == 0; frames++)
                    yield return null;
                Assert.Equal(400, frames); // night 1's kill_amount for both
                if (doorShut)
                {
                    Assert.Equal(0, g.dead);
                    // Sent back to 6, where the other stands: EJ steps on to 7, which wraps to 0.
                    Assert.Equal(6, g.chris_room);
                    Assert.Equal(0, g.ej_room);
                    Assert.Equal(0, chrisAtDoor ? g.chris_kill : g.ej_kill);
                }
                else
                {
                    Assert.Equal(1, g.dead);
                    Assert.Equal(8, g.ej_room);
                }
            }
        }
    }
}
