/*
 * Each fact runs the real Game1 through Play.Run with a script that yields once per frame. Nested
 * iterators such as Tap, Frames, Until, Claim and Turn run in place of the yield that returns
 * them. Scripts press buttons through the shared VirtualGamePad and read Game1's public fields
 * directly and its private fields through Get. They also read the drawn back buffer through
 * Screen. Run returns true only when the script ends before the game exits, so the quit tests
 * expect false. A seed fixes Game1's Random, so the moves of the intruders repeat from run to run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static OneNightTwoCrazies.Tests.Play;

namespace OneNightTwoCrazies.Tests
{
    /// <summary>One test for each thing a player does or sees, through the running game.</summary>
    public class GameplayTests
    {
        // The middle of the camera feed on the desk, and the placeholder colours drawn there.
        const int Camera = 149 * 800 + 413;
        /// <summary>
        /// Screen returns pixels row by row, so Camera picks row 149, column 413 of an
        /// 800-pixel-wide back buffer.
        /// </summary>
        static readonly Color Static = new Color(160, 160, 160), Room = new Color(40, 40, 40);

        /// <summary>
        /// This is a loose test for any strongly red pixel, so it matches shades as well as pure
        /// red.
        /// </summary>
        static bool Red(Color c) => c.R > 200 && c.G < 50 && c.B < 50;

        [Fact]
        public void Start_loads_all_content_and_draws_the_title_screen()
        {
            // Two frames are enough here, so Run returning true only shows that the game did not
            // exit early.
            Assert.True(Run((g, pad) => Title(g)));
            IEnumerable Title(Game1 g)
            {
                yield return Frames(2);
                // This gathers every public field of Game1 and flattens arrays into their
                // elements, so each asset in an array counts once. Nulls and non-asset values are
                // not counted.
                int loaded = typeof(Game1).GetFields().Select(f => f.GetValue(g))
                    .SelectMany(v => v is Array a ? a.Cast<object>() : new[] { v })
                    .Count(v => v is Texture2D || v is SoundEffect || v is Song || v is SpriteFont);
                // The count changes if an asset field is added or removed, or moved out of the
                // public fields.
                Assert.Equal(95, loaded);
                // No pad has claimed the game yet at the title screen.
                Assert.False(g.thePlayer);
                Assert.Contains(Screen(g), Red);
            }
        }

        [Fact]
        public void A_claims_the_pad_and_starts_night_1_at_the_desk_on_the_front_door()
        {
            Assert.True(Run(Claiming));
            IEnumerable Claiming(Game1 g, VirtualGamePad pad)
            {
                // Until a pad claims the game, nothing but A is read.
                yield return Tap(pad, Buttons.DPadDown);
                yield return Tap(pad, Buttons.RightShoulder);
                Assert.False(g.thePlayer);
                Assert.Equal(6, g.theroom);
                Assert.True(g.on_computer);

                // Play reuses one pad for every game, and it is the only pad MonoGame sees, so it
                // claims as player one.
                yield return Claim(pad);
                Assert.True(g.thePlayer);
                Assert.Equal(PlayerIndex.One, g.myIndex);
                // level is private, so it is read by reflection.
                Assert.Equal(1, Get<int>(g, "level"));
                Assert.Equal(6, g.theroom);
                Assert.True(g.on_computer);
                Assert.Contains(Screen(g), c => c == Color.YellowGreen);
            }
        }

        [Fact]
        public void Back_quits_from_play_and_from_an_end_screen()
        {
            // Back exits the game before the trailing Frames(10) can finish, so Run returns false
            // for both starts.
            Assert.False(Run((g, pad) => Quitting(g, pad, false)));
            Assert.False(Run((g, pad) => Quitting(g, pad, true)));
            IEnumerable Quitting(Game1 g, VirtualGamePad pad, bool fromWinScreen)
            {
                yield return Claim(pad);
                if (fromWinScreen)
                {
                    // One frame short of the amount, the night ends within the next update, which
                    // raises you_win.
                    g.end_game_time = g.end_game_time_amount - 1;
                    yield return Frames(2);
                    Assert.True(Get<int>(g, "you_win") > 0);
                }
                yield return Tap(pad, Buttons.Back);
                // If Back did not quit, these frames would run out, the script would end, and Run
                // would return true.
                yield return Frames(10);
            }
        }

        [Fact]
        public void The_dpad_switches_cameras_through_static()
        {
            Assert.True(Run(Switching));
            IEnumerable Switching(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                yield return Tap(pad, Buttons.DPadUp); // no Up link from the front door
                Assert.Equal(6, g.theroom);
                // A zero camera_out means no static, so the feed pixel shows the room colour.
                Assert.Equal(0, Get<int>(g, "camera_out"));
                Assert.Equal(Room, Screen(g)[Camera]);

                // Holding Down for a bare single frame lets the switch be checked in that same
                // frame. The static is then counted from the next frame.
                pad.Set(Buttons.DPadDown, true);
                yield return null;
                Assert.Equal(5, g.theroom);
                pad.Set(Buttons.DPadDown, false);
                int staticFrames = 0;
                // Every frame of the countdown must show static at the feed pixel.
                while (Get<int>(g, "camera_out") > 0)
                {
                    Assert.Equal(Static, Screen(g)[Camera]);
                    staticFrames++;
                    pad.Set(Buttons.DPadDown, staticFrames == 2); // pressed during the static: blocked
                    yield return null;
                }
                // camera_out starts at camera_out_amount and loses one in the switch's own frame.
                Assert.Equal(Get<int>(g, "camera_out_amount") - 1, staticFrames);
                // The press on frame 2 is released on frame 3, and the room is still 5, so that
                // press was ignored.
                Assert.Equal(5, g.theroom);
                Assert.Equal(Room, Screen(g)[Camera]);

                yield return null; // the latch of the blocked press clears once the static is over
                // From the kitchen camera, Down leads to room 0.
                yield return Tap(pad, Buttons.DPadDown);
                Assert.Equal(0, g.theroom);
            }
        }

        [Fact]
        public void The_shoulders_turn_to_the_hallway_and_back()
        {
            Assert.True(Run(Turning));
            IEnumerable Turning(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                // After the two Tap frames, the turn is under way but not finished, so
                // look_hallway is still below 30.
                yield return Tap(pad, Buttons.RightShoulder);
                Assert.False(g.on_computer);
                Assert.InRange(g.look_hallway, 2, 29);
                yield return Tap(pad, Buttons.LeftShoulder); // mid-turn: ignored
                // look_back never started, so the mid-turn press was dropped.
                Assert.Equal(0, g.look_back);
                // Thirty more frames always bring look_hallway to its full value of 30.
                yield return Frames(30);
                Assert.Equal(30, g.look_hallway);

                // From the full hallway view, LeftShoulder zeroes look_hallway and starts
                // look_back. The desk comes back only once look_back has run out.
                yield return Tap(pad, Buttons.LeftShoulder);
                Assert.Equal(0, g.look_hallway);
                Assert.InRange(g.look_back, 2, 29);
                Assert.False(g.on_computer);
                yield return Frames(30);
                Assert.Equal(0, g.look_back);
                Assert.True(g.on_computer);
            }
        }

        [Fact]
        public void A_shuts_the_door_B_opens_it_and_a_held_button_acts_once()
        {
            Assert.True(Run(Door));
            IEnumerable Door(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                yield return Tap(pad, Buttons.A); // at the desk: no door in view
                Assert.Equal(0, g.shut_door);
                // Turn waits until the hallway is fully in view, which is where the door can be
                // worked.
                yield return Turn(pad);

                // A is held down, not tapped, and stays down through the checks that follow.
                pad.Set(Buttons.A, true);
                yield return Frames(5);
                // Five frames in, the door is partway shut.
                Assert.InRange(g.shut_door, 2, 29);
                yield return Tap(pad, Buttons.B); // not yet fully shut
                Assert.Equal(0, g.open_door);
                yield return Tap(pad, Buttons.LeftShoulder); // no turning back from a busy door
                Assert.Equal(30, g.look_hallway);
                // Forty frames always finish the shutting, so shut_door reaches 30.
                yield return Frames(40);
                Assert.Equal(30, g.shut_door);

                // B on a fully shut door zeroes shut_door at once and starts open_door counting.
                yield return Tap(pad, Buttons.B);
                Assert.Equal(0, g.shut_door);
                Assert.InRange(g.open_door, 2, 39);
                // Once open_door finishes, A is still held but the door stays open. A press acts
                // only on the frame it goes down.
                yield return Frames(40);
                Assert.Equal(0, g.open_door);
                Assert.Equal(0, g.shut_door); // A is still held from before

                pad.Set(Buttons.A, false);
                yield return null;
                // The release and the spare frame make this A a fresh press, so the door starts
                // shutting again.
                yield return Tap(pad, Buttons.A);
                Assert.InRange(g.shut_door, 2, 29);
            }
        }

        [Fact]
        public void Sanity_drains_in_the_hallway_and_at_zero_the_door_is_lost()
        {
            Assert.True(Run(Draining));
            IEnumerable Draining(Game1 g, VirtualGamePad pad)
            {
                // This is night 1's sanity loss per frame while the hallway is in view.
                float lose = 0.02f;
                yield return Claim(pad);
                // At the desk, sanity does not drain at all.
                yield return Frames(100);
                Assert.Equal(100f, Get<float>(g, "sanity"));

                yield return Turn(pad);
                float before = Get<float>(g, "sanity");
                yield return Frames(100);
                // For example, 100 frames at 0.02 take 2.0 off. The 0.01 tolerance absorbs float
                // rounding over the 100 subtractions.
                Assert.Equal(before - 100 * lose, Get<float>(g, "sanity"), 0.01f);

                pad.Set(Buttons.A, true);
                yield return Frames(30);
                before = Get<float>(g, "sanity");
                yield return Frames(100);
                // A fully shut door doubles the drain, so 100 frames take 4.0 off.
                Assert.Equal(before - 100 * 2 * lose, Get<float>(g, "sanity"), 0.01f);

                while (Get<float>(g, "sanity") > 0)
                    yield return null;
                // One more frame lets the zero-sanity rule act before the door is checked.
                yield return null;
                Assert.Equal(0, g.shut_door); // forced open though A is still held
                pad.Set(Buttons.A, false);
                yield return null;
                // A fresh A press after sanity has run out still does not shut the door.
                yield return Tap(pad, Buttons.A);
                Assert.Equal(0, g.shut_door);
                // Turning back is refused as well: the hallway stays in view.
                yield return Tap(pad, Buttons.LeftShoulder);
                Assert.False(g.on_computer);
                Assert.Equal(30, g.look_hallway);
            }
        }

        [Fact]
        public void Hallucinations_come_by_sanity_band()
        {
            // With seed 1 each kind starts at least once before sanity runs out.
            Assert.True(Run(Hallucinating));
            IEnumerable Hallucinating(Game1 g, VirtualGamePad pad)
            {
                // This records the sanity at the frame in which each effect switches on, not every
                // frame it stays on.
                var starts = new List<(string kind, float sanity)>();
                yield return Claim(pad);
                yield return Turn(pad);
                pad.Set(Buttons.A, true);
                // These are the previous frame's values, so only a change from off to on counts as
                // a start.
                bool flies = false, blood = false, flash = false;
                int room = g.theroom;
                for (int frame = 0; Get<float>(g, "sanity") > 0; frame++)
                {
                    // Switch between the front door and the kitchen for the camera effect, until
                    // sanity is down to the flies.
                    pad.Set(Buttons.DPadDown, frame % 24 == 0 && Get<float>(g, "sanity") > 60);
                    // Up fires 12 frames after each Down and switches back to the front door.
                    // After sanity falls to 60, only Up is pressed, and it has no link from the
                    // front door.
                    pad.Set(Buttons.DPadUp, frame % 24 == 12);
                    yield return null;
                    float sanity = Get<float>(g, "sanity");
                    if (g.flies && !flies)
                        starts.Add(("flies", sanity));
                    if (g.sanity_flash > 0 && !flash)
                        starts.Add(("flash", sanity));
                    if (g.cam_blood && !blood)
                        starts.Add((g.theroom != room ? "blood" : "blood without a switch", sanity));
                    (flies, flash, blood, room) = (g.flies, g.sanity_flash > 0, g.cam_blood, g.theroom);
                }
                // Sorted by name, the three kinds read blood, flash, flies, and no other label may
                // appear.
                Assert.Equal(new[] { "blood", "flash", "flies" }, starts.Select(s => s.kind).Distinct().OrderBy(k => k));
                Assert.All(starts.Where(s => s.kind == "flies"), s => Assert.True(s.sanity > 40 && s.sanity <= 60));
                Assert.All(starts.Where(s => s.kind == "flash"), s => Assert.True(s.sanity <= 40));
                // Each assertion checks the sanity at every start of that effect against its band.
                Assert.All(starts.Where(s => s.kind == "blood"), s => Assert.True(s.sanity < 80));
            }
        }

        // The house map: where one step from each camera room can lead. 8 is the door.
        static readonly Dictionary<int, int[]> Map = new Dictionary<int, int[]>
        {
            [0] = new[] { 5, 1 }, [1] = new[] { 8, 2, 0 }, [2] = new[] { 1 }, [3] = new[] { 5, 4 },
            [4] = new[] { 6, 3 }, [5] = new[] { 0, 6, 3, 8 }, [6] = new[] { 4, 5 },
        };

        [Fact]
        public void Intruders_come_in_by_night_and_walk_the_map_to_the_door()
        {
            // With seed 2 Chris reaches the door on his first move and is sent back.
            Assert.True(Run(Intruding, seed: 2));
            IEnumerable Intruding(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                yield return Until(() => g.chris_inside);
                // On night 1, time_before_game reads 5001 in the frame Chris enters.
                Assert.Equal(5001, Get<int>(g, "time_before_game"));
                Assert.InRange(g.chris_room, 0, 6);
                Assert.False(g.ej_inside);

                // next_level is called directly to reach night 2, where only EJ comes in.
                g.next_level();
                yield return Until(() => g.ej_inside);
                Assert.Equal(1351, Get<int>(g, "time_before_game"));
                Assert.InRange(g.ej_room, 0, 6);
                Assert.False(g.chris_inside);

                // Night 3 lets both intruders in, Chris after EJ.
                g.next_level();
                yield return Until(() => g.chris_inside);
                Assert.Equal(751, Get<int>(g, "time_before_game"));
                Assert.True(g.ej_inside);

                // Night 3 tunes both alike: a move every 501 frames, 400 at the door. Hold the
                // door and watch them.
                yield return Turn(pad);
                // The shut door makes an intruder at the door be sent back instead of killing.
                pad.Set(Buttons.A, true);
                int moves = 0, bounces = 0;
                // The loop stops after at least four map moves and one bounce, or after 2400
                // frames.
                for (int frame = 0; frame < 2400 && (moves < 4 || bounces == 0); frame++)
                {
                    // These snapshots from before the frame let Step compare old and new values.
                    var chris = (room: g.chris_room, decide: g.chris_decide, kill: g.chris_kill);
                    var ej = (room: g.ej_room, decide: g.ej_decide, kill: g.ej_kill);
                    yield return null;
                    Assert.NotEqual(g.chris_room, g.ej_room);
                    // Chris is checked first, so that EJ's check knows whether Chris was sent back
                    // onto EJ's room.
                    bool chrisBounced = Step(chris, g.chris_room, g.chris_decide, g.chris_kill, false);
                    Step(ej, g.ej_room, g.ej_decide, g.ej_kill, chrisBounced);
                }
                Assert.True(moves >= 4);
                Assert.True(bounces > 0);

                // Checks one intruder's frame, and says whether it was sent back from the door. One
                // sent back onto the other's room steps the other on, off the map.
                bool Step((int room, int decide, int kill) was, int room, int decide, int kill, bool otherBounced)
                {
                    if (room == was.room)
                    {
                        // Waiting at the door, the kill count rises by one each frame.
                        if (room == 8)
                            Assert.Equal(was.kill + 1, kill);
                        return false;
                    }
                    if (was.room == 8)
                    {
                        // The count had reached one less than its amount before the bounce. The
                        // chris amounts serve for EJ as well, since night 3 tunes both alike.
                        Assert.Equal(Get<int>(g, "chris_kill_amount") - 1, was.kill);
                        Assert.InRange(room, 0, 6);
                        Assert.Equal(0, kill);
                        bounces++;
                        return true;
                    }
                    // The other intruder's push-on is not a map step, so it is skipped rather than
                    // checked.
                    if (otherBounced)
                        return false;
                    Assert.Contains(room, Map[was.room]);
                    // An ordinary move needs decide to have run to its full amount, then decide is
                    // reset.
                    Assert.Equal(Get<int>(g, "chris_decide_amount"), was.decide);
                    Assert.Equal(0, decide);
                    moves++;
                    return false;
                }
            }
        }

        [Fact]
        public void Death_shows_the_failed_screen_and_replays_the_night()
        {
            Assert.True(Run(Dying));
            IEnumerable Dying(Game1 g, VirtualGamePad pad)
            {
                yield return Claim(pad);
                // Chris is put straight at the open door on night 1.
                g.chris_inside = true;
                g.chris_room = 8;
                int frames = 0;
                for (; g.dead == 0; frames++)
                    yield return null;
                Assert.Equal(400, frames); // night 1's chris_kill_amount
                // The loss screen comes up within 100 frames of the death.
                yield return Until(() => g.you_lose > 0, 100);
                Assert.Equal(50, g.dead);
                // The loss screen's 500 frames run from this one to the one that replays the night.
                for (frames = 1; g.you_lose > 0; frames++)
                {
                    Assert.Equal(1, Get<int>(g, "level"));
                    yield return null;
                    // On every frame of the loss screen, the drawn frame must contain red.
                    Assert.True(g.you_lose == 0 || Screen(g).Any(Red));
                }
                Assert.Equal(500, frames);
                Assert.Equal(1, Get<int>(g, "level"));
                // Replaying the night clears Chris from the house and keeps the level at 1.
                Assert.False(g.chris_inside);
                yield return null;
                Assert.Equal(Get<int>(g, "time_before_game_amount") - 50, Get<int>(g, "time_before_game"));
                // Chris must come back in within 60 frames of the replay.
                yield return Until(() => g.chris_inside, 60);
                Assert.True(g.chris_inside);
            }
        }

        [Fact]
        public void Winning_a_night_starts_the_next_with_its_own_tuning()
        {
            Assert.True(Run(Winning));
            IEnumerable Winning(Game1 g, VirtualGamePad pad)
            {
                // Two calls move the game from night 1 to night 3 before play starts.
                g.next_level();
                g.next_level();
                yield return Claim(pad);
                yield return Frames(10);
                // This forces the night to end on the next frame.
                g.end_game_time = g.end_game_time_amount - 1;
                yield return null;
                // The win screen's 500 frames run from this one to the one that starts night 4.
                int frames = 1;
                // The level stays at 3 for as long as the win screen is up.
                for (; Get<int>(g, "you_win") > 0; frames++)
                {
                    Assert.Equal(3, Get<int>(g, "level"));
                    yield return null;
                }
                Assert.Equal(500, frames);
                yield return null; // night 4's tuning is set on its first frame
                Assert.Equal(4, Get<int>(g, "level"));
                Assert.Equal(100f, Get<float>(g, "sanity"));
                Assert.Equal(2000, Get<int>(g, "time_before_game_amount"));
                Assert.Equal(8000, g.end_game_time_amount);
                // From night 4 on, one camera room in 0 to 6 is broken.
                Assert.InRange(g.dead_camera, 0, 6);

                // The broken camera shows static; its neighbour shows its room.
                g.theroom = g.dead_camera;
                yield return null;
                Assert.Equal(Static, Screen(g)[Camera]);
                // The modulo keeps the neighbour inside 0 to 6. For example, broken camera 6 gives
                // room 0.
                g.theroom = (g.dead_camera + 1) % 7;
                yield return null;
                Assert.Equal(Room, Screen(g)[Camera]);
            }
        }

        [Fact]
        public void After_night_10_the_ending_screen_leads_to_endless_night_12()
        {
            Assert.True(Run(Ending));
            IEnumerable Ending(Game1 g, VirtualGamePad pad)
            {
                // Nine calls move the game from night 1 to night 10.
                for (int night = 1; night < 10; night++)
                    g.next_level();
                yield return Claim(pad);
                g.end_game_time = g.end_game_time_amount - 1;
                // Ending night 10 leads to level 11, the ending screen, within 600 frames.
                yield return Until(() => Get<int>(g, "level") == 11, 600);
                int frames = 0;
                for (; Get<int>(g, "level") == 11; frames++)
                {
                    Assert.Equal(0, Get<int>(g, "time_before_game")); // no play on the ending screen
                    yield return null;
                }
                // The ending screen lasts 500 frames before night 12 begins.
                Assert.Equal(500, frames);
                Assert.Equal(12, Get<int>(g, "level"));
                yield return null; // night 12's tuning is set on its first frame
                // These values belong to night 12, which keeps running as the endless night.
                Assert.Equal(0.052f, Get<float>(g, "lose_sanity"), 0.0001f);
                Assert.Equal(238, Get<int>(g, "chris_kill_amount"));
                Assert.Equal(168, g.ej_decide_amount);
                Assert.Equal(300, Get<int>(g, "time_before_game_amount"));
            }
        }

        [Fact]
        public void The_demo_stops_at_night_4_and_Back_still_quits()
        {
            Assert.False(Run(Demo));
            IEnumerable Demo(Game1 g, VirtualGamePad pad)
            {
                // The demo flag is set before the nights are advanced to night 4.
                g.demo = true;
                for (int night = 1; night < 4; night++)
                    g.next_level();
                yield return Claim(pad);
                // In the demo's stopped state, the turn is refused.
                yield return Tap(pad, Buttons.RightShoulder);
                yield return Frames(100);
                Assert.True(g.on_computer);
                // The night clock does not run.
                Assert.Equal(0, g.end_game_time);
                // dead_camera stays at 10, outside the camera rooms 0 to 6.
                Assert.Equal(10, g.dead_camera);
                Assert.Contains(Screen(g), Red);
                // Back still exits, so the script never ends and Run returns false.
                yield return Tap(pad, Buttons.Back);
                yield return Frames(10);
            }
        }
    }
}
