/*
 * Draws one coloured wave band that scrolls right across the background. The constructor picks a
 * random colour from game.clrsBackgr that differs from the current game.modeClr. Update moves the
 * band 5 pixels per update, scaled by GameSpeed, and pulses a width factor. Draw paints three
 * offset copies, but only while the player's chosen colour is a different one.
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
    public class Wave
    {
        public Texture2D txt;
        public Rectangle rame;
        public Vector2 pos, raznPos;
        public Vector2 origin;
        public Vector2 size;
        public Color clr;

        private float depth, speed;
        float rotation = 0;
        public float clrF = 0;

        public bool newBolls;

        float sizeOth;
        float minusOth;
        MouseState mStatePast;
        public int modeClr;
        public float x = -4000f;

        public Wave(Game1 game, Texture2D txt, int x)
        {
            this.txt = txt;
            rame = new Rectangle(0, 0, txt.Width, txt.Height);
            pos = new Vector2(-1000, 0);
            this.x = x;

            origin = new Vector2(0f, 0f);
            size = new Vector2(1f);
            rotation = MathHelper.Pi * (5f / 6f);

            clr = Color.White;
            depth = 0.89f;

            modeClr = new Random().Next(game.clrsBackgr.Count());

            // Redraws the colour until it differs from the current selection.
            while (modeClr == game.modeClr)
            {
                modeClr = new Random().Next(game.clrsBackgr.Count());
            }

        }
        public void Update(Game1 game) 
        {
            pos.X += 5 * game.GameSpeed;

            // sizeOth swings between 0.75 and 1 in steps of 1/800 at full speed, taking 200
            // updates per sweep. Since it and minusOth both start at 0, the first update clamps it
            // to 0.75 and starts the rise.
            sizeOth += ((1f/800f) * minusOth) * game.GameSpeed;
            if (sizeOth >= 1) { minusOth = -1; sizeOth = 1; } else if (sizeOth <= 3f/4f) { minusOth = 1; sizeOth = 3f/4f; }
        }
        public void Draw(Game1 game, SpriteBatch spriteBatch)
        {
            if (modeClr >= 0) { clr = new Color(game.clrsBackgr[modeClr] * 0.9f, 255); }

            if (modeClr != game.modeClr)
            {
                spriteBatch.Draw(txt, pos, rame, clr * 0.75f, 0, origin, size, SpriteEffects.None, depth);
                // The back copies sit 100 and 250 pixels to the left and are 1.5 times taller.
                // This copy's width is 9/8 times sizeOth squared, which ranges from 0.5625 to 1.
                spriteBatch.Draw(txt, (pos + new Vector2(-100, 0)), rame, clr * 0.75f, 0, origin, new Vector2(size.X * (9f/8) * (sizeOth * sizeOth), size.Y * 1.5f), SpriteEffects.FlipVertically, depth +0.01f);
                spriteBatch.Draw(txt, (pos + new Vector2(-250, 0)), rame, clr * 0.75f, 0, origin, new Vector2(size.X * 1.0525f * (sizeOth), size.Y * 1.5f), SpriteEffects.None, depth + 0.02f);
            }
        }
    }
}
