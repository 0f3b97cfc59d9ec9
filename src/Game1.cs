/*
 * Runs a side-scrolling game loop in which each Update moves every object list by the shared
 * GameSpeed, spawns coins, enemies, bullets and trucks on timers, checks collisions, then updates
 * the player. Draw renders the lists in a fixed order. Collision checks never remove objects
 * themselves: they only set removeFromWorld, HP or HitTimer. The matching Update* method then
 * removes flagged entries at the start of the next frame, adding particles or coins as it does.
 * GameSpeed rises by 1 for each removed enemy, drops to 0 when the player touches an enemy, and is
 * capped at 50 every frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace VALLETRA
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Game
    {
        private List<Bullet> bulletList = new List<Bullet>();
        private List<Ground> groundList = new List<Ground>();
        private List<Enemy> enemyList = new List<Enemy>();
        private List<Particle> particleList = new List<Particle>();
        private List<Cloud> cloudList = new List<Cloud>();
        private List<Coin> coinList = new List<Coin>();
        private List<Platform> platformList = new List<Platform>();
        private List<CoinParticles> coinParticles = new List<CoinParticles>();

        private int Score = 0;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Scroll amount passed each frame to ground, clouds, coins, platforms and enemies. It
        /// starts at 5, and after LimitGameSpeed it stays between 0 and 50.
        /// </summary>
        private float GameSpeed = 5;

        /// <summary>
        /// Each rate/previous pair feeds Spawn. A spawn fires once more than the rate has passed
        /// since the TotalGameTime stored at the previous spawn.
        /// </summary>
        TimeSpan bulletShootRateTime = TimeSpan.FromSeconds(0.3);
        TimeSpan previousBulletShootTime = TimeSpan.Zero;

        /// <summary>
        /// UpdateEnemySpawnTime overwrites this every frame before Spawn reads it, so the 0.7
        /// seconds set here never takes effect.
        /// </summary>
        TimeSpan enemySpawnRateTime = TimeSpan.FromSeconds(0.7);
        TimeSpan previousEnemySpawnTime = TimeSpan.Zero;

        TimeSpan coinSpawnRateTime = TimeSpan.FromSeconds(0.85);
        TimeSpan previousCoinSpawnTime = TimeSpan.Zero;

        /// <summary>
        /// Update replaces this every frame with a random whole number of seconds from 10 to 14.
        /// </summary>
        TimeSpan platformSpawnRateTime = TimeSpan.FromSeconds(0.85);
        TimeSpan previousPlatformSpawnTime = TimeSpan.Zero;

        /// <summary>
        /// Used as the x where new objects spawn, the x where ground tiles are recycled, and the
        /// bound for the player's x clamp.
        /// </summary>
        int screenWidth = 1224;
        int screenHeight = 768;

        private Player player;
        private Texture2D groundTexture;
        private Texture2D block;
        private Texture2D enemyTexture;
        private Texture2D coinTexture;
        private Texture2D truck;

        SoundEffect SoundCollectCoin;
        SoundEffect SoundShoot;
        Song Music;
        SpriteFont font;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Setting up the game for Desktop
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            // The back buffer size is applied before base.Initialize, which goes on to call
            // LoadContent.
            graphics.ApplyChanges();

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Called once here, before the first Update, and Update reads Utils.randy every frame.
            Utils.init();

            groundTexture = Content.Load<Texture2D>("Textures/road");
            // Fifteen road tiles 128 wide, at y 568, cover x from -128 to 1792. That is wider than
            // the 1224 screen, so tiles recycled by UpdateGround keep the road unbroken.
            for (int i = 0; i < 15; i++)
            {
                groundList.Add(new Ground(groundTexture, new Vector2(i * 128 - 128, 568), 0));
            }

            player = new Player(Content.Load<Texture2D>("Textures/shooter"), new Vector2(150, 500));

            enemyTexture = Content.Load<Texture2D>("Textures/zombie");

            block = Content.Load<Texture2D>("Textures/block");

            coinTexture = Content.Load<Texture2D>("Textures/coins");

            truck = Content.Load<Texture2D>("Textures/truck");

            // Clouds come in pairs: each pair shares a texture, a y and a third argument (0.5, 1
            // or 1.5), and the two members start far apart in x.
            cloudList.Add(new Cloud(Content.Load<Texture2D>("Textures/cloud3"), new Vector2(-118, 27), 0.5f));
            cloudList.Add(new Cloud(Content.Load<Texture2D>("Textures/cloud3"), new Vector2(1083, 27), 0.5f));

            cloudList.Add(new Cloud(Content.Load<Texture2D>("Textures/cloud2"), new Vector2(160, 225), 1f));
            cloudList.Add(new Cloud(Content.Load<Texture2D>("Textures/cloud2"), new Vector2(1000, 225), 1f));

            cloudList.Add(new Cloud(Content.Load<Texture2D>("Textures/cloud1"), new Vector2(28, 412), 1.5f));
            cloudList.Add(new Cloud(Content.Load<Texture2D>("Textures/cloud1"), new Vector2(1000, 412), 1.5f));

            SoundCollectCoin = Content.Load<SoundEffect>("Audio/coin");
            SoundShoot = Content.Load<SoundEffect>("Audio/shoot");
            Music = Content.Load<Song>("Audio/walking_flat");
            MediaPlayer.Play(Music);

            font = Content.Load<SpriteFont>("gamefont");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// game-specific content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();

            // Because this is redrawn every frame, Spawn compares the elapsed time against a fresh
            // draw each time. A truck can therefore appear once 10 seconds have passed, and will
            // surely appear once more than 14 have passed.
            platformSpawnRateTime = TimeSpan.FromSeconds(Utils.randy.Next(10, 15));

            // The list updates come first and consume flags set by last frame's collision checks.
            // Spawning and collision checks follow, so any flags they set wait until the next
            // frame.
            UpdateCoinParticles();

            UpdatePlatforms();

            UpdateCoin();

            UpdateEnemySpawnTime();

            UpdateBackground();

            UpdateGround();

            UpdateParticles();

            UpdateBullets();

            UpdateEnemies(gameTime);

            Spawn(gameTime, ref coinSpawnRateTime, ref previousCoinSpawnTime, "coin");

            Spawn(gameTime, ref enemySpawnRateTime, ref previousEnemySpawnTime, "enemy");

            Spawn(gameTime, ref bulletShootRateTime, ref previousBulletShootTime, "bullet");

            Spawn(gameTime, ref platformSpawnRateTime, ref previousPlatformSpawnTime, "truck");

            PlayerCoinCollisionCheck();

            BulletEnemyCollisionCheck();

            PlayerEnemyCollisionCheck();

            PlatformCollisions();

            // Runs after PlatformCollisions so the player sees this frame's onPlatform value.
            player.Update(screenWidth);

            // Runs last so that increments from UpdateEnemies never leave GameSpeed above 50 for a
            // frame.
            LimitGameSpeed();

            base.Update(gameTime);
        }
        #region PUBLIC FUNCTIONS

        void UpdateCoinParticles()
        {
            // RemoveAt followed by i-- keeps the index on the element that slid into the removed
            // slot, so no entry is skipped. The other update loops below use the same pattern.
            for (int i = 0; i < coinParticles.Count; i++)
            {
                coinParticles[i].Update();
                if (coinParticles[i].removeFromWorld)
                {
                    coinParticles.RemoveAt(i);
                    i--;
                }
            }
        }

        void PlatformCollisions()
        {
            // Counts every platform the player overlaps while not moving upward. Any count above
            // zero sets onPlatform, and Player.Update turns that into an upward bounce.
            int onPlatform = 0;
            for (int a = 0; a < platformList.Count; a++)
            {
                var playerCollisionWithTopOfRoof = player.DestRect.Intersects(platformList[a].PlatformRectangle)
                   && player.Velocity.Y >= 0;
                if(playerCollisionWithTopOfRoof)
                {
                    onPlatform++;
                }
            }

            if(onPlatform > 0)
            {
                player.onPlatform = true;
            }
            else
            {
                player.onPlatform = false;
            }
            
        }

        void UpdatePlatforms()
        {
            for (int i = 0; i < platformList.Count; i++)
            {
                platformList[i].Update(GameSpeed);
                if (platformList[i].removeFromWorld)
                {
                    platformList.RemoveAt(i);
                    i--;
                }
            }
        }

        void PlayerCoinCollisionCheck()
        {
            // Flagged coins are removed by UpdateCoin at the start of the next Update, before this
            // check runs again, so each coin adds to Score only once.
            for (int i = 0; i < coinList.Count; i++)
            {
                if (player.DestRect.Intersects(coinList[i].DestRect))
                {
                    coinList[i].removeFromWorld = true;
                    Score++;
                }
            }
        }

        void UpdateCoin()
        {
            for (int i = 0; i < coinList.Count; i++)
            {
                coinList[i].Update(GameSpeed);

                // A flagged coin turns into eight gold particles at its position, is removed, and
                // plays the collect sound. Coins are flagged by PlayerCoinCollisionCheck.
                if (coinList[i].removeFromWorld)
                {
                    int particleSpeed = 2;
                    // The eight bursts use integer arithmetic: particleSpeed * -2 / 2 is -2 and 2 +
                    // particleSpeed / 2 is 3, so the second group all share the same vertical
                    // value.
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * -2, -1 * particleSpeed, 20, new Color(253, 183, 6)));
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * 2, particleSpeed, 20, new Color(253, 183, 6)));
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * -2, particleSpeed, 20, new Color(253, 183, 6)));
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * 3, -1 * particleSpeed, 20, new Color(253, 183, 6)));

                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * -2 / 2, 2 + particleSpeed / 2, 30, new Color(253, 183, 6)));
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * 2 / 2, 2 + particleSpeed / 2, 30, new Color(253, 183, 6)));
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * -2 / 2, 2 + particleSpeed / 2, 30, new Color(253, 183, 6)));
                    particleList.Add(new Particle(block, coinList[i].Position, particleSpeed * 3 / 2, 2 + particleSpeed / 2, 30, new Color(253, 183, 6)));


                    coinList.RemoveAt(i);
                    i--;
                    SoundCollectCoin.Play();
                }
            }
        }

        void UpdateEnemySpawnTime()
        {
            // Worked values: below speed 10 the interval is 3 s. At speed 10 it is 2 s, at 15 it
            // is 3 s, and at the cap of 50 it is 10 s.
            if (GameSpeed < 10)
            {
                enemySpawnRateTime = TimeSpan.FromSeconds(3);
            }
            else
            {
                enemySpawnRateTime = TimeSpan.FromSeconds(0.2 * GameSpeed);
            }
        }

        void UpdateBackground()
        {
            for (int i = 0; i < cloudList.Count; i++)
            {
                cloudList[i].Update(GameSpeed);
            }
        }

        void UpdateGround()
        {
            for (int i = 0; i < groundList.Count; i++)
            {
                groundList[i].Update(GameSpeed);

                // A tile that has left the screen is replaced by a new one at x 1352 (screenWidth
                // + 128). The new tile is added at the end of the list, so this same loop also
                // updates it this frame.
                if (groundList[i].RemoveFromWorld)
                {
                    groundList.RemoveAt(i);
                    i--;
                    groundList.Add(new Ground(groundTexture, new Vector2(screenWidth + 128, 568), 0));
                }
            }
        }

        void UpdateParticles()
        {
            for (int i = 0; i < particleList.Count; i++)
            {
                particleList[i].Update();
                if (particleList[i].removeFromWorld)
                {
                    particleList.RemoveAt(i);
                    i--;
                }
            }
        }

        void Spawn(GameTime gameTime, ref TimeSpan rate, ref TimeSpan previousTime, String type)
        {
            // The test is strictly greater-than. Example: with rate 0.3 s, previous 0.6 s and
            // total 1.0 s, 0.4 > 0.3, so the spawn fires and previous becomes 1.0. A type matching
            // no case still resets previousTime but adds nothing.
            if (gameTime.TotalGameTime - previousTime > rate)
            {
                previousTime = gameTime.TotalGameTime;
                switch (type)
                {
                    case "enemy":
                        enemyList.Add(new Enemy(enemyTexture, new Vector2(screenWidth, 500), gameTime));
                        break;
                    case "coin":
                        // Spawned coins get a random fourth argument from 1 to 3, since the upper
                        // bound of Next is exclusive.
                        coinList.Add(new Coin(coinTexture, new Vector2(screenWidth, 400), Color.White, Utils.randy.Next(1, 4)));
                        break;
                    case "bullet":
                        // Bullets fire automatically every 0.3 s, two per shot, at offsets (50,
                        // 50) and (64, 45) from the player's position.
                        bulletList.Add(new Bullet(block, new Vector2(player.Position.X + 50, player.Position.Y + 50)));
                        bulletList.Add(new Bullet(block, new Vector2(player.Position.X + 64, player.Position.Y + 45)));
                        SoundShoot.Play();
                        break;
                    case "truck":
                        platformList.Add(new Platform(truck, new Vector2(screenWidth, 459)));
                        break;
                }
            }
        }

        void UpdateBullets()
        {
            for (int i = 0; i < bulletList.Count; i++)
            {
                bulletList[i].Update();
                if (bulletList[i].removeFromWorld)
                {
                    bulletList.RemoveAt(i);
                    i--;
                }
            }
        }

        void UpdateEnemies(GameTime gameTime)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].Update(gameTime, GameSpeed);

                // For each enemy flagged this frame: four red particles, two dropped coins at its
                // position, removal, and GameSpeed raised by 1. After a player hit has set
                // GameSpeed to 0, the next frame's removal lifts it to 1.
                if (enemyList[i].removeFromWorld)
                {
                    int particleSpeed = 2;
                    particleList.Add(new Particle(block, enemyList[i].Position, particleSpeed, -1 * particleSpeed, 40, Color.Red));
                    particleList.Add(new Particle(block, enemyList[i].Position, 2 * particleSpeed, particleSpeed, 40, Color.Red));
                    particleList.Add(new Particle(block, enemyList[i].Position, particleSpeed, particleSpeed, 40, Color.Red));
                    particleList.Add(new Particle(block, enemyList[i].Position, 3 * particleSpeed, -1 * particleSpeed, 40, Color.Red));

                    coinList.Add(new Coin(coinTexture, enemyList[i].Position, Color.White, 1));
                    coinList.Add(new Coin(coinTexture, enemyList[i].Position, Color.White, 2));

                    enemyList.RemoveAt(i);
                    i--;

                    GameSpeed += 1f;
                }
            }
        }

        void BulletEnemyCollisionCheck()
        {
            for (int i = 0; i < bulletList.Count; i++)
            {
                // The inner loop does not stop at the first hit. A bullet overlapping two enemies
                // damages both and leaves a burst for each, then UpdateBullets removes it on the
                // next frame.
                for (int j = 0; j < enemyList.Count; j++)
                {
                    if (bulletList[i].BulletRect.Intersects(enemyList[j].EnemyRect))
                    {
                        bulletList[i].removeFromWorld = true;
                        enemyList[j].HP -= 1;
                        // HitTimer is set to 5 on every hit, so repeated hits restart the
                        // countdown rather than extend it.
                        enemyList[j].HitTimer = 5;
                        int particleSpeed = 2;
                        particleList.Add(new Particle(block, bulletList[i].Position, particleSpeed, -1 * particleSpeed, 10, Color.Red));
                        particleList.Add(new Particle(block, bulletList[i].Position, 2 * particleSpeed, particleSpeed, 10, Color.Red));
                        particleList.Add(new Particle(block, bulletList[i].Position, particleSpeed, particleSpeed, 10, Color.Red));
                        particleList.Add(new Particle(block, bulletList[i].Position, 3 * particleSpeed, -1 * particleSpeed, 10, Color.Red));
                    }
                }
            }
        }

        void PlayerEnemyCollisionCheck()
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (player.DestRect.Intersects(enemyList[i].EnemyRect))
                {
                    // The enemy is removed by UpdateEnemies on the next frame, before this check
                    // runs again. The player is pushed back 20 px and given an x velocity of -20,
                    // which Player.ReadInput decays over the following frames.
                    enemyList[i].removeFromWorld = true;
                    player.HitTimer = 5;
                    player.Position.X += -20;
                    player.Velocity.X = -20;
                    this.GameSpeed = 0;
                    // Loses every collected coin: one CoinParticles per point of Score, each with
                    // a random value from -10 to 9. Score then resets to 0.
                    for (int j = 0; j < Score; j++)
                    {
                        coinParticles.Add(new CoinParticles(coinTexture, player.Position, Utils.randy.Next(-10, 10)));
                    }
                    this.Score = 0;
                }
            }
        }

        void LimitGameSpeed()
        {
            if (GameSpeed > 50)
            {
                GameSpeed = 50;
            }
        }
        #endregion

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(194,198,174));

            int DESIGN_WIDTH = 1024;
            int DESIGN_HEIGHT = 768;
            int RENDER_WIDTH = screenWidth;
            int RENDER_HEIGHT = screenHeight;

            // Integer division: 1224 / 1024 is 1 and 768 / 768 is 1, so render_scale is 1 and the
            // transform leaves sizes unchanged.
            var page_width_ratio = RENDER_WIDTH / DESIGN_WIDTH;
            var page_height_ratio = RENDER_HEIGHT / DESIGN_HEIGHT;
            var render_scale = (float)page_height_ratio;

            Matrix globalTransformation = Matrix.CreateScale(render_scale, render_scale, 1);

            // Immediate mode draws in call order, so each list below appears on top of the ones
            // before it. The player and the coin counter are drawn last.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.None, RasterizerState.CullNone, null, globalTransformation);

            for (int i = 0; i < cloudList.Count; i++)
            {
                cloudList[i].Draw(spriteBatch);
            }

            for (int i = 0; i < groundList.Count; i++)
            {
                groundList[i].Draw(spriteBatch);
            }

            for (int i = 0; i < platformList.Count; i++)
            {
                platformList[i].Draw(spriteBatch);
            }

            for (int i = 0; i < bulletList.Count; i++)
            {
                bulletList[i].Draw(spriteBatch);
            }

            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].Draw(spriteBatch);
            }

            for (int i = 0; i < coinParticles.Count; i++)
            {
                coinParticles[i].Draw(spriteBatch);
            }

            for (int i = 0; i < particleList.Count; i++)
            {
                particleList[i].Draw(spriteBatch);
            }

            for (int i = 0; i < coinList.Count; i++)
            {
                coinList[i].Draw(spriteBatch);
            }

            player.Draw(spriteBatch);

            // Drawn inside the same transformed batch, so the counter is scaled like the scene.
            spriteBatch.DrawString(this.font, "Coins: " + Score.ToString(), new Vector2(100, 70), Color.White);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
