/*
 * Plays positional sound effects through a small queue. SoundsPlayerLoad must run first to fill
 * the sound list; several entries may share a name, and Play then picks one of them at random.
 * Play turns the distance and horizontal offset between source and listener into volume and pan,
 * and queues a float array of index, volume, pitch and pan. PlayAllS later plays and empties the
 * queue, scaling each volume by game.allVolume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace jamProject
{
    public static class SoundsPlayer
    {
        public static List<SoundEffectTest> sound = new List<SoundEffectTest>();
        private static List<float[]> queue = new List<float[]>();
        public class SoundEffectTest
        {
            public string named;
            SoundEffect sound;

            public SoundEffectTest(string named, SoundEffect sound)
            {
                this.named = named;
                this.sound = sound;
            }

            /// <summary>
            /// Clamps every argument into the ranges SoundEffect.Play accepts: volume 0 to 1, and
            /// pitch and pan -1 to 1.
            /// </summary>
            public void Play(float volume, float pitch, float pan)
            {
                if (volume > 1) { volume = 1; }
                if (volume < 0) { volume = 0;  }

                if (pitch > 1) { pitch = 1; } else if (pitch < -1) { pitch = -1; }
                if (pan > 1) { pan = 1; }
                if (pan < -1) { pan = -1; }

                sound.Play(volume, pitch, pan);
            }
        }
        public static void SoundsPlayerLoad(Game1 game)
        {
            sound.Add(new SoundEffectTest("bulk", game.Content.Load<SoundEffect>("Sounds/bubble1")));
            sound.Add(new SoundEffectTest("bulk", game.Content.Load<SoundEffect>("Sounds/bubble1")));

            sound.Add(new SoundEffectTest("butilka", game.Content.Load<SoundEffect>("Sounds/garbage3")));
            sound.Add(new SoundEffectTest("syharik", game.Content.Load<SoundEffect>("Sounds/garbage1")));
            sound.Add(new SoundEffectTest("bumaga", game.Content.Load<SoundEffect>("Sounds/garbage2")));
        }
        public static void PlayHeardFromCentre(Game1 game, string named, Vector2 posSound, int rPitch = 0, float volumeF = 1)
        {
            Vector2 cameraPos = new Vector2(683, 384);
            Play(game, named, cameraPos, posSound, rPitch, volumeF);
        }
        public static void Play(Game1 game, string named, Vector2 cameraPos, Vector2 posSound, int rPitch = 0, float volumeF = 1)
        {
            List<int> soundIs = new List<int>();
            // Next excludes its upper bound, so rPitch 3 gives a pitch from -0.3 to 0.2, and
            // rPitch 0 gives 0; a negative rPitch throws.
            float volume = 0, pitch = new Random().Next(-rPitch, rPitch) / 10f;

            float pan = 0;
            float maxDistance = 683;

            // Falloff is linear over the truncated distance: a source 341.5 pixels away plays at
            // (683 - 341) / 683, about 0.5 times volumeF, and a source 683 or more away is
            // skipped.
            volume = (maxDistance - ((int)Vector2.Distance(cameraPos, posSound))) / maxDistance * volumeF;
            // Pan reaches full left or right at half that distance horizontally.
            pan = ((posSound.X - cameraPos.X) / (maxDistance/2));

            if (pan < -1) { pan = -1; } else if (pan > 1) { pan = 1; }
            if (volume > 0)
            {
                for (int i = 0; i < sound.Count(); i++)
                {
                    if (sound[i].named == named)
                    {
                        if (((int)Vector2.Distance(cameraPos, posSound)) <= maxDistance)
                        {
                            soundIs.Add(i);
                        }
                    }
                }
            }
            if (soundIs.Count() > 0)
            {
                int j = new Random().Next(soundIs.Count());
                float[] s = new float[] { soundIs[j], volume, pitch, pan };
                // Once six sounds are waiting, further requests are dropped.
                if (queue.Count() < 6) { queue.Add(s); }
            }
        }
        public static void PlayAllS(Game1 game, GameTime gameTime)
        {
            int count = queue.Count();
            for (int i = 0; i < count; i++)
            {
                if (queue.Count() > 0)
                {
                    float[] s = queue[i];
                    sound[(int)s[0]].Play(game.allVolume * s[1], s[2], s[3]);
                    // Removing at i and stepping i back keeps the index at 0, so entries play in
                    // queue order until the queue is empty.
                    queue.RemoveAt(i); i -= 1;
                }
            }
        }
    }
}
