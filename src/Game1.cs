using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace OneNightTwoCrazies
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public SpriteFont font;

        public SoundEffect pc_intro;

        public Texture2D main_pic;
        public Texture2D mask;
        public Texture2D hallway_nobody;
        public Texture2D hallway_chris;
        public Texture2D hallway_ej;
        public Texture2D static1;
        public Texture2D static2;
        public Texture2D static3;
        public Texture2D static4;
        public Texture2D static5;
        public Texture2D static6;
        public Texture2D static7;
        public Texture2D static8;
        public Texture2D static9;
        public Texture2D static10;
        public Texture2D static11;
        public Texture2D chrisflash;
        public Texture2D ejflash;
        public Texture2D bug;

        public Song[] songs = new Song[1];

        public SoundEffect[] sounds = new SoundEffect[11];
        public SoundEffect[] intros = new SoundEffect[11];
        public Texture2D[] rooms = new Texture2D[8];
        public Texture2D[] chris_rooms = new Texture2D[7];
        public Texture2D[] ej_rooms = new Texture2D[7];
        public Texture2D[] scare = new Texture2D[5];
        public Texture2D[] ej_scare = new Texture2D[5];
        public Texture2D[] door = new Texture2D[6];
        public Texture2D[] look = new Texture2D[2];
        public Texture2D[] UI = new Texture2D[7];
        public Texture2D[] cracks = new Texture2D[3];
        public Texture2D[] knife = new Texture2D[3];

        public int dead;
        public int theroom;
        public int chris_room;
        public int look_hallway;
        public int look_back;
        public int open_door;
        public int shut_door;
        public int chris_kill;
        public int chris_decide;
        public int end_game_time_amount;
        public int end_game_time;
        int level;
        int chris_kill_amount;
        int chris_decide_amount;
        int camera_out;
        int camera_out_amount;
        int chris_moves;
        int time_before_game;
        int time_before_game_amount;
        int you_win;

        float sanity;
        float lose_sanity;

        public bool demo = false;

        public bool start_menu;
        
        public bool rightshoulder;
        public bool leftshoulder;

        public bool A;
        public bool B;
        public bool UP;
        public bool DOWN;
        public bool LEFT;
        public bool RIGHT;

        public bool chris_inside;
        public bool on_computer;

        public bool ej_inside;
        public bool cam_blood;

        public bool flies;
        public Vector2[] fly = new Vector2[12];
        public float[] fly_rot = new float[12];
        public System.Random r = new System.Random();
        public int crazy_time;
        public int fly_time;
        public int surprise_spread;
        public int dead_camera;

        public int ej_kill_amount;
        public int ej_decide_amount;
        public int ej_moves;
        public int ej_decide;
        public int ej_kill;
        public int ej_room;

        public int you_lose;

        public int sanity_flash;
        public string sanity_flash_type;

        public PlayerIndex myIndex;
        public bool thePlayer;
        public bool just_lost;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            cam_blood=false;
            flies = false;
            fly_time = 0;
            crazy_time = 0;
            thePlayer = false;
            you_lose = 0;
            level = 1;
            you_win = 0;
            end_game_time = 0;
            end_game_time_amount = 9000;
            time_before_game = 0;
            time_before_game_amount = 5000;
            crazy_time = 0;
            on_computer = true;
            theroom = 6;
            lose_sanity = .02f;
            sanity = 100;
            dead_camera = 10;
            chris_room = 9;
            chris_kill_amount = 400;
            chris_decide_amount = 600;
            chris_moves = 1;
            ej_room = 9;
            ej_kill_amount = 400;
            ej_decide_amount = 600;
            ej_moves = 1;
            ej_decide = 0;
            ej_kill = 0;
            ej_inside = false;
            camera_out_amount = 10;
            leftshoulder = false;
            rightshoulder = false;
            chris_inside = false;
            surprise_spread = dead=chris_decide=shut_door=open_door=look_back=look_hallway = 0;
            UP=DOWN=LEFT=RIGHT=A=B = false;
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            font = Content.Load<SpriteFont>("Font1");
            songs[0] = Content.Load<Song>("fear");

            sounds[0] = Content.Load<SoundEffect>("chh");
            sounds[1] = Content.Load<SoundEffect>("chris_roar");
            sounds[2] = Content.Load<SoundEffect>("chris_run");
            sounds[3] = Content.Load<SoundEffect>("chris_bang");
            sounds[4] = Content.Load<SoundEffect>("chris_bang2");
            sounds[5] = Content.Load<SoundEffect>("door_slam");
            sounds[6] = Content.Load<SoundEffect>("door_open");
            sounds[7] = Content.Load<SoundEffect>("siren");
            sounds[8] = Content.Load<SoundEffect>("surprise");
            sounds[9] = Content.Load<SoundEffect>("bees");
            sounds[10] = Content.Load<SoundEffect>("breath");

            pc_intro = Content.Load<SoundEffect>("pc_intro");
            
            intros[0] = Content.Load<SoundEffect>("intro");
            intros[1] = Content.Load<SoundEffect>("intro2");
            intros[2] = Content.Load<SoundEffect>("intro3");
            intros[3] = Content.Load<SoundEffect>("intro4");
            intros[4] = Content.Load<SoundEffect>("intro5");
            intros[5] = Content.Load<SoundEffect>("intro6");
            intros[6] = Content.Load<SoundEffect>("intro7");
            intros[7] = Content.Load<SoundEffect>("intro8");
            intros[8] = Content.Load<SoundEffect>("intro9");
            intros[9] = Content.Load<SoundEffect>("intro10");
            intros[10] = Content.Load<SoundEffect>("intro11");

            bug = Content.Load<Texture2D>("fly");
            mask= Content.Load<Texture2D>("mask");
            static1 = Content.Load<Texture2D>("static1");
            static2 = Content.Load<Texture2D>("static2");
            static3 = Content.Load<Texture2D>("static3");
            static4 = Content.Load<Texture2D>("static4");
            static5 = Content.Load<Texture2D>("static5");
            static6 = Content.Load<Texture2D>("static6");
            static7 = Content.Load<Texture2D>("static7");
            static8 = Content.Load<Texture2D>("static8");
            static9 = Content.Load<Texture2D>("static9");
            static10 = Content.Load<Texture2D>("static10");
            static11 = Content.Load<Texture2D>("static11");

            cracks[0] = Content.Load<Texture2D>("crack1");

            chrisflash = Content.Load<Texture2D>("chris_flash");
            ejflash = Content.Load<Texture2D>("ej_flash");

            UI[0] = Content.Load<Texture2D>("UIbasement");
            UI[2] = Content.Load<Texture2D>("UIbathroom");
            UI[1] = Content.Load<Texture2D>("UIbedroom");
            UI[3] = Content.Load<Texture2D>("UIdining");
            UI[4] = Content.Load<Texture2D>("UIfamily");
            UI[5] = Content.Load<Texture2D>("UIkitchen");
            UI[6] = Content.Load<Texture2D>("UIfront");

            knife[0] = Content.Load<Texture2D>("knife1");
            knife[1] = Content.Load<Texture2D>("knife2");
            knife[2] = Content.Load<Texture2D>("knife3");

            main_pic = Content.Load<Texture2D>("desktop");
            hallway_nobody = Content.Load<Texture2D>("hallway_nobody");
            hallway_chris = Content.Load<Texture2D>("hallway_chris");
            hallway_ej = Content.Load<Texture2D>("hallway_ej");

            look[0] = Content.Load<Texture2D>("look_hallway1");
            look[1] = Content.Load<Texture2D>("look_hallway2");

            door[0] = Content.Load<Texture2D>("door_start");
            door[1] = Content.Load<Texture2D>("closeA");
            door[2] = Content.Load<Texture2D>("closeB");
            door[3] = Content.Load<Texture2D>("openA");
            door[4] = Content.Load<Texture2D>("openB");
            door[5] = Content.Load<Texture2D>("openC");

            scare[0] = Content.Load<Texture2D>("chris_scare1");
            scare[1] = Content.Load<Texture2D>("chris_scare2");
            scare[2] = Content.Load<Texture2D>("chris_scare3");
            scare[3] = Content.Load<Texture2D>("chris_scare4");
            scare[4] = Content.Load<Texture2D>("chris_scare5");

            ej_scare[0] = Content.Load<Texture2D>("ej_scare1");
            ej_scare[1] = Content.Load<Texture2D>("ej_scare2");
            ej_scare[2] = Content.Load<Texture2D>("ej_scare3");
            ej_scare[3] = Content.Load<Texture2D>("ej_scare4");
            ej_scare[4] = Content.Load<Texture2D>("ej_scare5");

            //BASEMENT
            rooms[0] = Content.Load<Texture2D>("basement_nobody");
            chris_rooms[0] = Content.Load<Texture2D>("basement_chris");
            ej_rooms[0] = Content.Load<Texture2D>("basement_ej");

            //BEDROOM
            rooms[1] = Content.Load<Texture2D>("bedroom_nobody");
            chris_rooms[1] = Content.Load<Texture2D>("bedroom_chris");
            ej_rooms[1] = Content.Load<Texture2D>("bedroom_ej");

            //BATHROOM
            rooms[2] = Content.Load<Texture2D>("bathroom_nobody");
            chris_rooms[2] = Content.Load<Texture2D>("bathroom_chris");
            ej_rooms[2] = Content.Load<Texture2D>("bathroom_ej");

            //DINING
            rooms[3] = Content.Load<Texture2D>("dining_nobody");
            chris_rooms[3] = Content.Load<Texture2D>("dining_chris");
            ej_rooms[3] = Content.Load<Texture2D>("dining_ej");

            //FAMILY
            rooms[4] = Content.Load<Texture2D>("family_nobody");
            chris_rooms[4] = Content.Load<Texture2D>("family_chris");
            ej_rooms[4] = Content.Load<Texture2D>("family_ej");

            //KITCHEN
            rooms[5] = Content.Load<Texture2D>("kitchen_nobody");
            chris_rooms[5] = Content.Load<Texture2D>("kitchen_chris");
            ej_rooms[5] = Content.Load<Texture2D>("kitchen_ej");

            //FRONT
            rooms[6] = Content.Load<Texture2D>("front_nobody");
            chris_rooms[6] = Content.Load<Texture2D>("front_chris");
            ej_rooms[6] = Content.Load<Texture2D>("front_ej");

            //FRONT CLOSED
            rooms[7] = Content.Load<Texture2D>("front_closed");
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            

            // Until a controller claims the game, only the four A buttons are read. The pads are
            // tested in order One to Four, and each test also checks !thePlayer, so if several
            // pads press A on the same frame the lowest index wins and the later tests are
            // skipped.
            if(!thePlayer)
            {
                if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && !thePlayer)
                {
                    myIndex = PlayerIndex.One;
                    thePlayer = true;
                }
                if(GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed && !thePlayer)
                {
                    myIndex= PlayerIndex.Two;
                    thePlayer = true;
                }
                if(GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed && !thePlayer)
                {
                    myIndex = PlayerIndex.Three;
                    thePlayer = true;
                }
                if(GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed && !thePlayer)
                {
                    myIndex = PlayerIndex.Four;
                    thePlayer = true;
                }
            }
            else
            {
                // Back is read from the claimed pad on every frame in every state, so the game can
                // be quit from any screen, including the end screens.
                if(GamePad.GetState(myIndex).Buttons.Back == ButtonState.Pressed)
                    Exit();

                // With demo set, reaching level 4 freezes all game logic. Draw shows the closing
                // text, and only Back still has an effect.
                if(level == 4 && demo)
                {

                }
                else
                {   
                    // Level 11 is the ending screen between night 10 and the endless nights. It
                    // skips custom_level and all play logic, runs a 500-frame timer, and plays
                    // intros[10] once at frame 2. At frame 500, next_level moves to level 12,
                    // which is handled by the level > 11 branch.
                    if(level==11)
                    {
                        if(you_win<500)
                        {
                            you_win++;
                        }
                        if(you_win==2)
                        {
                            intros[10].Play();
                        }
                        if(you_win==500)
                        {
                            next_level();
                        }
                    }
                    else
                    {
                        // The nested state checks give a fixed priority: a loss screen is shown
                        // first, then a win screen, then the death animation, and only then live
                        // play. Only one of these paths runs per frame.
                        if(you_lose==0)
                        {
                            if(you_win==0)
                            {
                                if(dead==0)
                                {
                                    // Input, door and look animations, and hallucinations are
                                    // handled only while sanity is above zero. At zero the else
                                    // branch takes over the view.
                                    if(sanity>0)
                                    {
                                        // Every button uses a latch flag (rightshoulder,
                                        // leftshoulder, A, B, UP, DOWN, LEFT, RIGHT). The flag is
                                        // set on press and cleared on release, so holding a button
                                        // triggers its action only once. next_level and Initialize
                                        // clear all latches so a held button cannot carry into a
                                        // new night.
                                        if (GamePad.GetState(myIndex).Buttons.RightShoulder == ButtonState.Pressed && !rightshoulder)
                                        {
                                            rightshoulder = true;
                                            // RB only turns the player from the desk toward the
                                            // hallway. It has no effect once the player has turned
                                            // away; returning is done with LB.
                                            if (on_computer)
                                            {
                                                on_computer = false;
                                                look_hallway = 1;
                                            }
                                            else
                                            {

                                            }
                                        }
                                        if (GamePad.GetState(myIndex).Buttons.RightShoulder == ButtonState.Released && rightshoulder)
                                        {
                                            rightshoulder = false;
                                        }

                                        if (GamePad.GetState(myIndex).Buttons.LeftShoulder == ButtonState.Pressed && !leftshoulder)
                                        {
                                            leftshoulder = true;
                                            // LB turns back to the desk only when the hallway view
                                            // is fully shown (look_hallway == 30) and the door is
                                            // idle. This means the player cannot leave the door
                                            // mid-shut, while it is held, or while it is
                                            // reopening.
                                            if (!on_computer && look_hallway == 30 && open_door == 0 && shut_door == 0)
                                            {
                                                look_back = 1;
                                                look_hallway = 0;
                                            }
                                            else
                                            {

                                            }
                                        }
                                        if (GamePad.GetState(myIndex).Buttons.LeftShoulder == ButtonState.Released && leftshoulder)
                                        {
                                            leftshoulder = false;
                                        }

                                        // Camera switching is blocked while camera_out counts
                                        // down, so the static burst that follows each switch
                                        // always plays to the end. The D-pad latches are not
                                        // updated during this time. This block does not check
                                        // on_computer.
                                        if (camera_out == 0)
                                        {
                                            // The D-pad walks a fixed map of the cameras. Rooms
                                            // are 0 Basement, 1 Bedroom, 2 Bathroom, 3 Dining, 4
                                            // Family, 5 Kitchen, 6 Front Door. Down goes 6→5→0 and
                                            // 4→3, 2→1. Any other room ignores the press.
                                            if (GamePad.GetState(myIndex).DPad.Down == ButtonState.Pressed && !DOWN)
                                            {
                                                DOWN = true;
                                                if (theroom == 6)
                                                {
                                                    theroom = 5;
                                                    camera_out = camera_out_amount;
                                                }
                                                else
                                                {
                                                    if (theroom == 5)
                                                    {
                                                        theroom = 0;
                                                        camera_out = camera_out_amount;
                                                    }
                                                    else
                                                    {
                                                        if (theroom == 4)
                                                        {
                                                            theroom = 3;
                                                            camera_out = camera_out_amount;
                                                        }
                                                        else
                                                        {
                                                            if (theroom == 2)
                                                            {
                                                                theroom = 1;
                                                                camera_out = camera_out_amount;
                                                            }
                                                            else
                                                            {

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (GamePad.GetState(myIndex).DPad.Down == ButtonState.Released && DOWN)
                                            {
                                                DOWN = false;
                                            }

                                            // Up is the exact reverse of Down: 5→6, 0→5, 3→4, 1→2.
                                            if (GamePad.GetState(myIndex).DPad.Up == ButtonState.Pressed && !UP)
                                            {
                                                UP = true;
                                                if (theroom == 5)
                                                {
                                                    theroom = 6;
                                                    camera_out = camera_out_amount;
                                                }
                                                else
                                                {
                                                    if (theroom == 0)
                                                    {
                                                        theroom = 5;
                                                        camera_out = camera_out_amount;
                                                    }
                                                    else
                                                    {
                                                        if (theroom == 3)
                                                        {
                                                            theroom = 4;
                                                            camera_out = camera_out_amount;
                                                        }
                                                        else
                                                        {
                                                            if (theroom == 1)
                                                            {
                                                                theroom = 2;
                                                                camera_out = camera_out_amount;
                                                            }
                                                            else
                                                            {

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (GamePad.GetState(myIndex).DPad.Up == ButtonState.Released && UP)
                                            {
                                                UP = false;
                                            }

                                            // Left moves 4→6, 3→5, 5→2, 0→1.
                                            if (GamePad.GetState(myIndex).DPad.Left == ButtonState.Pressed && !LEFT)
                                            {
                                                LEFT = true;
                                                if (theroom == 4)
                                                {
                                                    theroom = 6;
                                                    camera_out = camera_out_amount;
                                                }
                                                else
                                                {
                                                    if (theroom == 3)
                                                    {
                                                        theroom = 5;
                                                        camera_out = camera_out_amount;
                                                    }
                                                    else
                                                    {
                                                        if (theroom == 5)
                                                        {
                                                            theroom = 2;
                                                            camera_out = camera_out_amount;
                                                        }
                                                        else
                                                        {
                                                            if (theroom == 0)
                                                            {
                                                                theroom = 1;
                                                                camera_out = camera_out_amount;
                                                            }
                                                            else
                                                            {

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (GamePad.GetState(myIndex).DPad.Left == ButtonState.Released && LEFT)
                                            {
                                                LEFT = false;
                                            }

                                            // Right is the reverse of Left: 6→4, 5→3, 2→5, 1→0.
                                            // Any new link must be added in both directions to
                                            // keep the map symmetric.
                                            if (GamePad.GetState(myIndex).DPad.Right == ButtonState.Pressed && !RIGHT)
                                            {
                                                RIGHT = true;
                                                if (theroom == 6)
                                                {
                                                    theroom = 4;
                                                    camera_out = camera_out_amount;
                                                }
                                                else
                                                {
                                                    if (theroom == 5)
                                                    {
                                                        theroom = 3;
                                                        camera_out = camera_out_amount;
                                                    }
                                                    else
                                                    {
                                                        if (theroom == 2)
                                                        {
                                                            theroom = 5;
                                                            camera_out = camera_out_amount;
                                                        }
                                                        else
                                                        {
                                                            if (theroom == 1)
                                                            {
                                                                theroom = 0;
                                                                camera_out = camera_out_amount;
                                                            }
                                                            else
                                                            {

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (GamePad.GetState(myIndex).DPad.Right == ButtonState.Released && RIGHT)
                                            {
                                                RIGHT = false;
                                            }
                                        }

                                        if (GamePad.GetState(myIndex).Buttons.A == ButtonState.Pressed && !A)
                                        {
                                            A = true;
                                            // A starts shutting the door only while the hallway is
                                            // fully in view and no door animation is running.
                                            // shut_door then climbs from 1 to 30 and stays at 30
                                            // while the door is held.
                                            if (look_hallway == 30 && shut_door == 0 && open_door == 0)
                                            {
                                                shut_door = 1;
                                            }
                                            else
                                            {
                                            }
                                        }

                                        if (GamePad.GetState(myIndex).Buttons.A == ButtonState.Released && A)
                                        {
                                            A = false;
                                        }

                                        if (GamePad.GetState(myIndex).Buttons.B == ButtonState.Pressed && !B)
                                        {
                                            B = true;
                                            // B releases the door only once it is fully shut (30).
                                            // It starts the open animation, which runs from 1 to
                                            // 40 and then drops back to 0. A new shut cannot start
                                            // until open_door is back at 0.
                                            if (open_door == 0 && shut_door == 30)
                                            {
                                                shut_door = 0;
                                                open_door = 1;
                                            }
                                            else
                                            {
                                            }
                                        }
                                        if (GamePad.GetState(myIndex).Buttons.B == ButtonState.Released && B)
                                        {
                                            B = false;
                                        }

                                        // look_hallway and look_back count up one per frame from 1
                                        // to 30. At 60 updates per second each turn lasts about
                                        // half a second, and 30 means the turn is complete.
                                        if (look_hallway > 0 && look_hallway < 30)
                                        {
                                            look_hallway++;
                                        }
                                        if (look_back > 0 && look_back < 30)
                                        {
                                            look_back++;
                                        }

                                        // When the turn back finishes, the player is at the desk
                                        // again. look_hallway was already cleared when LB was
                                        // pressed.
                                        if (look_back == 30)
                                        {
                                            look_back = 0;
                                            on_computer = true;
                                        }

                                        if (shut_door > 0 && shut_door < 30)
                                        {
                                            shut_door++;
                                        }
                                        if (open_door > 0 && open_door < 40)
                                        {
                                            open_door++;
                                        }
                                        if (open_door == 40)
                                        {
                                            open_door = 0;
                                        }
                                        // Sanity drains once per frame for holding the door and
                                        // once more for watching the hallway. Shutting requires
                                        // look_hallway == 30, which stays at 30, so holding the
                                        // door drains twice as fast. Example for level 1 (0.02):
                                        // watching only takes 100 / 0.02 = 5000 frames; holding
                                        // the door takes 100 / 0.04 = 2500 frames, about 42 s at
                                        // 60 per second.
                                        if (shut_door == 30)
                                        {
                                            sanity -= lose_sanity;
                                        }
                                        if (look_hallway == 30)
                                        {
                                            sanity -= lose_sanity;
                                        }

                                        // The camera-switch sound plays only on the first frame of
                                        // the static, because camera_out equals camera_out_amount
                                        // only before the decrement below. Moving this check after
                                        // the decrement would silence it. It is also skipped when
                                        // the player is away from the desk.
                                        if (camera_out == camera_out_amount && on_computer)
                                        {
                                            sounds[0].Play();
                                        }

                                        // camera_out counts frames of static. Draw shows static1
                                        // instead of the room while it is above zero.
                                        if (camera_out > 0)
                                        {
                                            camera_out--;
                                        }

                                        // The slam and creak sounds play at the midpoint of each
                                        // animation, where Draw switches frames: shut 15, open 15.
                                        if (shut_door == 15)
                                        {
                                            sounds[5].Play();
                                        }
                                        if (open_door == 15)
                                        {
                                            sounds[6].Play();
                                        }

                                        // surprise_spread is a cooldown set in Draw when an
                                        // intruder is seen at the door. It keeps the scare sound
                                        // from replaying on every frame the hallway is in view.
                                        if (surprise_spread > 0)
                                        {
                                            surprise_spread--;
                                        }

                                        // crazy_time is a cooldown shared by all hallucinations.
                                        // Flies and the flash set it to 1000 frames, and the
                                        // camera blood effect in Draw sets it to 300. No new
                                        // hallucination can start until it reaches zero.
                                        if (crazy_time > 0)
                                        {
                                            crazy_time--;
                                        }
                                        // Flies can only start while sanity is in (40, 60]. The
                                        // chance is 1 in 500 per frame once the cooldown is clear,
                                        // no flash is showing, and no flies are active.
                                        if (crazy_time == 0 && sanity <= 60 && sanity > 40 && sanity_flash == 0 && !flies && fly_time == 0)
                                        {
                                            if (r.Next(0, 500) == 1)
                                            {
                                                crazy_time = 1000;
                                                sounds[9].Play();
                                                flies = true;
                                                fly_time = 200;
                                                int num = 0;
                                                // The 12 flies are spread round-robin over the four
                                                // screen edges of the 800x400 view, using num =
                                                // 1,2,3,4,1,... So flies 0,4,8 start above the top,
                                                // 1,5,9 left of the left edge, 2,6,10 at the bottom,
                                                // and 3,7,11 right of the right edge. Each edge gets
                                                // 3 flies.
                                                for (int i = 0; i < fly.Count(); i++)
                                                {
                                                    num++;
                                                    if (num == 5)
                                                    {
                                                        num = 1;
                                                    }
                                                    // The whole-number angle is passed to
                                                    // SpriteBatch.Draw, which takes radians.
                                                    fly_rot[i] = r.Next(0, 360);

                                                    switch (num)
                                                    {
                                                        case 1:
                                                            fly[i].X = r.Next(50, 750);
                                                            fly[i].Y = -r.Next(10, 20);
                                                            break;
                                                        case 2:
                                                            fly[i].X = -r.Next(0, 10);
                                                            fly[i].Y = -10 + r.Next(0, 415);
                                                            break;
                                                        case 3:
                                                            fly[i].X = r.Next(50, 750);
                                                            fly[i].Y = r.Next(400, 415);
                                                            break;
                                                        case 4:
                                                            fly[i].X = r.Next(790, 800);
                                                            fly[i].Y = -10 + r.Next(0, 415);
                                                            break;
                                                    }
                                                }
                                            }
                                        }

                                        // At sanity 40 or below, the hallucination becomes a face
                                        // flash instead of flies. It uses the same 1-in-500 chance
                                        // per frame and the same cooldown rules.
                                        if(crazy_time == 0 && sanity <= 40 && sanity_flash == 0 && !flies)
                                        {
                                            if(r.Next(0,500)==1)
                                            {
                                                crazy_time = 1000;
                                                sounds[10].Play();
                                                // The flash lasts 20 frames, but it is decremented
                                                // to 19 in this same Update before Draw runs. Draw
                                                // shows it only on multiples of 5, so the player
                                                // sees three single-frame flashes, at 15, 10 and 5.
                                                sanity_flash = 20;
                                                sanity_flash_type="chris";
                                            }
                                        }

                                        if(sanity_flash>0)
                                        {
                                            sanity_flash--;
                                        }
                                    }
                                    else
                                    {
                                        // At zero sanity the view is forced toward the hallway,
                                        // and both door counters are held at 0 every frame. The
                                        // door can no longer be shut, so the next intruder to
                                        // reach room 8 finishes its countdown with shut_door != 30
                                        // and kills the player.
                                        if (look_hallway < 30)
                                        {
                                            look_hallway++;
                                        }
                                        if (on_computer == true)
                                        {
                                            on_computer = false;
                                        }

                                        shut_door = 0;
                                        open_door = 0;
                                    }

                                    // custom_level runs every play frame, including at zero
                                    // sanity. It reapplies the night's tuning and handles intruder
                                    // entry, so it must run before the movement and kill checks
                                    // that read those values.
                                    custom_level();

                                    // Room 8 is the spot outside the desk's door, and room 9 means
                                    // not yet in the house. An intruder moves only when it is
                                    // inside and not already at the door. At the door its kill
                                    // countdown runs instead.
                                    if (chris_room != 8 && chris_inside)
                                    {
                                        chris_decide++;
                                        // The comparison uses >, so a move happens every
                                        // decide_amount + 1 frames. Example: 600 gives a move
                                        // every 601 frames, about 10 s.
                                        if (chris_decide > chris_decide_amount)
                                        {
                                            int store = chris_room;

                                            chris_decide = 0;

                                            // If the player is watching the room the intruder is
                                            // about to leave, the camera goes to static so the
                                            // move itself is never shown. The same happens below
                                            // for the room it enters.
                                            if (theroom == chris_room)
                                            {
                                                camera_out = camera_out_amount;
                                            }

                                            for (int i = 0; i < chris_moves; i++)
                                            {
                                                move_chris();
                                            }

                                            // Two intruders never share a room. If the moves land
                                            // Chris on EJ, he is put back where he started this
                                            // turn. move_chris also applies this rule after each
                                            // single step.
                                            if (chris_room == ej_room)
                                            {
                                                chris_room = store;
                                            }

                                            if (chris_room == theroom)
                                            {
                                                camera_out = camera_out_amount;
                                            }
                                        }
                                    }

                                    if (ej_room != 8 && ej_inside)
                                    {
                                        ej_decide++;
                                        if (ej_decide > ej_decide_amount)
                                        {
                                            int store = ej_room;

                                            ej_decide = 0;

                                            if (theroom == ej_room)
                                            {
                                                camera_out = camera_out_amount;
                                            }

                                            for (int i = 0; i < ej_moves; i++)
                                            {
                                                move_ej();
                                            }

                                            if (ej_room == chris_room)
                                            {
                                                ej_room = store;
                                            }

                                            if (ej_room == theroom)
                                            {
                                                camera_out = camera_out_amount;
                                            }
                                        }
                                    }

                                    if (chris_room == 8)
                                    {
                                        chris_kill++;
                                        // The banging sound plays once, halfway through the
                                        // countdown (200 of 400 on level 1), and only if the door
                                        // is already held shut at that frame.
                                        if (chris_kill == chris_kill_amount / 2 && shut_door == 30)
                                        {
                                            sounds[3].Play();
                                        }
                                        // When the countdown ends, the door decides the outcome.
                                        // If it is fully shut (30), the intruder is sent to a
                                        // random room 0-6 and both its counters restart. Any other
                                        // door state, including mid-animation or opening, starts
                                        // the death sequence.
                                        if (chris_kill >= chris_kill_amount)
                                        {
                                            if (shut_door == 30)
                                            {
                                                chris_kill = 0;
                                                chris_decide = 0;
                                                chris_room = r.Next(0, 7);
                                                sounds[2].Play();

                                                // After Chris is sent to a new room, EJ is moved off
                                                // it by stepping to the next index. 7 is not a
                                                // camera room, so it wraps to 0. This keeps the two
                                                // in different rooms. EJ cannot be at 8 here,
                                                // because the new room is 0-6.
                                                if (ej_room == chris_room)
                                                {
                                                    ej_room = chris_room + 1;
                                                }

                                                if (ej_room == 7)
                                                {
                                                    ej_room = 0;
                                                }
                                            }
                                            else
                                            {
                                                dead = 1;
                                            }
                                        }
                                    }
                                    if (ej_room == 8)
                                    {
                                        ej_kill++;
                                        if (ej_kill == ej_kill_amount / 2 && shut_door == 30)
                                        {
                                            sounds[3].Play();
                                        }
                                        if (ej_kill >= ej_kill_amount)
                                        {
                                            if (shut_door == 30)
                                            {
                                                ej_kill = 0;
                                                ej_decide = 0;
                                                ej_room = r.Next(0, 7);
                                                sounds[2].Play();

                                                // If the new room is Chris's, EJ steps on to the
                                                // next index, as in the block above, and 7 wraps
                                                // to 0.
                                                if (ej_room == chris_room)
                                                {
                                                    ej_room = chris_room + 1;
                                                }

                                                if (ej_room == 7)
                                                {
                                                    ej_room = 0;
                                                }
                                            }
                                            else
                                            {
                                                dead = 1;
                                            }
                                        }
                                    }

                                    // The night clock starts at level load, not when the intruders
                                    // enter. Example: level 1 ends at 9000 frames, and Chris
                                    // enters after 5000, leaving 4000 frames (about 67 s) with him
                                    // inside. Most later nights leave 6000 frames.
                                    if (end_game_time < end_game_time_amount)
                                    {
                                        end_game_time++;
                                    }
                                    if (end_game_time == end_game_time_amount)
                                    {
                                        you_win = 1;
                                    }
                                }
                                else
                                {
                                    // Death plays the roar once at frame 1 and then counts to 50.
                                    // Draw uses the count to step through the scare frames and
                                    // sets you_lose when the count reaches 50.
                                    if (dead == 1)
                                    {
                                        sounds[1].Play();
                                    }
                                    if (dead < 50)
                                    {
                                        dead++;
                                    }
                                }
                            }
                            else
                            {
                                // The win screen lasts 500 frames. The siren plays once at frame
                                // 2, then next_level loads the following night.
                                if (you_win < 500)
                                {
                                    you_win++;
                                }
                                if (you_win == 2)
                                {
                                    sounds[7].Play();
                                }
                                if (you_win == 500)
                                {
                                    next_level();
                                }
                            }
                        }
                        else
                        {
                            
                            // The loss screen lasts 500 frames. The level is then lowered by one
                            // before next_level raises it again, so the same night is replayed.
                            // just_lost tells custom_level to shorten the wait before the
                            // intruders enter.
                            if(you_lose<500)
                            {
                                you_lose++;
                            }
                            if(you_lose==500)
                            {
                                level--;
                                just_lost = true;
                                next_level();
                            }
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Draw also changes game state: the hallway scare sound and its cooldown, the camera
            // blood effect, fly movement, and the switch to the loss screen. These run once per
            // drawn frame, and XNA can skip Draw calls when updates fall behind.
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            if(!thePlayer)
            {
                spriteBatch.DrawString(font, "Welcome to 10 Scary Nights!", new Vector2(200, 200), Color.Red);
                spriteBatch.DrawString(font, "Any controller can press A to begin.", new Vector2(200, 250), Color.Red);
                spriteBatch.DrawString(font, "Press back to quit any time.", new Vector2(200, 300), Color.Red);
            }
            else
            {

                if(level == 4 && demo)
                {
                    spriteBatch.DrawString(font, "You have beaten the demo.", new Vector2(200, 200), Color.Red);
                    spriteBatch.DrawString(font, "Please vote for this game on Steam.", new Vector2(200, 250), Color.Red);
                    spriteBatch.DrawString(font, "Please try the FULL XBOX 360 Version.", new Vector2(200, 275), Color.Red);
                    spriteBatch.DrawString(font, "Thank you!!! - Press Escape.", new Vector2(200, 300), Color.Red);
                }
                else
                {

                    if (level == 11)
                    {
                        spriteBatch.DrawString(font, "Congratulations! You Beat All 10 Nights!", new Vector2(200, 200), Color.Red);
                        spriteBatch.DrawString(font, "Yes you have beaten the game... but all levels", new Vector2(200, 250), Color.Red);
                        spriteBatch.DrawString(font, "from now on will become exponentially more", new Vector2(200, 275), Color.Red);
                        spriteBatch.DrawString(font, "difficult. Good Luck!", new Vector2(200, 300), Color.Red);
                    }
                    else
                    {
                        if(you_lose>0)
                        {
                            spriteBatch.DrawString(font,"You Failed Night #"+level,new Vector2(350,200),Color.Red);
                        }
                        else
                        {
                            if (you_win > 0)
                            {
                                spriteBatch.DrawString(font, "You Survived Night #" + level, new Vector2(350, 200), Color.Red);
                                spriteBatch.DrawString(font, "Sanity Was At "+(int)sanity+"%", new Vector2(350, 225), Color.Red);
                            }
                            else
                            {
                                if (dead == 0)
                                {
                                    if (on_computer)
                                    {
                                        spriteBatch.Draw(main_pic, new Rectangle(0, 0, 800, 400), Color.White);
                                        if (camera_out == 0)
                                        {
                                            // On levels 4 and 9 one camera is chosen as broken.
                                            // Its feed always shows static, even when an intruder
                                            // is in that room. 10 means no camera is broken.
                                            if (dead_camera == theroom)
                                            {
                                                spriteBatch.Draw(static1, new Rectangle(226, 45, 375, 209), Color.White);
                                                spriteBatch.Draw(UI[theroom], new Rectangle(480, 45, 120, 60), Color.White);
                                            }
                                            else
                                            {
                                                if (chris_room != theroom && ej_room != theroom)
                                                {
                                                    // While any intruder is inside, the front door
                                                    // camera shows the closed-door picture (rooms[7])
                                                    // instead of the empty front room.
                                                    if (theroom == 6 && (ej_inside || chris_inside))
                                                    {
                                                        spriteBatch.Draw(rooms[7], new Rectangle(226, 45, 375, 209), Color.White);
                                                    }
                                                    else
                                                    {
                                                        spriteBatch.Draw(rooms[theroom], new Rectangle(226, 45, 375, 209), Color.White);
                                                    }
                                                }
                                                else
                                                {
                                                    // If both intruders were in the viewed room, EJ
                                                    // would be drawn over Chris. The movement rules keep
                                                    // them apart, so only one picture normally shows.
                                                    if (chris_room == theroom)
                                                    {
                                                        spriteBatch.Draw(chris_rooms[theroom], new Rectangle(226, 45, 375, 209), Color.White);
                                                    }
                                                    if (ej_room == theroom)
                                                    {
                                                        spriteBatch.Draw(ej_rooms[theroom], new Rectangle(226, 45, 375, 209), Color.White);
                                                    }
                                                }
                                                // UI[] is loaded by room index (1 Bedroom, 2
                                                // Bathroom), not in the order of its load lines, so
                                                // UI[theroom] matches the room name drawn below.
                                                spriteBatch.Draw(UI[theroom], new Rectangle(480, 45, 120, 60), Color.White);
                                            }
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(static1, new Rectangle(226, 45, 375, 209), Color.White);
                                            spriteBatch.Draw(UI[theroom], new Rectangle(480, 45, 120, 60), Color.White);
                                        }
                                        int x = 350;
                                        int y = 225;
                                        Color color = Color.YellowGreen;

                                        switch (theroom)
                                        {
                                            case 0:
                                                spriteBatch.DrawString(font, "Basement", new Vector2(x, y), color);
                                                break;
                                            case 1:
                                                spriteBatch.DrawString(font, "Bedroom", new Vector2(x, y), color);
                                                break;
                                            case 2:
                                                spriteBatch.DrawString(font, "Bathroom", new Vector2(x, y), color);
                                                break;
                                            case 3:
                                                spriteBatch.DrawString(font, "Dining Room", new Vector2(x, y), color);
                                                break;
                                            case 4:
                                                spriteBatch.DrawString(font, "Family Room", new Vector2(x, y), color);
                                                break;
                                            case 5:
                                                spriteBatch.DrawString(font, "Kitchen", new Vector2(x, y), color);
                                                break;
                                            case 6:
                                                spriteBatch.DrawString(font, "Front Door", new Vector2(x, y), color);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        if (look_hallway > 0)
                                        {
                                            if (shut_door > 0 || open_door > 0)
                                            {
                                                // Door frames: shut 1-15 uses door_start, 16-29
                                                // closeA, 30 closeB. Open 1-10 uses openA, 11-20
                                                // openB, 21-29 openC, and 30-39 door_start again
                                                // until the counter resets at 40.
                                                if (shut_door > 0 && shut_door <= 15)
                                                {
                                                    spriteBatch.Draw(door[0], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (shut_door > 15 && shut_door < 30)
                                                {
                                                    spriteBatch.Draw(door[1], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (shut_door == 30)
                                                {
                                                    spriteBatch.Draw(door[2], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (open_door > 0 && open_door <= 10)
                                                {
                                                    spriteBatch.Draw(door[3], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (open_door > 10 && open_door <= 20)
                                                {
                                                    spriteBatch.Draw(door[4], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (open_door > 20 && open_door < 30)
                                                {
                                                    spriteBatch.Draw(door[5], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (open_door >= 30)
                                                {
                                                    spriteBatch.Draw(door[0], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                            }
                                            else
                                            {
                                                if (look_hallway <= 15)
                                                {
                                                    spriteBatch.Draw(look[0], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (look_hallway > 15 && look_hallway < 30)
                                                {
                                                    spriteBatch.Draw(look[1], new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                // The hallway view depends on who is at the door
                                                // (room 8). If both are there, both checks pass and
                                                // EJ is drawn on top. The scare sound plays once per
                                                // 100-frame cooldown, not on every frame.
                                                if (look_hallway == 30 && chris_room != 8 && ej_room != 8)
                                                {
                                                    spriteBatch.Draw(hallway_nobody, new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (look_hallway == 30 && chris_room == 8)
                                                {
                                                    if (surprise_spread == 0)
                                                    {
                                                        sounds[8].Play();
                                                        surprise_spread = 100;
                                                    }
                                                    spriteBatch.Draw(hallway_chris, new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                                if (look_hallway == 30 && ej_room == 8)
                                                {
                                                    if (surprise_spread == 0)
                                                    {
                                                        sounds[8].Play();
                                                        surprise_spread = 100;
                                                    }
                                                    spriteBatch.Draw(hallway_ej, new Rectangle(0, 0, 800, 400), Color.White);
                                                }
                                            }
                                        }
                                        if (look_back > 0)
                                        {
                                            if (look_back <= 15)
                                            {
                                                spriteBatch.Draw(look[1], new Rectangle(0, 0, 800, 400), Color.White);
                                            }
                                            if (look_back > 15 && look_hallway <= 30)
                                            {
                                                spriteBatch.Draw(look[0], new Rectangle(0, 0, 800, 400), Color.White);
                                            }
                                        }
                                    }

                                    // Cracks build up as sanity falls: one below 80, a second
                                    // below 50, a third below 20. They are drawn over every view,
                                    // including the desk and the hallway.
                                    if (sanity < 80)
                                    {
                                        spriteBatch.Draw(cracks[0], new Rectangle(600, 200, 400, 200), Color.White);
                                    }

                                    if (sanity < 50)
                                    {
                                        spriteBatch.Draw(cracks[0], new Rectangle(-200, 100, 350, 300), Color.White);
                                    }

                                    if (sanity < 20)
                                    {
                                        spriteBatch.Draw(cracks[0], new Rectangle(400, -200, 100, 300), Color.White);
                                    }

                                    if (sanity_flash % 5 == 0 && sanity_flash > 0)
                                    {
                                        if (sanity_flash_type == "chris")
                                        {
                                            spriteBatch.Draw(chrisflash, new Rectangle(0,0,800,400), Color.White);
                                        }
                                    }

                                    // The blood camera effect can start only on the frame right
                                    // after a camera switch. At that point camera_out equals
                                    // camera_out_amount - 1, because Update has already
                                    // decremented it once. The chance is 1 in 20 when sanity is
                                    // below 80 and the cooldown is clear. camera_out is then
                                    // extended to 33 frames to give the effect room to play.
                                    if(crazy_time==0 && camera_out==camera_out_amount-1 && sanity < 80 && !cam_blood)
                                    {
                                        if(r.Next(0,20)==1)
                                        {
                                            crazy_time=300;
                                            cam_blood = true;
                                            camera_out = 33;
                                        }
                                    }

                                    // The effect ends when the extended static runs out. It can be
                                    // triggered again on a later switch once crazy_time has
                                    // cleared.
                                    if(camera_out==0 && cam_blood)
                                    {
                                        cam_blood = false;
                                    }

                                    if(cam_blood)
                                    {
                                        if(on_computer)
                                        {
                                            // The effect depends on sanity. In (60, 80] it plays
                                            // static2 to static11 in 3-frame steps as camera_out
                                            // falls from 33: 33-30 static2, 29-27 static3, and so
                                            // on down to static11 below 6. In (40, 60] it shows
                                            // three knife frames at 23 and 12. At 40 and below it
                                            // shows the full-screen mask. Nothing is drawn if the
                                            // player is away from the desk.
                                            if (sanity > 60 && sanity <= 80)
                                            {
                                                if(camera_out >= 30)
                                                    spriteBatch.Draw(static2, new Rectangle(226, 45, 375, 209), Color.White);
                                                if(camera_out >= 27 && camera_out < 30)
                                                    spriteBatch.Draw(static3, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 24 && camera_out < 27)
                                                    spriteBatch.Draw(static4, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 21 && camera_out < 24)
                                                    spriteBatch.Draw(static5, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 18 && camera_out < 21)
                                                    spriteBatch.Draw(static6, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 15 && camera_out < 18)
                                                    spriteBatch.Draw(static7, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 12 && camera_out < 15)
                                                    spriteBatch.Draw(static8, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 9 && camera_out < 12)
                                                    spriteBatch.Draw(static9, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 6 && camera_out < 9)
                                                    spriteBatch.Draw(static10, new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out < 6)
                                                    spriteBatch.Draw(static11, new Rectangle(226, 45, 375, 209), Color.White);
                                            }
                                            if (sanity > 40 && sanity <= 60)
                                            {
                                                if(camera_out >= 23)
                                                    spriteBatch.Draw(knife[0], new Rectangle(226, 45, 375, 209), Color.White);
                                                if (camera_out >= 12 && camera_out < 23)
                                                    spriteBatch.Draw(knife[1], new Rectangle(226, 45, 375, 209), Color.White);
                                                if(camera_out < 12)
                                                    spriteBatch.Draw(knife[2], new Rectangle(226, 45, 375, 209), Color.White);
                                            }
                                            if (sanity <= 40)
                                            {
                                                spriteBatch.Draw(mask, new Rectangle(0,0,800,400), Color.White);
                                            }
                                        }
                                    }

                                    // fly_time counts down once per draw from 200. Above 30 the
                                    // flies crawl in from their edge. Below that they all drop 15
                                    // pixels per frame and spin, falling off screen.
                                    if (fly_time > 0)
                                    {
                                        fly_time--;
                                        if (fly_time > 30)
                                        {
                                            int num = 0;
                                            for (int i = 0; i < fly.Count(); i++)
                                            {
                                                // Movement uses the same round-robin num as the
                                                // spawn code, so each fly keeps moving inward from
                                                // the edge it started on. It moves 2 pixels every
                                                // 5th frame, with a jitter of -2 to 2 on the other
                                                // axis. Its rotation is nudged every 20th frame.
                                                if (fly_time % 5 == 0)
                                                {
                                                    num++;
                                                    if (num == 5)
                                                    {
                                                        num = 1;
                                                    }
                                                    switch (num)
                                                    {
                                                        case 1:
                                                            fly[i].X += r.Next(-2, 3);
                                                            fly[i].Y += 2;
                                                            break;
                                                        case 2:
                                                            fly[i].X += 2;
                                                            fly[i].Y += r.Next(-2, 3);
                                                            break;
                                                        case 3:
                                                            fly[i].X += r.Next(-2, 3);
                                                            fly[i].Y -= 2;
                                                            break;
                                                        case 4:
                                                            fly[i].X -= 2;
                                                            fly[i].Y += r.Next(-2, 3);
                                                            break;
                                                    }
                                                }
                                                if (fly_time % 20 == 0)
                                                {
                                                    fly_rot[i] += .5f * r.Next(-2, 3);
                                                }

                                                // The source rectangle is the 38x19 sprite, and the
                                                // origin (19, 9.5) is its center, so each fly spins
                                                // in place.
                                                spriteBatch.Draw(bug, new Rectangle((int)fly[i].X, (int)fly[i].Y, 38, 19), new Rectangle(0, 0, 38, 19), Color.White, fly_rot[i], new Vector2(19, 9.5f), SpriteEffects.None, 1);
                                            }
                                        }
                                        else
                                        {
                                            for (int i = 0; i < fly.Count(); i++)
                                            {
                                                fly[i].Y += 15;
                                                fly_rot[i] += .5f;
                                                spriteBatch.Draw(bug, new Rectangle((int)fly[i].X, (int)fly[i].Y, 38, 19), new Rectangle(0, 0, 38, 19), Color.White, fly_rot[i], new Vector2(19, 9.5f), SpriteEffects.None, 1);
                                            }
                                        }
                                        // When the flies end, both fields are cleared together.
                                        // Update only starts new flies when flies is false and
                                        // fly_time is 0.
                                        if (fly_time == 1)
                                        {
                                            flies = false;
                                            fly_time = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // The scare animation is picked by whichever intruder is at
                                    // the door, in 10-frame steps of dead: ≤10, 11-20, 21-30,
                                    // 31-39, and 40 or more. The last frame holds until dead
                                    // reaches 50.
                                    if (chris_room == 8)
                                    {
                                        if (dead <= 10)
                                        {
                                            spriteBatch.Draw(scare[0], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead > 10 && dead <= 20)
                                        {
                                            spriteBatch.Draw(scare[1], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead > 20 && dead <= 30)
                                        {
                                            spriteBatch.Draw(scare[2], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead > 30 && dead < 40)
                                        {
                                            spriteBatch.Draw(scare[3], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead >= 40)
                                        {
                                            spriteBatch.Draw(scare[4], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                    }

                                    if (ej_room == 8)
                                    {
                                        if (dead <= 10)
                                        {
                                            spriteBatch.Draw(ej_scare[0], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead > 10 && dead <= 20)
                                        {
                                            spriteBatch.Draw(ej_scare[1], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead > 20 && dead <= 30)
                                        {
                                            spriteBatch.Draw(ej_scare[2], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead > 30 && dead < 40)
                                        {
                                            spriteBatch.Draw(ej_scare[3], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                        if (dead >= 40)
                                        {
                                            spriteBatch.Draw(ej_scare[4], new Rectangle(0, 0, 800, 400), Color.White);
                                        }
                                    }
                                    // Setting you_lose here leads Update to its 500-frame loss
                                    // timer on the next frame.
                                    if (dead == 50)
                                    {
                                        you_lose = 1;
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// move_chris takes one step along the house map. 0↔5 and 0↔1, 1↔2, 3↔5 and 3↔4, 4↔6, 5↔6.
        /// Only the bedroom (1) and kitchen (5) lead to the door (8). Rooms 8 and 9 are left
        /// unchanged.
        /// </summary>
        public void move_chris()
        {
            int store = chris_room;

            if (chris_room == 0)
            {
                if (r.Next(0, 2) == 0)
                {
                    chris_room = 5;
                }
                else
                {
                    chris_room = 1;
                }
            }
            else
            {
                if (chris_room == 1)
                {
                    // From the bedroom the three outcomes are equally likely, so the door is
                    // reached 1 time in 3.
                    int rando = r.Next(0, 3);
                    if (rando == 0)
                    {
                        chris_room = 8;
                    }
                    if (rando == 1)
                    {
                        chris_room = 2;
                    }
                    if (rando == 2)
                    {
                        chris_room = 0;
                    }
                }
                else
                {
                    if (chris_room == 2)
                    {
                        chris_room = 1;
                    }
                    else
                    {
                        if (chris_room == 3)
                        {
                            if (r.Next(0, 2) == 0)
                            {
                                chris_room = 5;
                            }
                            else
                            {
                                chris_room = 4;
                            }
                        }
                        else
                        {
                            if (chris_room == 4)
                            {
                                if (r.Next(0, 2) == 0)
                                {
                                    chris_room = 6;
                                }
                                else
                                {
                                    chris_room = 3;
                                }
                            }
                            else
                            {
                                if (chris_room == 5)
                                {
                                    // From the kitchen, values 3 and 4 both lead to the door, so
                                    // Chris goes to the door 2 times in 5. Each of the three rooms
                                    // has a 1-in-5 chance.
                                    int rando = r.Next(0, 5);
                                    if (rando == 0)
                                    {
                                        chris_room = 0;
                                    }
                                    if (rando == 1)
                                    {
                                        chris_room = 6;
                                    }
                                    if (rando == 2)
                                    {
                                        chris_room = 3;
                                    }
                                    if (rando >= 3)
                                    {
                                        chris_room = 8;
                                    }
                                }
                                else
                                {
                                    if (chris_room == 6)
                                    {
                                        if (r.Next(0, 2) == 0)
                                        {
                                            chris_room = 4;
                                        }
                                        else
                                        {
                                            chris_room = 5;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A step that would land on EJ is cancelled, and Chris stays in his previous room this
            // turn.
            if (chris_room == ej_room)
            {
                chris_room = store;
            }
        }

        /// <summary>
        /// move_ej uses the same map and the same odds as move_chris. Only the intruder being moved
        /// differs.
        /// </summary>
        public void move_ej()
        {
            int store = ej_room;

            if (ej_room == 0)
            {
                if (r.Next(0, 2) == 0)
                {
                    ej_room = 5;
                }
                else
                {
                    ej_room = 1;
                }
            }
            else
            {
                if (ej_room == 1)
                {
                    int rando = r.Next(0, 3);
                    if (rando == 0)
                    {
                        ej_room = 8;
                    }
                    if (rando == 1)
                    {
                        ej_room = 2;
                    }
                    if (rando == 2)
                    {
                        ej_room = 0;
                    }
                }
                else
                {
                    if (ej_room == 2)
                    {
                        ej_room = 1;
                    }
                    else
                    {
                        if (ej_room == 3)
                        {
                            if (new Random().Next(0, 2) == 0)
                            {
                                ej_room = 5;
                            }
                            else
                            {
                                ej_room = 4;
                            }
                        }
                        else
                        {
                            if (ej_room == 4)
                            {
                                if (r.Next(0, 2) == 0)
                                {
                                    ej_room = 6;
                                }
                                else
                                {
                                    ej_room = 3;
                                }
                            }
                            else
                            {
                                if (ej_room == 5)
                                {
                                    int rando = r.Next(0, 5);
                                    if (rando == 0)
                                    {
                                        ej_room = 0;
                                    }
                                    if (rando == 1)
                                    {
                                        ej_room = 6;
                                    }
                                    if (rando == 2)
                                    {
                                        ej_room = 3;
                                    }
                                    if (rando >= 3)
                                    {
                                        ej_room = 8;
                                    }
                                }
                                else
                                {
                                    if (ej_room == 6)
                                    {
                                        if (r.Next(0, 2) == 0)
                                        {
                                            ej_room = 4;
                                        }
                                        else
                                        {
                                            ej_room = 5;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A step onto Chris's room is cancelled, the same way move_chris does for EJ.
            if (chris_room == ej_room)
            {
                ej_room = store;
            }
        }

        /// <summary>
        /// custom_level is called every play frame. It counts the pre-entry wait, plays the night's
        /// intro once, reapplies that night's tuning, and brings each intruder into the house when
        /// its wait runs out.
        /// </summary>
        public void custom_level()
        {
            time_before_game++;

            // The intro plays once, 50 frames into the night. intros[level - 1] covers nights
            // 1-10. Level 11 never reaches this method, and levels above 11 are excluded by the
            // check.
            if(time_before_game==50)
            {
                if(level<11)
                {
                    intros[level - 1].Play();
                }
            }

            // Night 1: only Chris enters, after 5000 frames (about 83 s at 60 per second). He
            // moves every 601 frames and kills after 400 frames at the door. Camera static lasts
            // 10 frames.
            if (level == 1)
            {
                time_before_game_amount = 5000;
                end_game_time_amount = 9000;
                lose_sanity = .02f;
                chris_kill_amount = 400;
                chris_decide_amount = 600;
                chris_moves = 1;

                ej_kill_amount = 400;
                ej_decide_amount = 600;
                ej_moves = 1;
                camera_out_amount = 10;

                // Entry happens once: chris_inside stays true until next_level. He appears in a
                // random camera room 0-6. If the player is at the desk on the front door camera or
                // on his new room, the feed goes to static so his arrival is hidden.
                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 2 brings EJ in after 1350 frames. He moves faster (every 401 frames) than the
            // night 1 timings. Chris is not brought in by this block.
            if (level == 2)
            {
                time_before_game_amount = 1350;
                end_game_time_amount = 7350;
                lose_sanity = .02f;
                chris_kill_amount = 400;
                chris_decide_amount = 600;
                chris_moves = 1;

                ej_kill_amount = 400;
                ej_decide_amount = 400;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        // EJ spawns off Chris's room by stepping to the next index, and 7 wraps to
                        // 0. Chris is still at 9 if he has not entered, so no clash is possible
                        // then.
                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 3: both intruders enter together after 750 frames, each moving every 501
            // frames.
            if (level == 3)
            {
                time_before_game_amount = 750;
                end_game_time_amount = 6750;
                lose_sanity = .02f;
                chris_kill_amount = 400;
                chris_decide_amount = 500;
                chris_moves = 1;

                ej_kill_amount = 400;
                ej_decide_amount = 500;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);
                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 4 adds one randomly chosen broken camera. It is picked once per night, because
            // next_level resets dead_camera to 10.
            if (level == 4)
            {
                time_before_game_amount = 2000;
                end_game_time_amount = 8000;
                lose_sanity = .02f;
                chris_kill_amount = 400;
                chris_decide_amount = 500;
                chris_moves = 1;

                ej_kill_amount = 400;
                ej_decide_amount = 500;
                ej_moves = 1;
                camera_out_amount = 10;

                if (dead_camera == 10)
                {
                    dead_camera = r.Next(0, 7);
                }

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 5: shorter kill time (320) and faster moves (401), with 20-frame camera static
            // after every switch.
            if (level == 5)
            {
                time_before_game_amount = 2000;
                end_game_time_amount = 8000;
                lose_sanity = .02f;
                chris_kill_amount = 320;
                chris_decide_amount = 400;
                chris_moves = 1;

                ej_kill_amount = 320;
                ej_decide_amount = 400;
                ej_moves = 1;
                camera_out_amount = 20;

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // From night 6 on, sanity drains twice as fast (0.04 per frame). Holding the door then
            // takes 100 / 0.08 = 1250 frames.
            if (level == 6)
            {
                time_before_game_amount = 1250;
                end_game_time_amount = 7250;
                lose_sanity = .04f;
                chris_kill_amount = 320;
                chris_decide_amount = 400;
                chris_moves = 1;

                ej_kill_amount = 320;
                ej_decide_amount = 400;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 7 brings only EJ in by this block, after 700 frames, moving every 251 frames
            // and killing after 250.
            if (level == 7)
            {
                time_before_game_amount = 700;
                end_game_time_amount = 6700;
                lose_sanity = .04f;
                chris_kill_amount = 320;
                chris_decide_amount = 400;
                chris_moves = 1;

                ej_kill_amount = 250;
                ej_decide_amount = 250;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 8: both enter after 900 frames. EJ moves every 201 frames and kills after 200.
            if (level == 8)
            {
                time_before_game_amount = 900;
                end_game_time_amount = 6900;
                lose_sanity = .04f;
                chris_kill_amount = 320;
                chris_decide_amount = 400;
                chris_moves = 1;

                ej_kill_amount = 200;
                ej_decide_amount = 200;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 9 repeats night 8 with slightly faster Chris timings and a broken camera.
            if (level == 9)
            {
                time_before_game_amount = 900;
                end_game_time_amount = 6900;
                lose_sanity = .04f;
                chris_kill_amount = 300;
                chris_decide_amount = 380;
                chris_moves = 1;

                ej_kill_amount = 200;
                ej_decide_amount = 200;
                ej_moves = 1;
                camera_out_amount = 10;

                if (dead_camera == 10)
                {
                    dead_camera = r.Next(0, 7);
                }

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Night 10: both enter after 1500 frames. Chris moves and kills on 250, EJ on 180.
            if (level == 10)
            {
                time_before_game_amount = 1500;
                end_game_time_amount = 7500;
                lose_sanity = .04f;
                chris_kill_amount = 250;
                chris_decide_amount = 250;
                chris_moves = 1;

                ej_kill_amount = 180;
                ej_decide_amount = 180;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // Endless nights (level 12 and up) scale with the level number. Example for level 12:
            // drain 0.04 + 0.012 = 0.052 per frame, Chris moves and kills on 238, EJ on 168, and
            // entry comes after 300 frames.
            if (level > 11)
            {
                time_before_game_amount = 300;
                end_game_time_amount = 6300;
                lose_sanity = .04f + level * .001f;
                chris_kill_amount = 250 - level;
                chris_decide_amount = 250 - level;
                chris_moves = 1;

                ej_kill_amount = 180 - level;
                ej_decide_amount = 180 - level;
                ej_moves = 1;
                camera_out_amount = 10;

                if (!chris_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        chris_inside = true;
                        chris_room = r.Next(0, 7);
                        if (theroom == 6)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                        if (chris_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }

                if (!ej_inside)
                {
                    if (time_before_game > time_before_game_amount)
                    {
                        ej_inside = true;
                        ej_room = r.Next(0, 7);

                        if (ej_room == chris_room)
                        {
                            ej_room = chris_room + 1;
                        }
                        if (ej_room == 7)
                        {
                            ej_room = 0;
                        }
                        if (ej_room == theroom)
                        {
                            if (on_computer)
                            {
                                camera_out = camera_out_amount;
                            }
                        }
                    }
                }
            }

            // After a loss, the replayed night jumps to 50 frames before entry, so the intruders
            // come in almost at once. This runs after the night's block has set
            // time_before_game_amount, so the jump uses that night's value. Because
            // time_before_game lands past 50, the intro is not replayed.
            if (just_lost)
            {
                just_lost = false;
                time_before_game = time_before_game_amount - 50;
            }
        }

        /// <summary>
        /// next_level resets all per-night state to the same values Initialize sets, and it raises
        /// the level by one. Room 9 marks both intruders as outside, 10 means no broken camera, and
        /// the player starts at the desk on the front door camera. The per-night tuning is left for
        /// custom_level to set on the next frame.
        /// </summary>
        public void next_level()
        {
            level++;
            cam_blood = false;
            flies = false;
            fly_time = 0;
            crazy_time = 0;
            you_lose = 0;
            you_win = 0;
            end_game_time = 0;
            sanity_flash = 0;
            time_before_game = 0;
            dead_camera = 10;
            on_computer = true;
            theroom = 6;
            sanity = 100;
            chris_room = 9;
            chris_decide = chris_kill = 0;
            ej_room = 9;
            ej_decide = ej_kill = 0;
            ej_inside = false;
            leftshoulder = false;
            rightshoulder = false;
            chris_inside = false;
            dead = shut_door = open_door = look_back = look_hallway = 0;
            
            UP = DOWN = LEFT = RIGHT = A = B = false;
        }
    }
}
