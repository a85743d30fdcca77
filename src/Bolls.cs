/*
 * A drifting sprite that pops and can award score when its cell, or one of the six cells above it
 * or to its left, on the game's 10-pixel grid holds a player value. The constructor fixes its
 * spawn point, scale, draw depth, speed and optional bonus frame. Update, called each tick, eases
 * velocity back to a cruise value, moves the sprite, then scans the grid. A hit credits the player
 * or an anti entry if the bubble has a bonus, sets newBolls and plays sounds. Draw renders the
 * bubble and, when there is a bonus, a half-size bonus frame on top.
 */
using System;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;



namespace jamProject {

    public class Bolls {

        public Texture2D txt;

        public Rectangle rame;

        public Rectangle rameBonus;

        public Vector2 pos;

        public Vector2 origin;

        public Vector2 size;

        public Vector2 velocity;

        public Color clr;

        private float depth;

        private float speed;

        public bool newBolls;

        public bool newBonus;

        private MouseState mStatePast;

        public float clrF = 0;

        public int modeForPl = -1;



        public Bolls(Texture2D txt, Vector2 pos, Vector2 velocity, Vector2 size) {

            Random r = new Random();

            this.txt = txt;

            // A zero position means spawn at x 1400 with a random y in [0, 1152).
            if (pos == Vector2.Zero) this.pos = new Vector2(1400, new Random().Next(1152)); else this.pos = pos;

            rame = new Rectangle(0, 0, 64, 64);

            origin = new Vector2(rame.Width / 2, rame.Height / 2);

            clr = Color.White;

            // A zero size picks a random uniform scale from 0.5 to 2.9 in steps of 0.1.
            if (size == Vector2.Zero) this.size = new Vector2(r.Next(5, 30) / 10f); else this.size = size;

            if (this.size.X >= 1) depth = 0.6f; else depth = 0.4f;

            // The given velocity multiplies the base (-10, -2) component by component: (2, 1)
            // gives (-20, -2).
            if (velocity != Vector2.Zero) this.velocity = new Vector2(-10, -2) * velocity; else this.velocity = new Vector2(-10, -2);

            speed = r.Next(5, 10) / 10f;

            mStatePast = Mouse.GetState();

            // Bonuses are rolled only for randomly sized bubbles with scale 0.75 to 2. r.Next(4)
            // yields 0 to 3, and 0 means no bonus, so about three in four eligible bubbles get
            // one. The bonus frame is the 64-pixel row below the bubble frame, picked by
            // modeForPl.
            if (size.X == 0) if (this.size.X >= 0.75f && this.size.X <= 2) {

                                modeForPl = r.Next(4);

                                if (modeForPl >= 1) {

                                    rameBonus = rame;

                                    rameBonus.Y = 64 * modeForPl;

                                }

                            }

        }



