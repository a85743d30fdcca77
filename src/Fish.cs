/*
 * Drives one fish: the player version reacts to the mouse, and the others drift in timed hops.
 * Each click gives the player an upward impulse that decays over the next updates, while a steady
 * sink pulls it down. Holding the button once Score reaches 10 slows game.GameSpeed and records a
 * drag angle, which DrawChangeClr turns into game.modeClr. UpdatePlayer charges 10 Score after the
 * button is up if game.modeClr differs from its value at the click. Draw advances the sprite-sheet
 * frame by GameSpeed, so slowed time also slows the animation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Linq;

namespace jamProject
{
    /// <summary>
    /// One fish sprite, used both for the player (number 0) and for the drifting fish; the player
    /// also owns the slow-time colour picker.
    /// </summary>
    public class Fish
    {
        public Texture2D txt;
        public Texture2D txtClrChange;
        public Rectangle rame;
        public Rectangle rameEye;
        public Vector2 pos;
        public Vector2 origin;
        public Vector2 velocity;
        public float rotationCursor;
        public float rotation = 0;
        public Color clr;

        /// <summary>
        /// Tints for non-player fish; the constructor picks one of these at random and applies it
        /// with alpha 200.
        /// </summary>
        public Color[] clrs = new Color[] { new Color(139, 34, 252), new Color(255, 137, 0), new Color(222, 4, 41), new Color(48, 101, 209), new Color(3, 222, 102) };
        public float rotTime;
        public float clrF = 0;
        float jump = 0;
        float speed = 0;
        float sinkScale = 1;

        public float hp = 100;
        public int iClick = 0;
        public int Score = 0;

        float cadr = 0;
        float sizeEye = 0;
        float changeCadr;

        public bool openRot = false;
        MouseState mStatePast;
        Vector2 startCursor;
        Vector2 posM;

        int number = 0;

        int oldMode = 0;
        int newMode;

        public Fish(Texture2D txt, Texture2D txtClrChange, Vector2 pos, int number)
        {
            this.txt = txt;
            this.txtClrChange = txtClrChange;
            this.pos = pos;
            rame = new Rectangle(0, 0, 256, 256);
            origin = new Vector2(rame.Width / 2, rame.Height / 2);
            clr = Color.White;

            rotation = 5.75958653f;

            mStatePast = Mouse.GetState();
            this.number = number;

            int mode = new Random().Next(5);

            // Only the player gets the eye overlay, taken from the sheet row at Y 512; every other
            // fish gets a random tint instead.
            if (number == 0) 
            { 
                rameEye = rame;
                rameEye.Y = 512;
            }
            else
            {
                clr = new Color(clrs[mode], 200);
            }
        }
        public void UpdatePlayer(Game1 game)
        {
            // The click impulse decays by a factor of four each update: 9/16 lifts the fish 42.19
            // pixels on the click update, then 10.55, then 2.64, and so on.
            if (speed > 0 ) { speed /= 4f; }
            sinkScale = 1;

            if (iClick > 5) { game.Start = true; }

            if (hp > 0)
            {
                // A press counts only on the rising edge against mStatePast, so holding the button
                // registers once.
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && mStatePast.LeftButton != ButtonState.Pressed)
                {
                    if (pos.Y > 0 ) { speed = 9f / 16f; }
                    startCursor = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);
                    // The first three clicks count only after game.fClrText has reached 1, and
                    // each one resets it; from the third on every click counts, and more than five
                    // sets game.Start.
                    if (game.fClrText >= 1 && iClick < 3) 
                    { 
                        iClick += 1;
                        game.fClrText = 0;
                    }
                    else if (iClick >=3) { iClick += 1; }

                    // Kept so the release branch can tell whether the drag picked a different
                    // colour.
                    oldMode = game.modeClr;
                }
            }
            else
            {
                if (pos.Y > 40)
                {
                    pos.Y -= 5;
                }
            }

            if (rotTime > 0) { rotTime -= 0.05f; } else { openRot = false; }

            // Holding with at least 10 Score halves the sink and cuts GameSpeed by 0.015 per
            // update down to 0.2; starting from 1, that takes about 54 updates.
            if (Mouse.GetState().LeftButton == ButtonState.Pressed && Score >= 10 && hp > 0)
            {
                sinkScale = 0.5f;
                if (game.GameSpeed > 0.2f) { game.GameSpeed -= 0.015f; } else { game.GameSpeed = 0.2f; }
                posM = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);

                // The angle points from the cursor back to the press point, in the range -π to π.
                // cadr is pinned at 7 because Draw does not advance it while openRot is set.
                rotationCursor = (float)Math.Atan2(startCursor.Y - posM.Y, startCursor.X - posM.X);
                openRot = true;
                cadr = 7;
            }
            else
            {
                // Recovery runs at 0.02 per update, so GameSpeed climbs from 0.2 back to 1 in 40
                // updates.
                if (game.GameSpeed < 1f) { game.GameSpeed += 0.02f; } else { game.GameSpeed = 1f; }
                if (Score >= 10)
                {
                    if (game.modeClr != oldMode)
                    {
                        // Charged only once, because oldMode is updated straight after.
                        Score -= 10;
                        oldMode = game.modeClr;
                    }
                }
            }

            pos.Y -= (75 * speed);

            if (pos.X < 683)
            {
                pos.X += 0.5f;
            }
            if (pos.Y < 618)
            {
                // The sink of 75/37, about 2.03 pixels per update, is scaled by sinkScale and
                // GameSpeed, and it stops at Y 618.
                pos.Y += (75f/37f) * sinkScale * game.GameSpeed;
            }


            // Must stay last so the next update compares against this update's button state.
            mStatePast = Mouse.GetState();
        }
        public void UpdateAnti(Game1 game, GameTime gameTime, int i)
        {
            if (game.Start)
            {
                if (rotTime > 0) { rotTime -= 0.05f; } else { openRot = false; }

                // The hop timer counts down in game seconds scaled by GameSpeed, so slowed time
                // stretches the wait.
                if (jump > 0) { jump -= (float)gameTime.ElapsedGameTime.TotalSeconds * game.GameSpeed; }

                if (jump <= 0)
                {
                    pos.X += 1.75f;
                    // Seeding with i gives each index the same draw on every hop: Next(20,30)/1600
                    // lies between 0.0125 and 0.018 at speed 1.
                    jump = (new Random(i).Next(20,30))/1600f * game.GameSpeed;
                }
                else if (jump > 0.1f)
                {
                    pos.X -= 1.5f * game.GameSpeed;
                }

                if (hp <= 0)
                {
                    if (pos.Y > 40)
                    {
                        pos.Y -= 5;
                    }
                }
            }

        }
        public void DrawChangeClr(Game1 game, SpriteBatch spriteBatch)
        {
            Vector2 posC = pos + new Vector2(86, -66);
            float scale = 1 - game.GameSpeed;

            // The picker shows only while GameSpeed is 0.35 or lower.
            if (scale < 65/100f) { scale = 0; } 
            else
            {
                // Shifting by π maps the angle into 0 to 2π before sectors pick the mode. For
                // example, dragging straight down gives atan2(-d, 0) = -π/2, so rotM is π/2 and
                // the mode is 1.
                float rotM = rotationCursor + MathHelper.Pi;
                if (rotM >= 0 && rotM < MathHelper.Pi / 3) { game.modeClr = 0; }
                else if (rotM< MathHelper.Pi) { game.modeClr = 1; }
                else if (rotM < (5*MathHelper.Pi)/3) { game.modeClr = 2; }
                else { game.modeClr = 0; }
            }

            for (int i = 0; i < game.clrsBackgr.Count(); i++)
            {
                float scaleCl = scale * 60/100f;
                // Each colour is drawn as an arm rotated 2π/3 per index around a pivot 7 pixels
                // into the texture; the selected arm is 25% longer.
                if (i == game.modeClr) { scaleCl *= 1.25f; }
                spriteBatch.Draw(txtClrChange, posC, new Rectangle(0, 0, txtClrChange.Width, txtClrChange.Height),
                        game.clrsBackgr[i] * scale, (MathHelper.TwoPi / 3) * i, new Vector2(7, txtClrChange.Height / 2), scaleCl, SpriteEffects.None, 0.900f);
            }
        }
        public void Draw(Game1 game, GameTime gameTime, SpriteBatch spriteBatch, float depth)
        {
            if (!openRot)
            {
                // At GameSpeed 1 the counter gains 0.75 per draw, reaching 12 after 16 draws and
                // resetting on the next.
                if (cadr < 12) { cadr += 0.75f * game.GameSpeed; } else { cadr = 0; }
            }
            rame.X = ((int)cadr) * 256;

            if (!openRot) { 
                rame.Y = 0;
                if (sizeEye < 1) { sizeEye += 0.1f; } else { sizeEye = 1; }
            }
            else { rame.Y = 256; rame.X = 256;  }

            int i = (int)cadr;
            // Eye frames only go up to column 7, so counter values from 8 to 12 reuse the last eye
            // frame.
            if (i >= 8) { i = 7; }

            SpriteEffects spr = SpriteEffects.None;
            if (hp <= 0) { spr = SpriteEffects.FlipVertically; }

            // The eye overlay appears only at 10 Score or more, scaled by sizeEye and drawn at a
            // depth 0.01 below the body's.
            if (Score >= 10)
            {
                rameEye.X = i * 256;
                spriteBatch.Draw(txt, pos, rameEye, Color.White, 0, origin, 0.75f * sizeEye, spr, depth - 0.01f);
            }
            spriteBatch.Draw(txt, pos, rame, clr, 0, origin, 0.75f, spr, depth);
        }
    }
}
