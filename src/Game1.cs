/*
 * Runs a 1366 x 768 sea game with one player fish, three opponent fish, twelve bubbles and one
 * wave. Each Update moves every fish, even during the intro. Only once Start is true does it
 * rebuild the cell grid, drain fish inside a wave whose colour mode differs from the sea's, renew
 * bubbles, and replace the wave after it leaves the view. Draw paints the sea in modeClr's colour
 * and layers the sprites by depth beneath the text line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace jamProject
{
    /// <summary>
    /// The sea: the player, its opponents, the bubbles and the waves, and the intro that starts
    /// the game.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;
        public Texture2D txtFish, txtClrChange, txtBolls, txtWave;

        /// <summary>
        /// At 1, each covered frame takes 0.5 hp, so 100 hp lasts 200 frames.
        /// </summary>
        public float GameSpeed = 1;
        /// <summary>
        /// Intro text alpha; Update adds 0.02 a frame up to 1, so from 0 it is full after 50
        /// frames.
        /// </summary>
        public float fClrText = 0;
        public float allVolume = 1;
        public bool Start = false;

        // 10 px cells over the 1366 x 768 view: 10 marks the player, 11 + i marks anti[i].
        public int xGrid = 137, yGrid = 77;
        /// <summary>
        /// Refilled each started frame, with 0 for empty; where bodies overlap the later fish in
        /// the loop wins: anti[2] over anti[1] over anti[0] over the player.
        /// </summary>
        public int[,] grid;

        public Fish pl;
        public Fish[] anti = new Fish[3];
        public List<Bolls> bolls = new List<Bolls>();
        public Wave wave;

        public Color[] clrsBackgr = new Color[] { new Color(24, 92, 160), new Color(16, 136, 124), new Color(72, 56, 150) };
        public Color clrBackgr;
        public int modeClr = 0;

        string[] intro = new string[] { "Click to swim up",
            "Catch the rubbish in the bubbles: each piece is a point",
            "With 10 points, hold and drag to pick the sea's colour: waves of it cannot hurt you" };

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1366;
            graphics.PreferredBackBufferHeight = 768;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
            grid = new int[xGrid, yGrid];
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            txtFish = Content.Load<Texture2D>("fish");
            txtClrChange = Content.Load<Texture2D>("petal");
            txtBolls = Content.Load<Texture2D>("bolls");
            txtWave = Content.Load<Texture2D>("wave");
            font = Content.Load<SpriteFont>("Font");
            SoundsPlayer.SoundsPlayerLoad(this);

            pl = new Fish(txtFish, txtClrChange, new Vector2(683, 618), 0);
            for (int i = 0; i < anti.Length; i++)
            {
                // Opponents step 170 px right and 150 px down: (120, 220), (290, 370), (460, 520).
                anti[i] = new Fish(txtFish, txtClrChange, new Vector2(120 + 170 * i, 220 + 150 * i), i + 1);
            }
            for (int i = 0; i < 12; i++)
            {
                bolls.Add(new Bolls(txtBolls, Vector2.Zero, Vector2.Zero, Vector2.Zero));
            }
            wave = new Wave(this, txtWave, -1000);
        }

        protected override void Update(GameTime gameTime)
        {
            pl.UpdatePlayer(this);
            for (int i = 0; i < anti.Length; i++)
            {
                anti[i].UpdateAnti(this, gameTime, i);
            }
            fClrText = MathHelper.Min(fClrText + 0.02f, 1);

            if (Start)
            {
                // The player is fish 0 and anti[i] fish i + 1, so each marks its cells with 10 + n.
                Fish[] fishes = anti.Prepend(pl).ToArray();
                // Zeroes every cell of the 2D array, so no mark from last frame's positions
                // lingers.
                Array.Clear(grid, 0, grid.Length);
                for (int n = 0; n < fishes.Length; n++)
                {
                    // The body is a 256 px frame drawn at scale 0.75 around pos: 96 px each way.
                    Vector2 p = fishes[n].pos;
                    // The int cast comes before the division, and Max/Min clamp to the grid: X 683
                    // covers cells 587 / 10 = 58 to 779 / 10 = 77, and X 50 gives (int)(-46) / 10
                    // = -4, clamped to 0.
                    for (int x = Math.Max(0, (int)(p.X - 96) / 10); x <= Math.Min(xGrid - 1, (int)(p.X + 96) / 10); x++)
                    {
                        for (int y = Math.Max(0, (int)(p.Y - 96) / 10); y <= Math.Min(yGrid - 1, (int)(p.Y + 96) / 10); y++)
                        {
                            grid[x, y] = 10 + n;
                        }
                    }
                    // A drawn wave drains the fish between its back layer and its front edge.
                    if (wave.modeClr != modeClr && p.X >= wave.pos.X - 250 && p.X <= wave.pos.X + txtWave.Width)
                    {
                        fishes[n].hp -= 0.5f * GameSpeed;
                    }
                }

                // An indexed loop because List<T> bars assigning entries during foreach; a
                // swapped-in bubble first updates next frame.
                for (int i = 0; i < bolls.Count; i++)
                {
                    bolls[i].Update(this);
                    // A bubble is renewed when it flags newBolls or passes 100 px beyond the left
                    // or top edge; right and bottom edges are not checked here.
                    if (bolls[i].newBolls || bolls[i].pos.X < -100 || bolls[i].pos.Y < -100)
                    {
                        bolls[i] = new Bolls(txtBolls, Vector2.Zero, Vector2.Zero, Vector2.Zero);
                    }
                }

                wave.Update(this);
                // Once even its back layer, 250 px behind pos, has left the view, the next wave comes.
                if (wave.pos.X - 250 > 1366) { wave = new Wave(this, txtWave, -1000); }
            }

            SoundsPlayer.PlayAllS(this, gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            clrBackgr = clrsBackgr[modeClr];
            GraphicsDevice.Clear(clrBackgr);
            // BackToFront draws higher depth first: opponents at 0.53, 0.56 and 0.59 sit behind
            // the player at 0.5, and the text at depth 0 covers everything.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            pl.Draw(this, gameTime, spriteBatch, 0.5f);
            pl.DrawChangeClr(this, spriteBatch);
            for (int i = 0; i < anti.Length; i++)
            {
                anti[i].Draw(this, gameTime, spriteBatch, 0.53f + 0.03f * i);
            }
            if (Start)
            {
                foreach (Bolls b in bolls)
                {
                    b.Draw(this, spriteBatch);
                }
            }
            wave.Draw(this, spriteBatch);

            string text = "Score: " + pl.Score;
            float alpha = 1;
            // Before Start, iClick 0 to 2 picks a fading intro line, and from 3 it counts down,
            // e.g. iClick 4 gives "Click 2 more times to start"; after Start the score shows at
            // full alpha.
            if (!Start && pl.iClick < 3) { text = intro[pl.iClick]; alpha = fClrText; }
            else if (!Start) { text = "Click " + (6 - pl.iClick) + " more times to start"; }
            spriteBatch.DrawString(font, text, new Vector2(40, 30), Color.White * alpha, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