        public void Update(Game1 game) {

            int x, y;

            // Each component moves by 0.1 × GameSpeed toward its cruise value and snaps to it once
            // within 0.25. A push from the constructor therefore fades back to (-10, -2).
            if (velocity.X < -10.25) velocity.X += 0.1f * game.GameSpeed; else if (velocity.X > -9.75) velocity.X -= 0.1f * game.GameSpeed; else velocity.X = -10;

            if (velocity.Y < -2.25) velocity.Y += 0.1f * game.GameSpeed; else if (velocity.Y > -1.75) velocity.Y -= 0.1f * game.GameSpeed; else velocity.Y = -2;

            pos += velocity * speed * game.GameSpeed;

            // The sprite's centre offset, 32 × scale, is added before dividing into 10-pixel
            // cells. For example, pos (500, 300) at scale 1 gives cell (53, 33).
            x = (int)((pos.X + 32 * size.X) / 10);

            y = (int)((pos.Y + 32 * size.X) / 10);

            // Only bubbles of scale 0.75 or more can pop. This scan checks column x, rows y−6
            // through y, so 27 to 33 in the example. Bounds are checked before each grid read.
            if (size.X >= 0.75f)

                for (int i = y - 6; i <= y && !newBolls; i++) {

                    if (x >= 0 && x < game.xGrid && i >= 0 && i < game.yGrid)

                        if (game.grid[x, i] >= 10) {

                            if (modeForPl >= 1) if (game.grid[x, i] == 10) {

                                        // The main player scores only while alive, but the
                                        // rotation flags are set either way.
                                        if (game.pl.hp > 0) game.pl.Score++;

                                        game.pl.rotTime = 2;

                                        game.pl.openRot = true;

                                    } else {

                                        game.anti[game.grid[x, i] - 11].Score++;

                                        game.anti[game.grid[x, i] - 11].rotTime = 2;

                                        game.anti[game.grid[x, i] - 11].openRot = true;

                                    }

                            // The bubble pops here: newBolls ends both scans, so a touch
                            // scores and plays its sounds once.
                            newBolls = true;

                            SoundsPlayer.Play(game, "bulk", new Vector2(683, 384), new Vector2(x * 10, i * 10), 0, 1);

                            if (modeForPl == 1) SoundsPlayer.Play(game, "butilka", new Vector2(683, 384), new Vector2(x * 10, i * 10), 5, 0.25f);

                            if (modeForPl == 2) SoundsPlayer.Play(game, "syharik", new Vector2(683, 384), new Vector2(x * 10, i * 10), 5, 0.25f);

                            if (modeForPl == 3) SoundsPlayer.Play(game, "bumaga", new Vector2(683, 384), new Vector2(x * 10, i * 10), 5, 0.25f);

                        }

                }

            // The second scan checks row y, columns x−6 through x, so 47 to 53 in the example. It
            // is skipped once the first scan has popped the bubble.
            if (size.X >= 0.75f)

                for (int i = x - 6; i <= x && !newBolls; i++) {

                    if (i >= 0 && i < game.xGrid && y >= 0 && y < game.yGrid)

                        if (game.grid[i, y] >= 10) {

                            if (modeForPl >= 1) if (game.grid[i, y] == 10) {

                                        if (game.pl.hp > 0) game.pl.Score++;

                                        game.pl.rotTime = 2;

                                        game.pl.openRot = true;

                                    } else {

                                        game.anti[game.grid[i, y] - 11].Score++;

                                        game.anti[game.grid[i, y] - 11].rotTime = 2;

                                        game.anti[game.grid[i, y] - 11].openRot = true;

                                    }

                            newBolls = true;

                            SoundsPlayer.Play(game, "bulk", new Vector2(683, 384), new Vector2(i * 10, y * 10), 0, 1);

                            if (modeForPl == 1) SoundsPlayer.Play(game, "butilka", new Vector2(683, 384), new Vector2(i * 10, y * 10), 5, 0.25f);

                            if (modeForPl == 2) SoundsPlayer.Play(game, "syharik", new Vector2(683, 384), new Vector2(i * 10, y * 10), 5, 0.25f);

                            if (modeForPl == 3) SoundsPlayer.Play(game, "bumaga", new Vector2(683, 384), new Vector2(i * 10, y * 10), 5, 0.25f);

                        }

                }

        }



        public void Draw(Game1 game, SpriteBatch spriteBatch) {

            // A lerp amount of 0 returns plain white, so the background colour never tints the
            // sprite.
            spriteBatch.Draw(txt, pos, rame, Color.Lerp(Color.White, game.clrBackgr, 0), 0, origin, size, SpriteEffects.None, depth);

            // The bonus frame uses half the bubble's scale and a depth 0.01 lower than the
            // bubble's.
            if (modeForPl >= 1) spriteBatch.Draw(txt, pos, rameBonus, Color.Lerp(Color.White, game.clrBackgr, 0), 0, origin, size * 0.5f, SpriteEffects.None, depth - 0.01f);

        }

    }

}
