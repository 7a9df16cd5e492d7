/*
 * Spawns particle effects by reviving idle particles from pools owned elsewhere. A caller picks an
 * effect by setting one of the On flags and filling in position, particleToSpawn, power and
 * related fields. Each Update then marks pooled particles alive and gives them a position,
 * velocity and look. Blood comes out as a timed stream. An explosion comes out as a burst of
 * blood, guts and bones. Smoke and fireballs come out as full rings. All modes share one spawn
 * counter, timer, angle and power. A mode turns itself off on the first Update that finds the
 * counter at zero or below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace BowDude
{
    public class ParticleEmitter : GameComponent
    {
        /// <summary>
        /// Pools are shared by reference; a particle counts as free when alive is false, and this
        /// class only ever switches particles on.
        /// </summary>
        BloodParticle[] bloodParticle;
        SmokeParticle[] smokeParticle;
        FireBallParticle[] fireBallParticle;

        MasterState masterState;
        TextureLoader textureLoader;

        public Vector2 position = Vector2.Zero;
        public Vector2 velicity = new Vector2(3, 0); //velocity for the particle
        /// <summary>
        /// Milliseconds gathered since the last spawn; each mode compares it with its own delay.
        /// </summary>
        public int time = 0; //keeps track of time
        /// <summary>
        /// Counts down by one per revived particle. Every active mode draws from this one counter.
        /// </summary>
        public int particleToSpawn = 0;

        public bool bloodParticleOn = false;
        public bool bloodExplosionParticleOn = false;
        public bool smokeParticleOn = false;
        public bool fireBallParticleOn = false;

        public bool smoke = true;
        /// <summary>
        /// Angle in degrees; cosine gives x and sine gives y of each launch direction.
        /// </summary>
        public float angle = 0;
        public float power = 1.0f;

        /// <summary>
        /// X is the upper and Y the lower bound for the blood stream's swinging angle.
        /// </summary>
        public Vector2 angleMaxMin = new Vector2(16, -16);
        public float angleOffset = 8;
        /// <summary>
        /// 0 means blood, 1 means guts (or blood for a head), 2 means bones (or meat for a head);
        /// used only by the explosion.
        /// </summary>
        byte bloodType = 0;
        /// <summary>
        /// When true, gut and bone particles in the explosion use the blood and meat textures.
        /// </summary>
        public bool head = false;
        byte guts = 0;
        byte bones = 0;

        public ParticleEmitter(Game game, MasterState mMasterState, BloodParticle[] bBloodParticle, SmokeParticle[] sSmokeParticle, FireBallParticle[] fFireBallParticle, 
            TextureLoader tTextureLoader)
            : base(game)
        {
            masterState = mMasterState;
            bloodParticle = bBloodParticle;
            smokeParticle = sSmokeParticle;
            fireBallParticle = fFireBallParticle;
            textureLoader = tTextureLoader;

        }

        public override void Update(GameTime gameTime)
        {
            if (bloodParticleOn)
            {
                if (particleToSpawn > 0)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // Blood releases at most one particle per Update, and only once more than 16
                    // ms have gathered since the last one.
                    if (time > 16)
                    {
                        foreach (BloodParticle v in bloodParticle)
                        {
                            if (!v.alive)
                            {
                                v.alive = true;
                                v.size = 0.5f;
                                v.position = position;
                                // The bound is checked after stepping, so the angle overshoots
                                // once before turning. Example with offset 8: 0, 8, 16, then 24,
                                // which flips the offset, then 16, 8, 0, −8, −16, −24 and back up.
                                angle += angleOffset;
                                if (angle > angleMaxMin.X || angle < angleMaxMin.Y)
                                {
                                    angleOffset *= -1; //to ensure rotating in two differenct directions
                                }
                                // The unit direction is scaled by 3, so every blood particle
                                // leaves at speed 3 whatever the power is.
                                v.velocity = new Vector2((float)Math.Cos(MathHelper.ToRadians(angle)), (float)Math.Sin(MathHelper.ToRadians(angle))) * 3;
                                particleToSpawn--;
                                time = 0;
                                // Only the first free particle is taken; if none is free, nothing
                                // spawns and the timer keeps growing.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    bloodParticleOn = false;
                }
            }

            if (bloodExplosionParticleOn)
            {
                // Reset to 0 each Update and raised by 0.411 per spawned particle. Gut and bone
                // particles use it as their starting rotation, so they spin to different angles.
                float meatPower = 0;
                if (particleToSpawn > 0)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // Any time gathered counts, so the burst spawns almost every Update.
                    if (time > 0)
                    {
                        // Up to 60 particles per Update, one per pass, since each pass breaks
                        // after its first regular spawn.
                        for (int p = 0; p < 60 && particleToSpawn > 0; p++)
                        {
                            foreach (BloodParticle v in bloodParticle)
                            {
                                ///sets baloonish mark for backgrouned
                                if (p == 0 && particleToSpawn == 120 && !v.alive)
                                {
                                    // This mark is taken only on the first pass of a burst that
                                    // starts at exactly 120. Because this branch does not break,
                                    // the same scan goes on to fill the next free particle as a
                                    // normal one. For example, 120 drops to 118 on the first pass.
                                    v.bloodTexture = textureLoader.explosiveMark;
                                    v.orgin = new Vector2(v.bloodTexture.Width / 2, v.bloodTexture.Height / 2);
                                    v.alive = true;
                                    v.dead = true;
                                    v.size = 1.0f;
                                    v.position = new Vector2(position.X, 585);
                                    v.rotation = 0;
                                    particleToSpawn--;
                                }
                                else if (!v.alive)
                                {
                                    // Blood pieces fan out 7 degrees apart and are drawn rotated
                                    // to their travel angle.
                                    if (bloodType == 0)
                                    {
                                        v.bloodTexture = textureLoader.bloodParticle;
                                        v.orgin = new Vector2(v.bloodTexture.Width / 2, v.bloodTexture.Height / 2);
                                        v.blood = true;
                                        v.size = 0.5f;
                                        angle += 7;
                                        v.rotation = MathHelper.ToRadians(angle);
                                    }
                                    else if (bloodType == 1)
                                    {
                                        // After 15 guts the mode switches to type 2 and this
                                        // slot is left for the next one, which gets a bone.
                                        if (guts == 15)
                                        { bloodType = 2; continue; }
                                        else
                                        {
                                            // The continue in the 15-guts case skips only this
                                            // free slot; the scan moves on to the next particle
                                            // with the new type.
                                            if (head) { v.bloodTexture = textureLoader.bloodParticle; v.blood = true; }
                                            else { v.bloodTexture = textureLoader.gutParticle; v.blood = false; }
                                            v.orgin = new Vector2(v.bloodTexture.Width / 2, v.bloodTexture.Height / 2);
                                            v.size = 0.2f;
                                            angle += 24;
                                            v.rotation = meatPower;
                                            guts++;
                                        }
                                    }
                                    else if (bloodType == 2)
                                    {
                                        // After 15 bones the type goes back to blood, and this
                                        // slot is skipped the same way.
                                        if (bones == 15)
                                        { bloodType = 0; continue; }
                                        else
                                        {
                                            if (head) { v.bloodTexture = textureLoader.meatChunk; }
                                            else { v.bloodTexture = textureLoader.boneParticle; }
                                            v.orgin = new Vector2(v.bloodTexture.Width / 2, v.bloodTexture.Height / 2);
                                            v.blood = false;
                                            v.size = 0.2f;
                                            angle += 24;
                                            v.rotation = meatPower;
                                            bones++;
                                        }
                                    }
                                    // Shared tail for all three types: switch the particle on,
                                    // place it at the emitter and launch it.
                                    meatPower += 0.411f;
                                    v.alive = true;
                                    v.position = position;
                                    // Horizontal speed is 1.5 times power and vertical speed is
                                    // power, so the spray is wider than it is tall.
                                    v.velocity = new Vector2((float)Math.Cos(MathHelper.ToRadians(angle)) * (power * 1.5f), (float)Math.Sin(MathHelper.ToRadians(angle)) * power);
                                    particleToSpawn--;
                                    time = 0;
                                    break;
                                }
                            }
                            // The type depends on how many remain. Below 30 it becomes guts and
                            // below 15 bones, so a burst ends with about 15 guts and then the rest
                            // as bones. The second test comes last, so it wins below 15.
                            if (particleToSpawn < 30)
                            {
                                bloodType = 1;
                            }
                            if (particleToSpawn < 15)
                            {
                                bloodType = 2;
                            }
                            // The loop stops once the count reaches zero, so the counters reset
                            // here for the next burst.
                            if (particleToSpawn == 0)
                            {
                                // The counters reset only when the burst runs out inside this
                                // loop.
                                bones = 0;
                                guts = 0;
                            }
                        }

                        // The angle restarts at 0 after each Update's pass, so each Update's fan
                        // begins from the same direction.
                        angle = 0;
                    }
                    // Power drops by 0.5 on every Update that still has particles left, so later
                    // waves fly slower.
                    power -= 0.5f;
                }
                else
                {
                    // Resetting to 0 makes the next explosion start with blood.
                    bloodType = 0;
                    bloodExplosionParticleOn = false;
                }
            }

            if (smokeParticleOn)
            {
                if (particleToSpawn > 0)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // Smoke waits over 160 ms between rings.
                    if (time > 160)
                    {
                        // 16 steps of 22.5 degrees make exactly 360, so each ring is evenly spread
                        // and the angle ends where it began. The loop does not check the counter,
                        // so it can go below zero; the > 0 test still treats that as done.
                        for (int s = 0; s < 16; s++)
                        {
                            foreach (SmokeParticle v in smokeParticle)
                            {
                                if (!v.alive)
                                {
                                    v.alive = true;
                                    v.position = position;
                                    angle += 22.5f;
                                    v.rotation = MathHelper.ToRadians(angle);
                                    // Speed equals the current power, and power falls by 1 after
                                    // each ring. For example, power 3 gives rings at speeds 3, 2,
                                    // 1 and then 0.
                                    v.velocity = new Vector2((float)Math.Cos(MathHelper.ToRadians(angle)), (float)Math.Sin(MathHelper.ToRadians(angle))) * power;
                                    particleToSpawn--;
                                    time = 0;
                                    break;

                                }
                            }
                            time = 0;
                        }
                        power -= 1;
                    }
                }
                else
                {
                    smokeParticleOn = false;
                }
            }

            if (fireBallParticleOn)
            {
                if (particleToSpawn > 0)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // Fireballs use the same 160 ms ring timing as smoke.
                    if (time > 160)
                    {
                        // Same 16-step, 360-degree ring as smoke, drawn from the fireball pool.
                        for (int f = 0; f < 16; f++)
                        {
                            foreach (FireBallParticle v in fireBallParticle)
                            {
                                if (!v.alive)
                                {
                                    v.alive = true;
                                    v.position = position;
                                    angle += 22.5f;
                                    v.rotation = MathHelper.ToRadians(angle);
                                    v.velocity = new Vector2((float)Math.Cos(MathHelper.ToRadians(angle)), (float)Math.Sin(MathHelper.ToRadians(angle))) * power;
                                    particleToSpawn--;
                                    time = 0;
                                    break;

                                }
                            }
                            time = 0;
                        }
                        // Each later fireball ring travels 1 unit slower than the one before.
                        power -= 1;
                    }
                }
                else
                {
                    fireBallParticleOn = false;
                }
            }
        }
    }
}
