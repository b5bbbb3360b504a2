// using directives
using System;
using System.IO;
using System.Threading;
using System.IO.Compression;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace rpaint
{
    // The XNA Framework Game class.
    public class Game1 : Game
    {
        /// <summary>
        /// Pixel distance from the bottom edge of the viewport up to the top of toolbarRect. It is
        /// read only in LoadContent, so changing it moves the toolbar background but not the icons.
        /// Draw places the icons at fixed offsets of 57 to 140 pixels above the bottom edge.
        /// </summary>
        private const int toolbarOffset = 100;
        /// <summary>
        /// This constant, declares the maximum number of cannonballs or gameobjects there can be in the game.
        /// </summary>
        private const int maxCannonBalls = 37000; // room for up to 37,000 cannon balls
        /// <summary>
        /// set the constant to one to begin with
        /// </summary>
        private const int constant = 1;
        // Declare all the constants of the XNA variables
        #region XNA constant variables
        /// <summary>
        /// declare the game graphics Device
        /// </summary>
        GraphicsDeviceManager graphics;
        private byte[] cannonBalls;
        private ResolveTexture2D currentscreen;
        private SpriteBatch spriteBatch;
        private object stateobj;
        private StorageDevice newdevice;
        /// <summary>
        /// Screen point for the quit menu and trial banner, set in Draw. The saving and loading
        /// overlays reuse whatever value it last held, so they appear wherever the quit menu or
        /// trial banner was last placed, or at (0,0) if neither has been drawn yet.
        /// </summary>
        private Vector2 center;
        private bool alive = false;
        /// <summary>
        /// Direction flag for the jitter tool. Each fresh A press runs the forward pass, sets this
        /// to true, then immediately runs the backward pass and sets it back to false. It therefore
        /// reads false between frames.
        /// </summary>
        private bool randbool;
        private bool loadtest;
        private int countnum;
        private bool loadtestbool;
        private float rstickx;
        private float rsticky;
        #endregion

        #region declare variables
        #region declare textures

        private Texture2D allbackground;
        /// <summary>
        /// Hint image drawn above the toolbar while the erase tool (3) is selected. It is
        /// positioned with aselectcenter like every other hint image.
        /// </summary>
        private Texture2D aerase;
        /// <summary>
        /// Hint image drawn above the toolbar for the clear (4) and jitter (5) tools. Its half size
        /// becomes aselectcenter, the origin used for all hint images.
        /// </summary>
        private Texture2D aselect;
        private Texture2D softbrush;
        private Texture2D brushimage;
        private Texture2D lineimage;
        private Texture2D cursorimage;
        private Texture2D clearimage;
        private Texture2D eraseimage;
        private Texture2D mixerimage;
        private Texture2D load;
        private Texture2D save;
        private Texture2D trial;
        private Texture2D atime;
        #endregion
        #region declare vectors
        /// <summary>
        /// Scratch position reused for every toolbar icon in Draw. Each block assigns it before
        /// drawing, so the order of assignments in Draw decides where each icon lands.
        /// </summary>
        private Vector2 brushshow;
        /// <summary>
        /// Scratch origin for toolbar drawing. It first holds the brush texture's center for the
        /// size preview, then lineimage's center for every tool icon after that.
        /// </summary>
        private Vector2 brushcenter;
        private Vector2 aselectcenter;
        #endregion
        /// <summary>
        /// Keeps the save branch of Update running on frames after the A press while the storage
        /// selector is open. While true, Draw shows the saving overlay. It is cleared whether the
        /// device comes back usable, disconnected or null.
        /// </summary>
        private bool savetestbool;
        private int savetest;

        /// <summary>
        /// Title screen texture. Draw stretches it over viewportRect until any pad presses Start.
        /// </summary>
        private Texture2D backgroundTexture;
        /// <summary>
        /// Origin for the quit menu, trial banner and save/load overlays. It holds whichever value
        /// Draw last assigned.
        /// </summary>
        private Vector2 objectcenter;
        private Texture2D saving;
        private Texture2D loading;
        private Texture2D brush;
        /// <summary>
        /// Full-screen rectangle, fixed at LoadContent time from the viewport size. It is only used
        /// to stretch the title screen.
        /// </summary>
        private Rectangle viewportRect;
        /// <summary>
        /// Destination rectangle the toolbar texture is stretched into each frame.
        /// </summary>
        private Rectangle toolbarRect;
        /// <summary>
        /// Color of the brush preview on the toolbar. FireCannonBall sets it, but Update sets
        /// colormix every frame, so Draw always overwrites it with mymixcolor before the preview is
        /// drawn.
        /// </summary>
        private Color ballcolor;
        /// <summary>
        /// Fixed pool of painted marks. A slot with alive set is on the canvas. FireCannonBall
        /// fills the first slot that is not alive, clear resets every slot, and Draw walks the pool
        /// in index order, so marks with higher indices are drawn over lower ones.
        /// </summary>
        public GameObject[] bluecannonBalls; // Array of all the gameobjects in the game
        /// <summary>
        /// Shared guard so that only one storage device selector request is outstanding at a time.
        /// Both the save tool and the load tool set it when they begin a request and clear it once
        /// the result has been collected.
        /// </summary>
        private bool GameSaveRequested = false;
        #endregion
        #region mygame variables
        /// <summary>
        /// Async handle returned by Guide.BeginShowStorageDeviceSelector. Save and load both poll
        /// it each frame until IsCompleted is true, then pass it to EndShowStorageDeviceSelector.
        /// </summary>
        private IAsyncResult result;
        private Thread newThread;
        /// <summary>
        /// Running index shared by DoSaveGame and DoOpenGame while they copy between the pool and
        /// the SaveGameData arrays. Each method resets it to 0 before its copy loop.
        /// </summary>
        private int num;
        /// <summary>
        /// State of the active pad. At the top of Update it is copied into testPad before being
        /// re-read, so testPad holds last frame's state for the A-press edge checks in save and
        /// load.
        /// </summary>
        GamePadState currentState;
        KeyboardState previousKeyboardState = Keyboard.GetState();
        /// <summary>
        /// Last frame's state of the active pad, whichever player that is, despite being
        /// initialised from player one. Every fresh-press check (B, shoulders, A in jitter)
        /// compares against it, and it is written at the end of each Update.
        /// </summary>
        GamePadState previousGamePadState = GamePad.GetState(PlayerIndex.One);
        GamePadState previousGamePadState2 = GamePad.GetState(PlayerIndex.Two);
        /// <summary>
        /// Color code passed from Update to FireCannonBall: 0 green (A), 1 red (B), 2 blue (X), 3
        /// yellow (Y), 4 stick-mixed color (right trigger), 5 white eraser. Code 5 also lets
        /// FireCannonBall paint outside tools 0 to 2.
        /// </summary>
        private int newcolor;
        /// <summary>
        /// Which pad (1 to 4) last pressed Start. It stays 0 until a Start press, and while it is 0
        /// the code reads player one's pad.
        /// </summary>
        private int state;
        private int noback;
        private int cursorx;
        private int cursory;
        /// <summary>
        /// 0 until any pad presses Start. While it is 0, Draw shows only the title screen, but
        /// Update still processes input from player one's pad.
        /// </summary>
        private int start;
        /// <summary>
        /// red, green and blue seed the mix color in Update. While they are zero, the base color
        /// built from them is opaque black.
        /// </summary>
        private int red;
        private int blue;
        private int green;
        private int alpha = 2;
        private Texture2D suresave;
        private Texture2D sureload;
        /// <summary>
        /// Base for the mix color. It is built each frame as (red, green, blue, 255) and converted
        /// with Color's Vector4 constructor, which takes components in the 0 to 1 range, so the
        /// alpha of 255 saturates to fully opaque.
        /// </summary>
        private Vector4 colortype;
        /// <summary>
        /// Brush size index set by the D-pad: 0 up, 1 left, 2 down, 3 right. FireCannonBall and the
        /// toolbar preview map it to scales 0.75, 1.25, 1.75 and 3.
        /// </summary>
        private int size;
        /// <summary>
        /// Cursor sprite object. Its position holds last frame's accepted point, which the edge
        /// checks in Update fall back to when a move would leave the screen.
        /// </summary>
        private GameObject cursor;
        private float stickx;
        private float sticky;
        /// <summary>
        /// Color chosen with the right stick this frame. The right trigger paints with it, and it
        /// drives the toolbar preview color.
        /// </summary>
        private Color mymixcolor;
        private bool saveme;
        /// <summary>
        /// Selected tool: 0 line brush, 1 soft brush, 2 star brush, 3 erase, 4 clear, 5 jitter, 6
        /// save, 7 load. In trial mode the shoulders only cycle through 0, 4 and 5.
        /// </summary>
        private int nextonlist;
        private StorageDevice device;
        /// <summary>
        /// Player index of the active pad. It is used for the sign-in, marketplace and storage
        /// selector calls so they are shown to the player who pressed Start.
        /// </summary>
        private PlayerIndex saveindex;
        /// <summary>
        /// Right stick X and Y (this field and mixsticky) for the current frame, read in Update to
        /// steer the mix color.
        /// </summary>
        private float mixstickx;
        private int savefile;
        private float mixsticky;

        private Texture2D starimage;
        private Texture2D starbrush;
        private int trigger;
        /// <summary>
        /// Set to true by every Update and cleared by Draw once it has copied mymixcolor into
        /// ballcolor.
        /// </summary>
        private bool colormix;
        #endregion
        #region myquitvars
        private object openthread;
        /// <summary>
        /// 1 while the quit menu is open. Back sets it, B clears it, and while it is 1 painting and
        /// tool changes are skipped and Draw shows only the menu.
        /// </summary>
        private int gameexit = 0;
        private Texture2D quitmenu;
        /// <summary>
        /// Set to false when B closes the quit menu, so the same held B does not paint red straight
        /// away. The paint branch sets it back to true on the next fresh B press.
        /// </summary>
        private bool gameexitbool = true;
        private Texture2D toolbar;
        #endregion
        #region XNA Framework code
        #region inits
        /// <summary>
        /// Adding GamerServicesComponent starts gamer services, which the Guide and
        /// Gamer.SignedInGamers calls in Update rely on.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
        }
        
        #endregion



        /// <summary>
        /// base.Initialize runs the XNA startup sequence, which includes calling LoadContent once
        /// the graphics device exists.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }
#endregion
        #region LoadAllContent
        /// <summary>
        /// Builds the sprite batch and the screen rectangles, loads every texture, places the
        /// cursor at the screen center and fills the whole mark pool up front, so painting later
        /// never allocates objects.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // view port sets the game square to the full width and height of the screen
            viewportRect = new Rectangle(0, 0,
                graphics.GraphicsDevice.Viewport.Width,
                graphics.GraphicsDevice.Viewport.Height);
            // With toolbarOffset at 100 and a height of 150, the toolbar starts 100 pixels above the
            // bottom edge, so its lower 50 pixels fall outside the viewport.
            toolbarRect = new Rectangle(150,graphics.GraphicsDevice.Viewport.Height - toolbarOffset,500,150);
            // loads all textures in
            backgroundTexture = Content.Load<Texture2D>(@"Sprites\newbackground");
            quitmenu = Content.Load<Texture2D>(@"Sprites\quitmenu");
            toolbar = Content.Load<Texture2D>(@"Sprites\toolbar");
            softbrush = Content.Load<Texture2D>(@"Sprites\cannonball");
            starbrush = Content.Load<Texture2D>(@"Sprites\starbrush");
            brushimage = Content.Load<Texture2D>(@"Sprites\brush");
            lineimage = Content.Load<Texture2D>(@"Sprites\line");
            starimage = Content.Load<Texture2D>(@"Sprites\starimage");
            cursorimage = Content.Load<Texture2D>(@"Sprites\cursorimage");
            eraseimage = Content.Load<Texture2D>(@"Sprites\erase");
            clearimage = Content.Load<Texture2D>(@"Sprites\clear");
            aselect = Content.Load<Texture2D>(@"Sprites\aselect");
            aerase = Content.Load<Texture2D>(@"Sprites\aerase");
            mixerimage = Content.Load<Texture2D>(@"Sprites\mixer");
            load = Content.Load<Texture2D>(@"Sprites\load");
            save = Content.Load<Texture2D>(@"Sprites\save");
            saving = Content.Load<Texture2D>(@"Sprites\saving");
            loading = Content.Load<Texture2D>(@"Sprites\loading");
            atime = Content.Load<Texture2D>(@"Sprites\atime");
            suresave = Content.Load<Texture2D>(@"Sprites\suresave");
            sureload = Content.Load<Texture2D>(@"Sprites\sureload");
            trial = Content.Load<Texture2D>(@"Sprites\trial");
            // Half size of the aselect hint. Draw uses it as the origin for every hint image
            // (aerase, aselect, atime), so hints of other sizes are centered by aselect's
            // dimensions.
            aselectcenter = new Vector2(aselect.Width / 2, aselect.Height / 2);
            // puts the cursor in the middle of the relative screen of the game
            cursorx = graphics.GraphicsDevice.Viewport.Width/2;
            cursory = graphics.GraphicsDevice.Viewport.Height/2;
            // Cursor position starts at the viewport center, for example (640, 360) on a 1280x720
            // viewport.
            cursor = new GameObject(Content.Load<Texture2D>(@"Sprites\cursor"));
            cursor.position = new Vector2(cursorx, cursory);
            // Creates an array of gameobjects, called blue cannon balls which will be the registry for all objects in the game.
            bluecannonBalls = new GameObject[maxCannonBalls]; // Create a maximum needed for cannon balls
            // Texture for the line brush (tool 0). It also serves as the toolbar size preview and
            // supplies brushcenter for that preview.
            brush = Content.Load<Texture2D>(@"Sprites\cannonball2");
            // Creates all 37,000 pool entries now. ContentManager caches by asset name, so each
            // Load of the same asset returns the one shared texture rather than a new copy.
            for (int i = 0; i < maxCannonBalls; i++)
                bluecannonBalls[i] = new GameObject(Content.Load<Texture2D>(@"Sprites\cannonball2"));
        }

        // Called when the game should unload its content
        protected override void UnloadContent()
        {
        }
        #endregion
        // Declare all the functions of the game
        #region Update/Draw, Save/Load, MyRGB
        // All input updates are processed in this function
        protected override void Update(GameTime gameTime)
        {
            // the gamepad that presses Start becomes the active one
            GamePadState testPad = currentState;
            // Reads all four pads. A Start press on any of them makes that pad the active one, and
            // if several press Start in the same frame the highest player number wins because its
            // check comes last.
            GamePadState curPad = GamePad.GetState(PlayerIndex.One);
            GamePadState testPad2 = GamePad.GetState(PlayerIndex.Two);
            GamePadState testPad3 = GamePad.GetState(PlayerIndex.Three);
            GamePadState testPad4 = GamePad.GetState(PlayerIndex.Four);
            if (curPad.Buttons.Start == ButtonState.Pressed)
            {
                start = 1;
                state = 1;
                curPad = GamePad.GetState(PlayerIndex.One);
            }
            if (testPad2.Buttons.Start == ButtonState.Pressed)
            {
                start = 1;
                curPad = GamePad.GetState(PlayerIndex.Two);
                state = 2;
            }
            if (testPad3.Buttons.Start == ButtonState.Pressed)
            {
                start = 1;
                curPad = GamePad.GetState(PlayerIndex.Three);
                state = 3;
            }
            if (testPad4.Buttons.Start == ButtonState.Pressed)
            {
                start = 1;
                curPad = GamePad.GetState(PlayerIndex.Four);
                state = 4;
            }
            // Re-reads the chosen pad into curPad and currentState and records its player index
            // for storage and sign-in calls. With state still 0, none of these blocks run, so
            // curPad stays player one's state.
            if (state == 1)
            {
                curPad = GamePad.GetState(PlayerIndex.One);
                currentState = GamePad.GetState(PlayerIndex.One);
                saveindex = PlayerIndex.One;
            }
            if (state == 2)
            {
                curPad = GamePad.GetState(PlayerIndex.Two);
                currentState = GamePad.GetState(PlayerIndex.Two);
                saveindex = PlayerIndex.Two;
            }
            if (state == 3)
            {
                curPad = GamePad.GetState(PlayerIndex.Three);
                currentState = GamePad.GetState(PlayerIndex.Three);
                saveindex = PlayerIndex.Three;
            }
            if (state == 4)
            {
                curPad = GamePad.GetState(PlayerIndex.Four);
                currentState = GamePad.GetState(PlayerIndex.Four);
                saveindex = PlayerIndex.Four;
            }
            // The right stick steers the brush color. Deflections smaller than 0.001 leave the
            // base color untouched.
            mixstickx = curPad.ThumbSticks.Right.X;
            mixsticky = curPad.ThumbSticks.Right.Y;
            colormix = true;
            // The base mix color is rebuilt each frame, so the stick never accumulates a color
            // across frames.
            colortype = new Vector4(red, green, blue,255);
                mymixcolor = new Color(colortype);
            // Left replaces the base with a blend from white toward dark magenta, scaled by how
            // far the stick is pushed. For example, X = -0.5 gives the color halfway between them.
            if (mixstickx <= -0.001)
            {
                mixstickx *= -1;
                mymixcolor = Color.Lerp(Color.White, Color.DarkMagenta, mixstickx);
            }
            else if (mixstickx >= 0.001 )
            {
                // Right blends from the base color toward lime green by the stick amount. X = 1
                // gives pure lime green.
                mymixcolor = Color.Lerp(mymixcolor,Color.LimeGreen,mixstickx);
            }
            if (mixsticky >= 0.001)
            {
                // Up blends whatever the horizontal step produced toward cornflower blue. For
                // example, (1, 1) yields cornflower blue because the second blend is full
                // strength.
                mymixcolor = Color.Lerp(mymixcolor, Color.CornflowerBlue, mixsticky);
            }
            if (mixsticky <= -0.001)
            {
                // Down discards the horizontal result and blends red toward goldenrod. For
                // example, (0.5, -0.5) ends as the color halfway from red to goldenrod, with no
                // green tint.
                mymixcolor = Color.Lerp(Color.Red, Color.Goldenrod, -mixsticky);
            }
            // Back opens the quit menu. While it is open, only A (exit) and B (close) are handled.
            if (curPad.Buttons.Back == ButtonState.Pressed)
            {
                noback = 1;
                gameexit = 1;
            }
            // Allows the game to exit
            if (gameexit == 1)
            {
                if (curPad.Buttons.A == ButtonState.Pressed)
                {
                    Exit();
                }
                // Closing requires a fresh B press. This stops the B held from an earlier paint
                // stroke from dismissing the menu in the frame it opens.
                if (curPad.Buttons.B == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        gameexitbool = false;
                       gameexit = 0;
                    }
                }
            }
            else
            {

                //this code updates cursor position and keeps it from going outside the limits of the games size. 
                // updates size and color on draw
                if (curPad.Buttons.B == ButtonState.Pressed)
                {
                    // The B that closed the quit menu paints only once it is let go and pressed again.
                    if (gameexitbool == false && previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        gameexitbool = true;
                    }
                    if (gameexitbool == true )
                    {
                        // Requests a red mark. FireCannonBall only paints for tools 0 to 2, so in
                        // other tools B does nothing. For tools 0 to 2, the later B check in this
                        // method fires a second mark in the same frame.
                        newcolor = 1;
                        noback = 0;
                        FireCannonBall();
                        gameexitbool = true;
                    }

                }
                // Cursor speed grows with stick deflection because the thresholds add up. For
                // example, Y = 0.5 moves 2 pixels per frame, 0.7 moves 4, 0.9 moves 6, and a full
                // 1.0 moves 1+1+2+2+4 = 10. Up decreases cursory because screen Y grows downward.
                if (curPad.ThumbSticks.Left.Y > 0.2f)
                {
                    cursory--;
                }
                if (curPad.ThumbSticks.Left.Y > 0.4f)
                {
                    cursory--;
                }
                if (curPad.ThumbSticks.Left.Y > 0.6f)
                {
                    cursory -= 2;
                }
                if (curPad.ThumbSticks.Left.Y > 0.8f)
                {
                    cursory -= 2;
                }
                if (curPad.ThumbSticks.Left.Y == 1)
                {
                    cursory -= 4;
                }

                // A move past the top edge is undone by falling back to last frame's accepted Y,
                // so the cursor stops where it was instead of snapping to 0. For example, Y 3
                // moving 10 up would give -7, so it stays at 3.
                if (cursory <= 0)

                {
                    cursory = (int)cursor.position.Y;
                }
                if (curPad.ThumbSticks.Left.Y < -0.2f)
                {
                    cursory++;
                }
                if (curPad.ThumbSticks.Left.Y < -0.4f)
                {
                    cursory++;
                }
                if (curPad.ThumbSticks.Left.Y < -0.6f)
                {
                    cursory += 2;
                }
                if (curPad.ThumbSticks.Left.Y < -0.8f)
                {
                    cursory += 2;
                }
                if (curPad.ThumbSticks.Left.Y == -1)
                {
                    cursory += 4;
                }

                // The same fallback at the bottom edge. The cursor keeps last frame's Y, so it
                // never reaches the last pixel row when moving fast.
                if (cursory >= graphics.GraphicsDevice.Viewport.Height)
                {
                    cursory = (int)cursor.position.Y;
                }
                if (curPad.ThumbSticks.Left.X > 0.2f)
                {
                    cursorx += 1;
                }
                if (curPad.ThumbSticks.Left.X > 0.4f)
                {
                    cursorx += 1;
                }
                if (curPad.ThumbSticks.Left.X > 0.6f)
                {
                    cursorx += 2;
                }
                if (curPad.ThumbSticks.Left.X > 0.8f)
                {
                    cursorx += 2;
                }
                if (curPad.ThumbSticks.Left.X == 1)
                {
                    cursorx += 4;
                }
                // The right edge uses the same rule with last frame's X.
                if (cursorx >= graphics.GraphicsDevice.Viewport.Width)
                {
                    cursorx = (int)cursor.position.X;
                }
                if (curPad.ThumbSticks.Left.X < -0.2f)
                {
                    cursorx -= 1;
                }
                if (curPad.ThumbSticks.Left.X < -0.4f)
                {
                    cursorx -= 1;
                }
                if (curPad.ThumbSticks.Left.X < -0.6f)
                {
                    cursorx -= 2;
                }
                if (curPad.ThumbSticks.Left.X < -0.8f)
                {
                    cursorx -= 2;
                }
                if (curPad.ThumbSticks.Left.X == -1)
                {
                    cursorx -= 4;
                }
                // The left edge uses the same rule. All four fallbacks read cursor.position, so it
                // must stay unchanged until the assignment below.
                if (cursorx <= 0)
                {
                    cursorx = (int)cursor.position.X;
                }
                // Commits the accepted point. FireCannonBall later uses cursorx and cursory, so
                // marks land exactly here.
                cursor.position = new Vector2(cursorx, cursory);
                // Brush size follows whichever D-pad direction is held. If several are held at
                // once, the last check in this order (right) wins.
                if (curPad.DPad.Down == ButtonState.Pressed)
                {
                    size = 2;
                }
                if (curPad.DPad.Left == ButtonState.Pressed)
                {
                    size = 1;
                }
                if (curPad.DPad.Up == ButtonState.Pressed)
                {
                    size = 0;
                }
                if (curPad.DPad.Right == ButtonState.Pressed)
                {
                    size = 3;
                }
                // In trial mode the left trigger opens the marketplace for a signed-in, non-guest
                // player allowed to purchase, and otherwise asks for an online sign-in. A
                // signed-in guest gets neither. The check repeats every frame the trigger is held
                // past 0.2.
                if (Guide.IsTrialMode == true)
                {
                    if (curPad.Triggers.Left > 0.2)
                    {
                       
                        if (Gamer.SignedInGamers[saveindex] != null)
                        {
                            if (Gamer.SignedInGamers[saveindex].IsGuest == false)
                            {
                                if (Gamer.SignedInGamers[saveindex].Privileges.AllowPurchaseContent == true)
                                {
                                    Guide.ShowMarketplace(saveindex);
                                }
                                else
                                {
                                    Guide.ShowSignIn(1, true);
                                }
                            }
                        }
                        else
                        {
                            Guide.ShowSignIn(1, true);
                        }
                    }
                    // Trial tool cycle on fresh shoulder presses: left goes 0 to 4 to 5 to 0,
                    // right goes the other way. Any other tool value is left unchanged.
                    if (curPad.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.LeftShoulder == ButtonState.Released)
                        {
                            if (nextonlist == 0)
                            {
                                nextonlist = 4;
                            }
                            else if (nextonlist == 4)
                            {
                                nextonlist = 5;
                            }
                            else if (nextonlist == 5)
                            {
                                nextonlist = 0;
                            }
                        }
                    }
                    if (curPad.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.RightShoulder == ButtonState.Released)
                        {
                            if (nextonlist == 0)
                            {
                                nextonlist = 5;
                            }
                            else if (nextonlist == 4)
                            {
                                nextonlist = 0;
                            }
                            else if (nextonlist == 5)
                            {
                                nextonlist = 4;
                            }
                        }
                    }
                }
                else
                {
                    // Full version: left shoulder steps forward through tools 0 to 7 and wraps 7
                    // back to 0, right shoulder steps back and wraps 0 to 7. Both need a fresh
                    // press.
                    if (curPad.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.LeftShoulder == ButtonState.Released && gameexit != 1)
                        {
                            if (nextonlist >= 7)
                            {
                                nextonlist = 0;
                            }
                            else
                            {
                                nextonlist++;
                            }
                        }
                    }
                    if (curPad.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.RightShoulder == ButtonState.Released && gameexit != 1)
                        {
                            if (nextonlist <= 0)
                            {
                                nextonlist = 7;
                            }
                            else
                            {
                                nextonlist--;
                            }
                        }
                    }
                }

                // Updates every time A is pressed
                if (nextonlist == 0 || nextonlist == 1 || nextonlist == 2)
                {
                    if (curPad.Buttons.A == ButtonState.Pressed)
                    {

                        newcolor = 0;
                        FireCannonBall();

                    }

                    // Updates every time X is pressed
                    if (curPad.Buttons.X == ButtonState.Pressed)
                    {

                        newcolor = 2;

                        FireCannonBall();

                    }

                    // updates every time Y is pressed

                    if (curPad.Buttons.Y == ButtonState.Pressed)
                    {

                        newcolor = 3;

                        FireCannonBall();

                    }

                    // The right trigger paints with the stick-mixed color once pressed past 0.2.
                    if (curPad.Triggers.Right > 0.2)
                    {
                        trigger = 1;

                        newcolor = 4;

                        FireCannonBall();
                    }
                
                    if (curPad.Buttons.B == ButtonState.Pressed && gameexitbool == true)
                    {
                        newcolor = 1;

                        FireCannonBall();
                    }
                }
                // Erase paints white marks with the line brush texture. Color code 5 gets through
                // FireCannonBall's tool check even though the tool is 3, and white matches the
                // cleared background.
                if (nextonlist == 3)
                {
                    if (curPad.Buttons.A == ButtonState.Pressed)
                    {
                        newcolor = 5;

                        FireCannonBall();
                    }
                }
                // Clear frees every pool slot and resets its brush type. Holding A repeats this
                // harmlessly each frame.
                if (nextonlist == 4)
                {
                    if (curPad.Buttons.A == ButtonState.Pressed)
                    {
                        foreach (GameObject ball in bluecannonBalls) // For every ball
                        {
                            if (ball.alive == true) // If it is alive
                            {
                                ball.alive = false; // Kill it
                                ball.brushtype = 0;
                            }
                        }
                    }
                }
                // Jitter runs once per fresh A press, using a Random seeded from the clock. The
                // first pass shifts each alive mark right and down by 0 to 19 pixels. The second
                // pass shifts marks with X > 26 left by 1 to 20, and with Y > 21 up by 1 to 20.
                // The net shift per axis lies between -20 and +18. For example, X 100 becomes 110,
                // then 95. Positions are truncated to whole pixels.
                if (nextonlist == 5)
                {
                    if (curPad.Buttons.A == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.A == ButtonState.Released)
                        {
                            Random randnum = new Random();
                            if (randbool == false)
                            {
                                foreach (GameObject ball in bluecannonBalls) // For every ball
                                {
                                    if (ball.alive == true && ball.position.X != 0) // If it is alive 
                                    {
                                        ball.position.X = randnum.Next((int)ball.position.X, (int)ball.position.X + 20);
                                        if(ball.position.Y != 0)
                                        {
                                            ball.position.Y = randnum.Next((int)ball.position.Y, (int)ball.position.Y + 20); 
                                        }
                                    }
                                }
                                randbool = true;
                            }
                            
                            if (randbool == true)
                            {
                                foreach (GameObject ball in bluecannonBalls) // For every ball
                                {
                                    if (ball.alive == true && ball.position.X > 26)
                                    {
                                        ball.position.X = randnum.Next((int)ball.position.X -20, (int)ball.position.X);
                                        if (ball.position.Y > 21)
                                        {
                                            ball.position.Y = randnum.Next((int)ball.position.Y -20, (int)ball.position.Y);
                                        }
                                    }
                                }
                                randbool = false;
                            }
                        }
                    }
                }
                if (nextonlist == 6)
                {
                    // Re-reads the active pad so the A edge check compares this frame against
                    // testPad, last frame's currentState. Once the selector is requested,
                    // savetestbool keeps this branch alive on later frames without A.
                    currentState = GamePad.GetState(saveindex);
                    if (currentState.Buttons.A == ButtonState.Pressed && testPad.Buttons.A == ButtonState.Released || savetestbool == true)
                    {
                        if (Gamer.SignedInGamers[saveindex] != null)
                        {
                            if (Gamer.SignedInGamers[saveindex].IsGuest == false)
                            {
                                if (Guide.IsVisible == false && GameSaveRequested == false)
                                {
                                    GameSaveRequested = true;
                                    // Opens the storage device selector for the active player,
                                    // asking for a device with 24,000,000 bytes free and no extra
                                    // directories. The call returns at once, and the result is
                                    // polled below.
                                    result = Guide.BeginShowStorageDeviceSelector(saveindex, 24000000, 0, null, null);
                                    savetestbool = true;
                                }

                                // Runs each frame until the selector closes.
                                // EndShowStorageDeviceSelector gives null when the player cancels,
                                // and every outcome clears savetestbool so the saving overlay goes
                                // away.
                                if (GameSaveRequested && result.IsCompleted)
                                {
                                        StorageDevice savedevice = Guide.EndShowStorageDeviceSelector(result);

                                        if (savedevice != null)
                                        {
                                            if (savedevice.IsConnected)
                                            {
                                                DoSaveGame(savedevice);
                                                savetestbool = false;
                                            }
                                            else
                                            {
                                                savetestbool = false;
                                            }
                                        }
                                        else
                                        {
                                            savetestbool = false;
                                        }

                                        GameSaveRequested = false;
                                    
                                }
                            }
                        }
                        else
                        {
                            // Players not signed in are prompted to sign in. A signed-in guest
                            // gets neither saving nor a prompt.
                            Guide.ShowSignIn(1, true);
                        }
                    }
                }

                if (nextonlist == 7)
                {
                    // Load mirrors save, but the selector carries no space requirement and
                    // loadtest keeps the branch running. It shares GameSaveRequested and result
                    // with save, so only one of the two can be waiting on a selector at a time.
                    if (currentState.Buttons.A == ButtonState.Pressed && testPad.Buttons.A == ButtonState.Released || loadtest == true)
                    {
                        if (Gamer.SignedInGamers[saveindex] != null)
                        {
                            if (Gamer.SignedInGamers[saveindex].IsGuest == false)
                            {
                            if (Guide.IsVisible == false && GameSaveRequested == false)
                            {
                                GameSaveRequested = true;
                                result = Guide.BeginShowStorageDeviceSelector(saveindex, null, null);
                                loadtest = true;
                            }

                                if (GameSaveRequested && result.IsCompleted)
                                {
                                    StorageDevice opendevice = Guide.EndShowStorageDeviceSelector(result);

                                    if (opendevice != null)
                                    {
                                        if (opendevice.IsConnected)
                                        {
                                            DoOpenGame(opendevice);
                                            loadtest = false;
                                        }
                                        else
                                        {
                                            loadtest = false;
                                        }
                                    }
                                    else
                                    {
                                        loadtest = false;
                                    }

                                    GameSaveRequested = false;

                                }
                            }
                        }
                        else
                        {
                            Guide.ShowSignIn(1, true);
                        }
                    }
                }
            }
            // Save the current gamepad state for the next frame
            previousGamePadState = curPad;
            // Have to do this to process draw functions

            base.Update(gameTime);
        }

        /// <summary>
        /// Copies the canvas into SaveGameData and writes it as XML into savegame.gz inside the
        /// RpaintsSAVE container, replacing any earlier file. The arrays are sized to the number of
        /// alive marks. For example, 3 alive marks give arrays of length 3.
        /// </summary>
        private void DoSaveGame(StorageDevice savedevice)
        {
            // this is the game save, it will save the array data.
            // this counts the number of alive objects that have been fired.
            int countalive = 0;
            foreach (GameObject ball in bluecannonBalls) // For every ball
            {
                if (ball.alive == true) // If it is alive
                {
                    countalive++;
                    
                }
            }
            // Create the data to save.
            SaveGameData data = new SaveGameData(countalive);
            // The copy loop takes the pool's first countalive slots in index order, with their
            // alive flags, then returns the tool to 0.
            num = 0;
            nextonlist = 0;
            // Fill the data with the information from the array of balls. Saves as many entries as there are alive objects.
            foreach (GameObject ball in bluecannonBalls) // For every ball
            {
                if (num == countalive)
                {
                    break;
                }

                data.position[num] = ball.position;
                data.alive[num] = ball.alive;
                data.size[num] = ball.size;
                data.brushtype[num] = ball.brushtype;

                data.color[num] = ball.color;
                num++;
            }

                     // Open a storage container. Disposing it commits the changes, and the using
                     // blocks close the file and the container even when the save throws.
                     using (StorageContainer container = savedevice.OpenContainer("RpaintsSAVE"))
                     {

                    // Get the path of the save game.
                            string filename = Path.Combine(container.Path, "savegame.gz");

                    // Create the file, replacing any older save whole.
                    using (FileStream stream = File.Open(filename, FileMode.Create,    FileAccess.ReadWrite))
                    {
                    // Serializes the struct's public arrays as XML straight into the file stream.
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                    serializer.Serialize(stream, data);
                    new GZipStream(stream, CompressionMode.Compress, true);
                    }
                     }
                }

        /// <summary>
        /// Replaces the canvas with the marks stored in savegame.gz. If the container has no such
        /// file, it returns at once and the canvas is left as it was.
        /// </summary>
        public void DoOpenGame(StorageDevice opendevice)
        {
            // Open a storage container. The using block disposes it on every way out, a failed
            // read included.
                    using (StorageContainer container = opendevice.OpenContainer("RpaintsSAVE"))
                    {

            // Get the path of the save game
            string filename = Path.Combine(container.Path, "savegame.gz");


            // Open the file
            if (!File.Exists(filename))
            {
                // if the file doesn't exist, just return
                return;
            }
            // create an empty array to receive information.
            SaveGameData data = new SaveGameData(maxCannonBalls);
                // Open the file which is chosen = filename
            using (FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                new GZipStream(stream, CompressionMode.Decompress, true);

                // Read the data from the file
            
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData)); // docs.microsoft.com XML serializer method
                    // Deserialization builds fresh arrays whose lengths come from the file, so
                    // data.alive.Length is the saved mark count, not maxCannonBalls.
                    data = (SaveGameData)serializer.Deserialize(stream);

        
                    num = 0;
                    // resets the bluecannonBalls back to the inital setting, so that it won't intermittently copy which ball its at.
                    foreach (GameObject ball in bluecannonBalls)
                    {
                        // Every slot is freed first, so marks beyond the saved count do not
                        // survive the load.
                        ball.alive = false;

                        ball.brushtype = 0;
                    }

                    // moves and saves states into the gameobject
                    foreach (GameObject ball in bluecannonBalls) // For every ball
                    {
                        // Stops after the saved count. For example, a file with 3 entries fills
                        // slots 0 to 2 and leaves the rest free. If the file holds more entries
                        // than the pool, the loop simply ends at the last slot.
                        if (data.alive.Length == num)
                        {
                            break;
                        }
                        {
                            ball.position = data.position[num];
                            ball.alive = data.alive[num];

                            ball.size = data.size[num];
                            ball.brushtype = data.brushtype[num];

                            ball.color = data.color[num];
                            num++;
                            // Returns the tool to the line brush. This only happens when at least
                            // one entry was copied.
                            nextonlist = 0;
                        }
                    }
                
                    // Close the file.
                    
                }
                    }
            }



        // Used to fire a cannon ball
        public void FireCannonBall()
        {
            // Paints only for tools 0 to 2 or the eraser color, and never while the quit menu is
            // open. Other tools calling this do nothing.
            if (nextonlist == 0 || nextonlist == 1 || nextonlist == 2 || newcolor == 5)
            {
                if (gameexit != 1)
                {
                    // Takes the first free slot in the pool. When all 37,000 are alive, the loop
                    // finds none and no mark is added.
                    foreach (GameObject ball in bluecannonBalls) // For every ball
                    {
                        if (ball.alive == false) // If it is not alive
                        {
                            ball.alive = true;
                            ball.position = new Vector2(cursorx, cursory);
                            // Tool picks texture and brush type. For the eraser (tool 3) none of
                            // these match, so the white mark keeps its old sprite until Draw
                            // re-derives it from brushtype 0, which is set below.
                            if (nextonlist == 1)
                            {
                                ball.sprite = softbrush;
                                ball.brushtype = 1;
                            }
                            if (nextonlist == 0)
                            {
                                ball.sprite = brush;
                                ball.brushtype = 0;
                            }
                            if (nextonlist == 2)
                            {
                                ball.sprite = starbrush;
                                ball.brushtype = 2;
                            }
                            // all of the numbers are scaling for resizing
                            if (size == 0)
                            {
                                ball.size = .75f;
                            }
                            if (size == 1)
                            {
                                ball.size = 1.25f;
                            }
                            if (size == 2)
                            {
                                ball.size = 1.75f;
                            }
                            if (size == 3)
                            {
                                ball.size = 3;
                            }

                            // by changing A B X Y, the color value is updated
                            if (newcolor == 1)
                            {
                                ballcolor = Color.Red;
                                ball.color = Color.Red;
                            }
                            if (newcolor == 0)
                            {
                                ball.color = Color.Green;
                                ballcolor = Color.Green;
                            }
                            if (newcolor == 2)
                            {
                                ball.color = Color.Blue;
                                ballcolor = Color.Blue;
                            }
                            if (newcolor == 3)
                            {
                                ball.color = Color.Yellow;
                                ballcolor = Color.Yellow;
                            }
                            if (newcolor == 4)
                            {
                                ball.color = mymixcolor;
                                 ballcolor = mymixcolor;
                            }
                            if (newcolor == 5)
                            {
                                ball.color = Color.White;
                                ballcolor = Color.White;
                                ball.brushtype = 0;
                            }
                            break; // Only create one ball
                        }
                    }
                }
            }
        }

        // So this function draws gameobjects which have been declared alive, with their scale and color, then the cursor and the toolbar.
        /// <summary>
        /// loads the graphics device, begins sprite batching, renders gameobjects onto screen.
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Draw(GameTime gameTime)

        {
            // White background, so white eraser marks blend into it.
            GraphicsDevice.Clear(Color.White);

            // Begin with only a blend mode uses deferred sorting, so sprites appear in call order
            // (marks, cursor, toolbar, icons) and the layer depth arguments have no effect on
            // stacking.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // draw the starter menu, until you push "start"
            if (start == 0)
            {
                spriteBatch.Draw(backgroundTexture, viewportRect, Color.White);
                spriteBatch.End();
                return;
            }
            // The quit menu replaces the whole canvas, centered on the screen by its own midpoint.
            if ( gameexit ==1)
            {
                    objectcenter = new Vector2(quitmenu.Width/2,quitmenu.Height/2);
                    center = new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 2);
                    spriteBatch.Draw(quitmenu, center, null, Color.White, 0, objectcenter, 1, SpriteEffects.None, 0.0f);
                    spriteBatch.End();
                    return;
            }
            // Draws alive marks in pool order, so later marks cover earlier ones.
            foreach (GameObject ball in bluecannonBalls)
                if (ball.alive == true)
                {
                    // The sprite is re-derived from brushtype every frame, so marks restored by
                    // DoOpenGame, which sets only brushtype, still get the right texture.
                    if (ball.brushtype == 0)
                    {
                        ball.sprite = brush;
                    }
                    if (ball.brushtype == 1)
                    {
                        ball.sprite = softbrush;
                    }
                    if (ball.brushtype == 2)
                    {
                        ball.sprite = starbrush;
                    }
                    // draw the ball with the image chosen above
                    if (ball.brushtype == 2)
                    {
                        // Star marks rotate and scale around the star texture's midpoint. The
                        // other brushes use the object's own center.
                        spriteBatch.Draw(ball.sprite, ball.position, null, ball.color, ball.rotation, new Vector2(starbrush.Width / 2, starbrush.Height / 2), ball.size, SpriteEffects.None, 1);
                    }
                    else
                    {
                        spriteBatch.Draw(ball.sprite, ball.position, null, ball.color, ball.rotation, ball.center, ball.size, SpriteEffects.None, 1);
                    }
                }            
            // finally, draw the cursor. 
            spriteBatch.Draw(cursor.sprite, cursor.position, null, Color.White, cursor.rotation, cursor.center,1.3f, SpriteEffects.None, 0);
            // In trial mode a banner is drawn near the top, one twentieth of the screen height
            // down, at 0.8 scale. This also updates center and objectcenter.
            if (Guide.IsTrialMode == true)
            {
                objectcenter = new Vector2(quitmenu.Width / 2, 0);
                center = new Vector2(graphics.GraphicsDevice.Viewport.Width / 2, graphics.GraphicsDevice.Viewport.Height / 20);
                spriteBatch.Draw(trial, center, null, Color.White, 0, objectcenter, .8f, SpriteEffects.None, 0.0f);
            }
            // The toolbar is drawn after the marks, so it hides any paint underneath it.
            spriteBatch.Draw(toolbar, toolbarRect , Color.LightGray);
            brushcenter = new Vector2(brush.Width / 2, brush.Height / 2);
                brushshow = new Vector2(175,graphics.GraphicsDevice.Viewport.Height - 60);
            // Because Update sets colormix every frame, the preview always shows the current
            // stick-mixed color.
            if (colormix == true)
            {
                ballcolor = mymixcolor;
                colormix = false;
            }
                // The 0.75 preview is drawn every frame, and the selected size is drawn over it,
                // so larger sizes cover the small one.
                spriteBatch.Draw(brush, brushshow, null, ballcolor, 0, brushcenter, .75f, SpriteEffects.None, 1);
            if (size == 0)
            {
                    spriteBatch.Draw(brush, brushshow, null, ballcolor, 0, brushcenter, .75f, SpriteEffects.None, 1);
            }
            if (size == 1)
            {
                spriteBatch.Draw(brush, brushshow, null, ballcolor, 0, brushcenter, 1.25f, SpriteEffects.None, 1);
            }
            if (size == 2)
            {
                spriteBatch.Draw(brush, brushshow, null, ballcolor, 0, brushcenter, 1.75f, SpriteEffects.None, 1);
            }
            if (size == 3)
            {
                spriteBatch.Draw(brush, brushshow, null, ballcolor, 0, brushcenter, 3, SpriteEffects.None, 1);
            }
            // normal menu draw
            brushshow = new Vector2(615, graphics.GraphicsDevice.Viewport.Height -60);
            // All tool icons share lineimage's midpoint as their origin.
            brushcenter = new Vector2(lineimage.Width/2,lineimage.Height/2);
            if (nextonlist == 0)
            {
                spriteBatch.Draw(lineimage, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(lineimage, brushshow, null, Color.LightGray, 0, brushcenter, 1, SpriteEffects.None, 1);
            }
            brushshow = new Vector2(555, graphics.GraphicsDevice.Viewport.Height - 60);
            if(nextonlist == 1)
            {
                spriteBatch.Draw(brushimage, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(brushimage, brushshow, null, Color.LightGray, 0 , brushcenter, 1, SpriteEffects.None, 1);
            }
            brushshow = new Vector2(492, graphics.GraphicsDevice.Viewport.Height - 60);

            if (nextonlist == 2)
            {
                spriteBatch.Draw(starimage, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
            }
            else
            {
                spriteBatch.Draw(starimage, brushshow, null, Color.LightGray, 0 , brushcenter, 1, SpriteEffects.None, 1);
            }
            brushshow = new Vector2(428, graphics.GraphicsDevice.Viewport.Height - 60);
            if (nextonlist == 3)
            {
                // When selected, erase, clear and jitter also show a hint image at (385, height -
                // 125).
                spriteBatch.Draw(eraseimage, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(385, graphics.GraphicsDevice.Viewport.Height - 125);
                spriteBatch.Draw(aerase, brushshow, null, Color.White, 0, aselectcenter, 1, SpriteEffects.None, 1);
            }
            else
            {
                brushshow = new Vector2(428, graphics.GraphicsDevice.Viewport.Height - 60);
                spriteBatch.Draw(eraseimage, brushshow, null, Color.LightGray, 0, brushcenter, 1, SpriteEffects.None, 1);

            }
            brushshow = new Vector2(363, graphics.GraphicsDevice.Viewport.Height - 57);
            if (nextonlist == 4)
            {
                spriteBatch.Draw(clearimage, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(385, graphics.GraphicsDevice.Viewport.Height - 125);

                spriteBatch.Draw(aselect, brushshow, null, Color.White, 0, aselectcenter, 1, SpriteEffects.None, 1);
            }
            else
            {
                brushshow = new Vector2(363, graphics.GraphicsDevice.Viewport.Height - 57);

                spriteBatch.Draw(clearimage, brushshow, null, Color.LightGray, 0, brushcenter, 1, SpriteEffects.None, 1);

            }
            brushshow = new Vector2(299, graphics.GraphicsDevice.Viewport.Height - 60);

            if (nextonlist == 5)
            {

                spriteBatch.Draw(cursorimage, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(385, graphics.GraphicsDevice.Viewport.Height - 125);
                spriteBatch.Draw(aselect, brushshow, null, Color.White, 0, aselectcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(299, graphics.GraphicsDevice.Viewport.Height - 60);
            }
            else
            {
                spriteBatch.Draw(cursorimage, brushshow, null, Color.LightGray, 0, brushcenter, 1, SpriteEffects.None, 1);
            }


            brushshow = new Vector2(238, graphics.GraphicsDevice.Viewport.Height - 60);
            if (nextonlist == 6)
            {
                // The saving overlay uses center and objectcenter as last set by the quit menu or
                // trial banner. It stays visible while the selector request is open.
                if (savetestbool == true)
                {
                    spriteBatch.Draw(saving, center, null, Color.White, 0, objectcenter, 1, SpriteEffects.None, 0.0f);
                    savetest = 0;
                }
                spriteBatch.Draw(save, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(385, graphics.GraphicsDevice.Viewport.Height - 125);
                spriteBatch.Draw(atime, brushshow, null, Color.White, 0, aselectcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(238, graphics.GraphicsDevice.Viewport.Height - 60);
            }
            else
            {
                spriteBatch.Draw(save, brushshow, null, Color.LightGray, 0, brushcenter, 1, SpriteEffects.None, 1);
            }
            brushshow = new Vector2(238, graphics.GraphicsDevice.Viewport.Height - 140);
            // The load icon sits above the save icon and is only drawn for tools 6 and 7: gray
            // when save is selected, and orange-red with the hint when load is selected.
            if (nextonlist == 7 || nextonlist == 6)
            {
                // The loading overlay shows while a load selector request is open and uses the
                // same shared position as the saving overlay.
                if (loadtest == true)
                {
                    spriteBatch.Draw(loading, center, null, Color.White, 0, objectcenter, 1, SpriteEffects.None, 0.0f);

                }
            if (nextonlist == 6)
            {
                spriteBatch.Draw(load, brushshow, null, Color.LightGray, 0, brushcenter, 1, SpriteEffects.None, 1);
            }
            else
            {
                
                spriteBatch.Draw(load, brushshow, null, Color.OrangeRed, 0, brushcenter, 1, SpriteEffects.None, 1);
                brushshow = new Vector2(385, graphics.GraphicsDevice.Viewport.Height - 125);
                spriteBatch.Draw(atime, brushshow, null, Color.White, 0, aselectcenter, 1, SpriteEffects.None, 1);
            }
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
#endregion
        // this struct is used to store the array into serialized xml format, so it can be saved and loaded.
        [Serializable()]
        public struct SaveGameData
        {
            /// <summary>
            /// Parallel arrays in which index i describes one mark: position, alive flag, scale,
            /// brush type and color. XmlSerializer writes and reads these public fields.
            /// </summary>
            public Vector2[] position;
            public bool[] alive;
            public float[] size;
            public int[] brushtype;
            // this is used to move the ball color to and from the main array of balls type GameObject
            public Color[] color;
            /// <summary>
            /// Sizes all five arrays to the same count, so every index is valid in each of them. A
            /// count of 0 gives empty arrays, and a save with no alive marks writes an empty
            /// canvas.
            /// </summary>
            public SaveGameData(int count)
            {
                position = new Vector2[count];
                alive = new bool[count];
                size = new float[count];
                brushtype = new int[count];
                color = new Color[count];
            }
        }
    }
}
