/*
 * Detects and resolves what the current arrow touches during play: the body and head of the
 * character being shot at, a ground line at Y 580, and each wall. CheckhitUpdate is the entry
 * point. It reads masterState for the game state, whose turn it is and which arrow is current, and
 * every method here works on arrow[masterState.currentArrow]. Hits write their results straight
 * into the shared Player, EnemyPlayer, Arrows and ParticleEmitter objects (hp, decap and
 * visibility flags, emitter switches and positions) and play sounds through SoundEffects. Walls of
 * blockType 0 bounce the arrow through boxCollisions3; rotated walls of blockType 2 go through
 * radiusBoxCollisons, which maps the arrow into the wall's unrotated frame and lets boxCollisions4
 * bounce it there and rotate the result back.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace BowDude
{
    /// <summary>
    /// A game component that implements IUpdateable.
    /// </summary>
    public class CheckHit : Microsoft.Xna.Framework.GameComponent
    {
        /// <summary>
        /// Character tested while whosTurn equals whoseTurn.PLAYER; its position anchors the body
        /// and head boxes, and hits change its hp, time, decap, decapVelocity, invisible and
        /// invisibleHead fields.
        /// </summary>
        EnemyPlayer enemyPlayer;
        /// <summary>
        /// Walls tested against the arrow on every update: blockType 0 bounces the arrow, 1 kills
        /// it, and 2 goes through the rotated-box path. backUpCollision indexes wall[0] to wall[9]
        /// directly, so that method needs at least ten entries.
        /// </summary>
        Walls[] wall;
        /// <summary>
        /// Only the element at masterState.currentArrow is read or written by any method in this
        /// class.
        /// </summary>
        Arrows[] arrow;
        /// <summary>
        /// Character tested while whosTurn equals the literal 2; it uses the same box offsets as
        /// enemyPlayer.
        /// </summary>
        Player player;
        /// <summary>
        /// Supplies the game state, the turn, the current arrow index, the multiplayer flag, the
        /// level number and the per-level head-shot record that enemy head hits write to.
        /// </summary>
        MasterState masterState;
        SoundEffects soundEffects;
        /// <summary>
        /// Emitters 0 to 3 are addressed by fixed index, so the array must hold at least four. Each
        /// hit reconfigures particular emitters in place rather than creating new ones, so a later
        /// hit overwrites an earlier hit's settings on the same emitter.
        /// </summary>
        ParticleEmitter[] particleEmitter;

        /// <summary>
        /// Offset from a collision centre to the arrow. radiusCollisons and radiusBoxCollisons
        /// overwrite it each time they run, so because the field is public, readers see whatever
        /// the last of those calls left.
        /// </summary>
        public Vector2 rangeVector;
        /// <summary>
        /// Set to true by any head hit on either character; CheckhitUpdate only ever sets it to
        /// true, so whoever reads it has to clear it between shots.
        /// </summary>
        public bool headShot = false;
        /// <summary>
        /// Loop condition for backUpCollision, which clears it once a pass over the walls finds no
        /// overlap.
        /// </summary>
        bool backUp = false;

        /// <summary>
        /// Keeps references to the caller's objects and arrays rather than copies, so changes made
        /// here to arrows, characters and emitters are seen by every other holder of them.
        /// </summary>
        public CheckHit(Game game, MasterState mMasterState, Arrows[] aArrow, EnemyPlayer eEnemyPlayer, 
                       Walls[] wWall, SoundEffects sSoundEffects, ParticleEmitter[] pParticleEmitter, Player pPlayer)
            : base(game)
        {
            masterState = mMasterState;
            arrow = aArrow;
            enemyPlayer = eEnemyPlayer;
            wall = wWall;
            soundEffects = sSoundEffects;
            particleEmitter = pParticleEmitter;
            player = pPlayer;
        }

        // start off called from BowDude Game
        public void CheckhitUpdate(GameTime gameTime)
        {
            // collision detection for arrow
            if (masterState.masterState == (byte)masterstate.INGAME) // start 1
            {
                // currentArrow indexes the arrow array on every access, so it must stay within the
                // array's range.
                if (!arrow[masterState.currentArrow].dead) // start 2
                {
                        // Body rectangle
                        Rectangle arrowRectangle = new Rectangle(
                        (int)(arrow[masterState.currentArrow].position.X - 2),      // X position 
                        (int)(arrow[masterState.currentArrow].position.Y - 2),      // Y position 
                        4,                                                               // width 
                        4);                                                              // height 

                        // arrows and enemy collision region
                        if (masterState.whosTurn == (byte)whoseTurn.PLAYER) // start 15
                        {
                            // Body box: 32 wide centred on position.X, reaching from 61 above
                            // position.Y to 17 below it. For an enemy at (600, 500) that is X 584
                            // to 616 and Y 439 to 517. It is tested against the 4 by 4 arrow box
                            // centred on the arrow's position.
                            Rectangle enemyPlayerRectangle = new Rectangle(
                            (int)(enemyPlayer.position.X - 16),  // X position 
                            (int)(enemyPlayer.position.Y - 61), // Y position 
                            32,                                  // width 
                            78);                                                       // height 

                            // XNA's Rectangle.Intersects needs a real overlap, so boxes that only
                            // share an edge do not count. The body and head are tested by two
                            // separate ifs, and a hit does not return, so an arrow box straddling
                            // the shared edge at position.Y - 61 runs both blocks in one call. The
                            // ground and wall checks still run afterwards.
                            if (arrowRectangle.Intersects(enemyPlayerRectangle)) // start 3
                            {
                                // Only arrowType 0 and 1 have effects here; a body overlap with
                                // any other type changes nothing.
                                if (arrow[masterState.currentArrow].arrowType == 0) // start 20
                                {
                                    // Marking the arrow dead ends hit testing for it from the next
                                    // update on, because all of this testing sits inside the check
                                    // that dead is false.
                                    arrow[masterState.currentArrow].dead = true;
                                    arrow[masterState.currentArrow].fire = false;
                                    // Emitter 0 sprays blood from the arrow's height but at the
                                    // character's centre X, not at the arrow's X.
                                    particleEmitter[0].bloodParticleOn = true; // turn on blood spawn
                                    particleEmitter[0].particleToSpawn = 100;
                                    particleEmitter[0].position.Y = arrow[masterState.currentArrow].position.Y;
                                    particleEmitter[0].position.X = enemyPlayer.position.X;
                                    // Damage is added to hp: a type 0 body hit takes hp from, for
                                    // example, 20 to 70.
                                    enemyPlayer.hp += 50;
                                    soundEffects.ImpactHuman();
                                } // end 20

                                // Type 1 arrow on the body: the arrow is hidden and killed, the
                                // character is decapitated and made invisible, four emitters fire
                                // together, and hp rises by 101.
                                if (arrow[masterState.currentArrow].arrowType == 1) // start 21
                                {
                                    arrow[masterState.currentArrow].invisible = true;
                                    arrow[masterState.currentArrow].dead = true;
                                    enemyPlayer.decap = true;
                                    // (0, -1) * 8 is (0, -8): the head leaves straight toward
                                    // smaller Y at a fixed strength, whatever direction the arrow
                                    // had. Head shots with a type 0 arrow use the arrow's sloop
                                    // instead.
                                    enemyPlayer.decapVelocity = new Vector2(0,-1) * 8; // direction mulitply by force
                               
                                    #region Particle
                                    {
                                        //particle 1
                                        arrow[masterState.currentArrow].dead = true;
                                        // Emitters 2, 0 and 1 each get an on flag, a time, a spawn
                                        // count, the hit point and a power; emitter 3 gets no time
                                        // or power. Emitter 0 carries blood for a type 0 body hit
                                        // but smoke here.
                                        particleEmitter[2].bloodExplosionParticleOn = true;
                                        particleEmitter[2].time = 500 + 13;
                                        particleEmitter[2].particleToSpawn = 240; // between 0-255
                                        particleEmitter[2].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[2].position.X = enemyPlayer.position.X;
                                        particleEmitter[2].power = 4;
                                        //particle 2
                                        particleEmitter[0].smokeParticleOn = true;
                                        // Emitter 0 gets the same time as emitters 2 and 1, so all
                                        // three are configured alike apart from count and power.
                                        particleEmitter[0].time = 500 + 13;
                                        particleEmitter[0].particleToSpawn = 200; // between 0-255
                                        particleEmitter[0].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[0].position.X = enemyPlayer.position.X;
                                        particleEmitter[0].power = 10f;
                                        //particle 3
                                        particleEmitter[1].fireBallParticleOn = true;
                                        particleEmitter[1].time = 500 + 13;
                                        particleEmitter[1].particleToSpawn = 50; // between 0-255
                                        particleEmitter[1].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[1].position.X = enemyPlayer.position.X;
                                        // Emitter 1 has its fireball flag on and its smoke flag
                                        // off in the same hit.
                                        particleEmitter[1].smoke = false;
                                        particleEmitter[1].power = 3;
                                        //particle 4
                                        particleEmitter[3].bloodParticleOn = true; 
                                        particleEmitter[3].particleToSpawn = 100;
                                        // Emitter 3 is aimed at 90 here, but head shots aim it at
                                        // 270 within 260 to 280, so the most recent hit decides
                                        // its direction.
                                        particleEmitter[3].angle = 90;
                                        particleEmitter[3].position.Y = arrow[masterState.currentArrow].position.Y;
                                        // Emitter 3 sits at the head's X but the arrow's Y. Once
                                        // the arrow is dead, the branch at the end of
                                        // CheckhitUpdate keeps moving this emitter with a
                                        // decapitated head.
                                        particleEmitter[3].position.X =  enemyPlayer.headPosition.X;
                                    }
                                    #endregion
                               
                                    // Adding 101 rather than 50 gives this hit more than twice the
                                    // damage of a type 0 body hit: from 20, hp becomes 121.
                                    enemyPlayer.hp += 101;
                                    // The whole character is flagged invisible here. The type 1
                                    // head shot sets only invisibleHead.
                                    enemyPlayer.invisible = true;
                                    soundEffects.Explosion();
                                } // end 21
                            } // end 3
                            // Head box: same X span as the body box, with Y from position.Y - 103
                            // to position.Y - 61. For the enemy at (600, 500) that is Y 397 to
                            // 439, sitting directly on top of the body box.
                            Rectangle enemyPlayerHeadRectangle = new Rectangle(
                            (int)(enemyPlayer.position.X - 16),  // X position 
                            (int)(enemyPlayer.position.Y - 103), // Y position 
                            32,                                  // width 
                            42);                                 // height (Not a cube)

                            // head shoot testing
                            if (arrowRectangle.Intersects(enemyPlayerHeadRectangle)) // start 13
                            {
                                // A head hit kills the arrow for every arrow type before the type
                                // is even checked.
                                arrow[masterState.currentArrow].dead = true;
                                headShot = true;
                                // enemyPlayer.time is zeroed for every head hit. In the player
                                // branch below, player.time is zeroed only for type 0 arrows.
                                enemyPlayer.time = 0;

                                // Head shots are recorded per level only outside multiplayer.
                                // levelNumber is used 1-based: level 1 writes index 0. It must
                                // therefore run from 1 to the number of entries in levelHeadShots,
                                // or the index is out of range.
                                if (!masterState.multiplayer)
                                    masterState.levelHeadShots[masterState.levelNumber - 1] = true;

                                // Type 0 head shot: the head flies off along the arrow's
                                // direction, emitters 1 and 3 spray blood, and hp is set to 100.
                                if (arrow[masterState.currentArrow].arrowType == 0) // start 26
                                {
                                    arrow[masterState.currentArrow].fire = false;
                                    enemyPlayer.decap = true;
                                    // decapVelocity takes the arrow's sloop vector as it is, so
                                    // the head leaves in the arrow's direction with that vector's
                                    // magnitude.
                                    enemyPlayer.decapVelocity = arrow[masterState.currentArrow].sloop;  // direction mulitply by force

                                    #region Particle
                                    {
                                        //particle 2
                                        particleEmitter[1].angle = 270;
                                        // Emitter 1 is pointed at 270 and limited to the span 260
                                        // to 280, and is placed at the head centre.
                                        particleEmitter[1].angleMaxMin = new Vector2(280, 260);
                                        particleEmitter[1].bloodParticleOn = true;
                                        particleEmitter[1].particleToSpawn = 200;
                                        particleEmitter[1].position.Y = enemyPlayer.headPosition.Y;
                                        particleEmitter[1].position.X = enemyPlayer.headPosition.X;
                                        
                                        //particle 4
                                        particleEmitter[3].bloodParticleOn = true;
                                        particleEmitter[3].particleToSpawn = 100;
                                        // Emitter 3 uses the arrow's Y and the head's X, matching
                                        // where the dead-arrow branch later pins it.
                                        particleEmitter[3].position.Y = arrow[masterState.currentArrow].position.Y;  
                                        particleEmitter[3].position.X =  enemyPlayer.headPosition.X;
                                    }
                                    #endregion
                                    
                                    // hp is assigned, not added, so any earlier value is replaced:
                                    // 70 becomes 100, and 150 drops to 100.
                                    enemyPlayer.hp = 100;

                                    soundEffects.ImpactHuman();
                                } // end 26
                                // Type 1 head shot: the same four emitters as a type 1 body hit,
                                // except that emitter 2 also gets head set and emitter 3 sprays
                                // from the head centre at 260 to 280. Only the head is hidden, and
                                // hp is set to 100 instead of rising by 101.
                                if (arrow[masterState.currentArrow].arrowType == 1) // start 27
                                {
                                    #region Particle
                                    {
                                        //particle 1
                                        particleEmitter[2].head = true;
                                        arrow[masterState.currentArrow].dead = true;
                                        particleEmitter[2].bloodExplosionParticleOn = true;
                                        particleEmitter[2].time = 500 + 13;
                                        particleEmitter[2].particleToSpawn = 240; // between 0-255
                                        particleEmitter[2].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[2].position.X = enemyPlayer.position.X;
                                        particleEmitter[2].power = 4;
                                        //particle 2
                                        particleEmitter[0].smokeParticleOn = true;
                                        particleEmitter[0].time = 500 + 13;
                                        particleEmitter[0].particleToSpawn = 200; // between 0-255
                                        particleEmitter[0].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[0].position.X = enemyPlayer.position.X;
                                        particleEmitter[0].power = 10f;
                                        //particle 3
                                        particleEmitter[1].fireBallParticleOn = true;
                                        particleEmitter[1].time = 500 + 13;
                                        particleEmitter[1].particleToSpawn = 50; // between 0-255
                                        particleEmitter[1].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[1].position.X = enemyPlayer.position.X;
                                        particleEmitter[1].smoke = false;
                                        particleEmitter[1].power = 3;
                                        //particle 4
                                        particleEmitter[3].angle = 270;
                                        particleEmitter[3].angleMaxMin = new Vector2(280, 260);
                                        particleEmitter[3].bloodParticleOn = true;
                                        particleEmitter[3].particleToSpawn = 200;
                                        particleEmitter[3].position.Y = enemyPlayer.headPosition.Y;
                                        particleEmitter[3].position.X = enemyPlayer.headPosition.X;
                                    }
                                    #endregion

                                    // invisibleHead is set instead of the whole-character
                                    // invisible flag that a type 1 body hit uses.
                                    enemyPlayer.invisibleHead = true;
                                    arrow[masterState.currentArrow].invisible = true;
                                    // Both ImpactHuman and Explosion play for this hit, in that
                                    // order.
                                    soundEffects.ImpactHuman();
                                    enemyPlayer.hp = 100;
                                    soundEffects.Explosion();
                                } // end 27
                            }// end 13
                        }// end 15

                        // arrows player collision region 
                        if (masterState.whosTurn == 2) // start 17
                        {
                            // Player body box, with the same 32 by 78 shape and offsets as the
                            // enemy's. This branch is chosen by comparing whosTurn with the
                            // literal 2, not with a whoseTurn value.
                            Rectangle playerRectangle = new Rectangle(
                            (int)(player.position.X - 16),  // X position 
                            (int)(player.position.Y - 61), // Y position 
                            32,                                  // width 
                            78);                                                       // height 

                            // Same strict overlap test as the enemy body. The head test below is
                            // again a separate if, so both can fire in one call.
                            if (arrowRectangle.Intersects(playerRectangle))
                            {
                                // Type 0 body hit on the player, mirroring the enemy case: the
                                // arrow dies, blood comes from emitter 0 at the player's X, and hp
                                // rises by 50.
                                if (arrow[masterState.currentArrow].arrowType == 0) // start 22
                                {
                                    arrow[masterState.currentArrow].dead = true;
                                    arrow[masterState.currentArrow].fire = false;
                                    particleEmitter[0].bloodParticleOn = true; // turn on blood spawn
                                    particleEmitter[0].particleToSpawn = 100;
                                    particleEmitter[0].position.Y = arrow[masterState.currentArrow].position.Y;
                                    particleEmitter[0].position.X = player.position.X;
                                    // From 20, player.hp becomes 70.
                                    player.hp += 50;
                                    soundEffects.ImpactHuman();
                                } // end 22
                                // Type 1 body hit on the player. It makes the same changes as the
                                // enemy case, with the steps in a slightly different order and no
                                // difference in result.
                                if (arrow[masterState.currentArrow].arrowType == 1) // start 23
                                {
                                    arrow[masterState.currentArrow].invisible = true;
                                    player.decap = true;
                                    // Fixed launch of (0, -8), independent of the arrow's
                                    // direction.
                                    player.decapVelocity = new Vector2(0, -1) * 8; // direction mulitply by force
                                    arrow[masterState.currentArrow].dead = true;

                                    #region Particle
                                    {
                                        //particle 1
                                        particleEmitter[2].bloodExplosionParticleOn = true;
                                        particleEmitter[2].time = 500 + 13;
                                        particleEmitter[2].particleToSpawn = 240; // between 0-255
                                        particleEmitter[2].position.Y = arrow[masterState.currentArrow].position.Y;
                                        // All four emitters take their X from the player's centre,
                                        // except emitter 3, which takes the head's X.
                                        particleEmitter[2].position.X = player.position.X;
                                        particleEmitter[2].power = 4;
                                        //particle 2
                                        particleEmitter[0].smokeParticleOn = true;
                                        particleEmitter[0].time = 500 + 13;
                                        particleEmitter[0].particleToSpawn = 200; // between 0-255
                                        particleEmitter[0].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[0].position.X = player.position.X;
                                        particleEmitter[0].power = 10f;
                                        //particle 3
                                        particleEmitter[1].fireBallParticleOn = true;
                                        particleEmitter[1].time = 500 + 13;
                                        particleEmitter[1].particleToSpawn = 50; // between 0-255
                                        particleEmitter[1].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[1].position.X = player.position.X;
                                        particleEmitter[1].smoke = false;
                                        particleEmitter[1].power = 3;
                                        //particle 4
                                        particleEmitter[3].bloodParticleOn = true;
                                        particleEmitter[3].particleToSpawn = 100;
                                        particleEmitter[3].angle = 90;
                                        particleEmitter[3].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[3].position.X = player.headPosition.X;
                                    }
                                    #endregion

                                    // Same +101 as the enemy: from 20 the player's hp becomes 121.
                                    player.hp += 101;
                                    player.invisible = true;
                                    soundEffects.Explosion();
                                } // end 23
                            } // end 4
                            // Player head box: Y from position.Y - 103 to position.Y - 61,
                            // directly above the player's body box.
                            Rectangle playerHeadRectangle = new Rectangle(
                            (int)(player.position.X - 16),  // X position 
                            (int)(player.position.Y - 103), // Y position 
                            32,                                  // width 
                            42);                                                       // height 

                            // head shoot testing
                            if (arrowRectangle.Intersects(playerHeadRectangle)) // start 9
                            {
                                // The arrow dies and headShot is set for any arrow type. Unlike
                                // the enemy branch, nothing is written to levelHeadShots and time
                                // is not reset here.
                                arrow[masterState.currentArrow].dead = true;
                                headShot = true;

                                // Type 0 head shot on the player. player.time is zeroed inside
                                // this branch only, so a type 1 head shot leaves player.time
                                // unchanged.
                                if (arrow[masterState.currentArrow].arrowType == 0) // start 24
                                {
                                    arrow[masterState.currentArrow].fire = false;
                                    player.decap = true;
                                    player.time = 0;
                                    // The head leaves along the arrow's sloop vector, with that
                                    // vector's magnitude.
                                    player.decapVelocity = arrow[masterState.currentArrow].sloop;  // direction mulitply by force
                                    
                                    #region Particle
                                    {
                                        //particle 2
                                        particleEmitter[1].angle = 270;
                                        // Emitter 1 is confined to 260 to 280 around 270 and
                                        // placed at the player's head centre.
                                        particleEmitter[1].angleMaxMin = new Vector2(280, 260);
                                        particleEmitter[1].bloodParticleOn = true;
                                        particleEmitter[1].particleToSpawn = 200;
                                        particleEmitter[1].position.Y = player.headPosition.Y;
                                        particleEmitter[1].position.X = player.headPosition.X;

                                        //particle 4
                                        particleEmitter[3].bloodParticleOn = true;
                                        particleEmitter[3].particleToSpawn = 100;
                                        particleEmitter[3].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[3].position.X = player.headPosition.X;
                                    }
                                    #endregion
                                    
                                    // Assignment, not addition: any previous player.hp becomes
                                    // exactly 100.
                                    player.hp = 100;

                                    soundEffects.ImpactHuman();
                                } // end 24
                                // Type 1 head shot on the player, with the same emitter setup as
                                // the enemy case but positioned from the player.
                                if (arrow[masterState.currentArrow].arrowType == 1) // start 25
                                {
                                    #region Particle
                                    {
                                        //particle 1
                                        particleEmitter[2].head = true;
                                        arrow[masterState.currentArrow].dead = true;
                                        particleEmitter[2].bloodExplosionParticleOn = true;
                                        particleEmitter[2].time = 500 + 13;
                                        particleEmitter[2].particleToSpawn = 240; // between 0-255
                                        particleEmitter[2].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[2].position.X = player.position.X;
                                        particleEmitter[2].power = 4;
                                        //particle 2
                                        particleEmitter[0].smokeParticleOn = true;
                                        particleEmitter[0].time = 500 + 13;
                                        particleEmitter[0].particleToSpawn = 200; // between 0-255
                                        particleEmitter[0].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[0].position.X = player.position.X;
                                        particleEmitter[0].power = 10f;
                                        //particle 3
                                        particleEmitter[1].fireBallParticleOn = true;
                                        particleEmitter[1].time = 500 + 13;
                                        particleEmitter[1].particleToSpawn = 50; // between 0-255
                                        particleEmitter[1].position.Y = arrow[masterState.currentArrow].position.Y;
                                        particleEmitter[1].position.X = player.position.X;
                                        particleEmitter[1].smoke = false;
                                        particleEmitter[1].power = 3;
                                        //particle 4
                                        particleEmitter[3].angle = 270;
                                        particleEmitter[3].angleMaxMin = new Vector2(280, 260);
                                        particleEmitter[3].bloodParticleOn = true;
                                        particleEmitter[3].particleToSpawn = 200;
                                        particleEmitter[3].position.Y = player.headPosition.Y;
                                        particleEmitter[3].position.X = player.headPosition.X;
                                    } 
                                    #endregion

                                    // Only the head is hidden; player.invisible is left as it was.
                                    player.invisibleHead = true;
                                    arrow[masterState.currentArrow].invisible = true;
                                    soundEffects.ImpactHuman();
                                    // hp is set to 100 between the two sounds; ImpactHuman plays
                                    // first, then Explosion.
                                    player.hp = 100;
                                    soundEffects.Explosion();
                                } // end 25
                            } // end 9
                        } // end 17

                        // ground collison
                        if (arrow[masterState.currentArrow].position.Y > 580)  
                        {
                            // Any arrow whose Y passes 580 is stopped and clamped there: an arrow
                            // reaching Y 587 in one step is put back at 580. This runs after the
                            // character tests and before the walls, even if a character hit has
                            // already killed the arrow in this call.
                            arrow[masterState.currentArrow].dead = true;
                            arrow[masterState.currentArrow].fire = false;
                            arrow[masterState.currentArrow].position.Y = 580;
                            // The ground uses the ImpactHuman sound, as spawn-type walls do; the
                            // bouncing walls use ImpactWood.
                            soundEffects.ImpactHuman();
                        }

                        // arrow and walls collision region
                        foreach (Walls i in wall)
                        {
                            // blockType 2 walls skip the axis-aligned test and go straight to
                            // radiusBoxCollisons, which makes its own distance and rotated-frame
                            // checks.
                            if (i.blockType != 2)
                            {
                                // Wall box centred on its position. A wall 40 wide and 20 high at
                                // (300, 400) covers X 280 to 320 and Y 390 to 410; half-sizes with
                                // fractions are truncated by the int cast.
                                Rectangle wallRectangle = new Rectangle(
                                (int)(i.position.X - i.width * 0.5f),  // X position 
                                (int)(i.position.Y - i.height * 0.5f), // Y position 
                                i.width,                              // width 
                                i.height);                            // height  

                                if (arrowRectangle.Intersects(wallRectangle)) // start 6
                                {
                                    // blockType 0: bounce the arrow off the wall.
                                    if (i.blockType == 0) // start 18
                                    {
                            // boxCollisions3 changes the arrow's position and velocity in place,
                            // so the speed check below reads the velocity after the bounce.
                            boxCollisions3(i.width, i.height, i.position, i.speed); // pass off the arrow and wall collion

                            // After the bounce, an arrow moving less than 1 unit per step is
                            // stopped. Example: a velocity of (0.5, 1.2) landing on the smaller-Y
                            // face of a wall with speed 0 becomes (0.45, -0.6), whose length is
                            // about 0.75, so the arrow stops.
                            if (System.Math.Abs(arrow[masterState.currentArrow].velocity.Length()) < 1 )
                                        {
                                            arrow[masterState.currentArrow].dead = true;
                                            arrow[masterState.currentArrow].fire = false;
                                        }
                                    } // end 18

                                    // spaw coliison, delete the arrow
                                    if (i.blockType == 1) // start 19
                                    {
                                        // blockType 1 walls end the arrow on contact, without any
                                        // bounce.
                                        arrow[masterState.currentArrow].dead = true;
                                        arrow[masterState.currentArrow].fire = false;
                                        soundEffects.ImpactHuman();
                                    } // end 19
                                } // end 6
                            } // end 14
                            else { // else 1
                                // The wall's rotation is passed through, so this path can handle
                                // tilted walls.
                                radiusBoxCollisons(i.width, i.height, i.position, i.rotation);
                            } // end 1
                        } // end 5
                } // end 2
                else // start 7
                {
                    // positioning arrows on head
                    if (enemyPlayer.decap)
                    {
                        // The arrow is dead. If a character has lost its head, the arrow and
                        // emitter 3 follow that head's position on every update, so a stuck arrow
                        // and its blood stream move with the flying head. The enemy is checked
                        // first, so if both decap flags are set, only the enemy's head is
                        // followed.
                        arrow[masterState.currentArrow].position.Y = enemyPlayer.headPosition.Y;
                        arrow[masterState.currentArrow].position.X = enemyPlayer.headPosition.X;
                        particleEmitter[3].position.Y = arrow[masterState.currentArrow].position.Y;
                        particleEmitter[3].position.X = enemyPlayer.headPosition.X;
                    }
                    else if (player.decap)
                    {
                        // Same pinning for the player's head, reached only when the enemy is not
                        // decapitated.
                        arrow[masterState.currentArrow].position.Y = player.headPosition.Y;
                        arrow[masterState.currentArrow].position.X = player.headPosition.X;
                        particleEmitter[3].position.Y = arrow[masterState.currentArrow].position.Y;
                        particleEmitter[3].position.X = player.headPosition.X;
                    }
                } // end 7
            } // end 1
        }

        #region Collision Methods
        /// <summary>
        /// Sector test against an axis-aligned block whose centre is given as a Vector3, with Z
        /// used as the second coordinate. The method only marks the arrow dead and never moves it
        /// or changes its velocity. The 360 degrees around the centre are split into five sectors,
        /// and each sector checks whether the arrow's radius reaches past one face of the block.
        /// </summary>
        void hitCollisions(float collisionWidth, float collisionHeight, Vector3 collisionPosition)
        {
            // collsiions detection for corners of a block
            float corneerAngle = 180 / (collisionHeight + collisionWidth) * collisionHeight;
            // corneerAngle = 180 * h / (h + w) is the width of each sector facing a vertical edge,
            // and sideAngle = 180 - corneerAngle is the width of each sector facing a horizontal
            // edge, so the four add to 360. For w 40 and h 20 they are 60 and 120. If h + w is 0,
            // the float division yields NaN and no sector test below passes.
            float sideAngle = 180 - corneerAngle;
            float angle;

            // Adding pi to atan2 of (centre minus arrow) gives the direction from the centre to
            // the arrow, in degrees from 0 to 360. Zero points toward +X and 90 toward +Y: an
            // arrow directly on the +Y side gives atan2 of -90 degrees plus 180, which is 90.
            angle = MathHelper.ToDegrees((float)Math.Atan2(collisionPosition.Z - arrow[masterState.currentArrow].position.Y,
                     collisionPosition.X - arrow[masterState.currentArrow].position.X) + MathHelper.ToRadians(180)); // start 10
            
            // First sector, up to half a corner angle (0 to 30 for w 40 and h 20), with the arrow
            // on the +X side. It tests the arrow's left reach against the block's right edge.
            if (angle < corneerAngle / 2) // start 11
            {
                if (arrow[masterState.currentArrow].position.X -
                arrow[masterState.currentArrow].radius <= collisionPosition.X + collisionWidth / 2) // start 28
                {
                    arrow[masterState.currentArrow].dead = true; 
                }
            } // end 28
            else if (angle < corneerAngle / 2 + sideAngle) // start 29 // else if 1
            {
                // Second sector (30 to 150 in the example), with the arrow on the +Y side. It
                // tests the arrow's top reach against the block's larger-Y edge.
                if (arrow[masterState.currentArrow].position.Y -
                arrow[masterState.currentArrow].radius <= collisionPosition.Z + collisionHeight / 2) // start 31
                {
                   arrow[masterState.currentArrow].dead = true; 
                }
            } // end 31
            else if (angle < corneerAngle * 1.5f + sideAngle) // start 32 // else if 2
            {
                // Third sector (150 to 210 in the example), with the arrow on the -X side. It
                // tests the arrow's right reach against the block's left edge.
                if (arrow[masterState.currentArrow].position.X +
                arrow[masterState.currentArrow].radius >= collisionPosition.X - collisionWidth / 2) // start 33
                {
                    arrow[masterState.currentArrow].dead = true;
                }
            } // end 33
            else if (angle < corneerAngle * 1.5f + sideAngle * 2) // start 34 // else if 3
            {
                // Fourth sector (210 to 330 in the example), with the arrow on the -Y side. It
                // tests the arrow's bottom reach against the block's smaller-Y edge.
                if (arrow[masterState.currentArrow].position.Y +
                arrow[masterState.currentArrow].radius >= collisionPosition.Z - collisionHeight / 2) // start 35
                {
                    arrow[masterState.currentArrow].dead = true;
                }
            } // end 35
            else if (angle < corneerAngle * 2 + sideAngle * 2) // start 36 // else if 4
            {
                // Fifth sector (330 to 360 in the example) wraps back to the +X side and repeats
                // the first sector's test.
                if (arrow[masterState.currentArrow].position.X -
                  arrow[masterState.currentArrow].radius <= collisionPosition.X + collisionWidth / 2) // start 37
                {
                   arrow[masterState.currentArrow].dead = true;
                }
            } // end 37
        } // end 36

        // collision detection for a rectangle and a corner or a block
        void boxCollisions(float collisionWidth, float collisionHeight, Vector2 collisionPosition)
        {
            // collsiions detection for corners of a block
            float corneerAngle = 180 / (collisionHeight + collisionWidth) * collisionHeight;
            // Uses the same five-sector split as hitCollisions, but with a Vector2 centre. Each
            // sector pushes the arrow to exactly its radius outside that face and reverses the
            // matching velocity component. The comparisons are strict here, so an arrow whose edge
            // only touches a face is left alone.
            float sideAngle = 180 - corneerAngle;
            float angle;

            // The result is again the angle from the block centre to the arrow, from 0 to 360
            // degrees, with 90 toward +Y.
            angle = MathHelper.ToDegrees((float)Math.Atan2(collisionPosition.Y - arrow[masterState.currentArrow].position.Y,
                     collisionPosition.X - arrow[masterState.currentArrow].position.X) + MathHelper.ToRadians(180)); // start 10

            if (angle < corneerAngle / 2) // start 11
            {
                // +X side: if the arrow's left edge is inside the right face, it is set to the
                // face plus its radius. Example: centre X 300, width 40, radius 2 puts the arrow
                // at X 322, and its X velocity changes sign.
                if (arrow[masterState.currentArrow].position.X - 
                  arrow[masterState.currentArrow].radius < collisionPosition.X + collisionWidth / 2) // start 28
                {
                    // place in position right on the wall
                    arrow[masterState.currentArrow].position.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;
                    arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;

                    soundEffects.ImpactWood();
                }
            } // end 28
            else if (angle < corneerAngle / 2 + sideAngle) // start 29 // else if 1
            {
                // +Y side: the arrow is moved to centre.Y + h/2 + radius, and its Y velocity is
                // reversed at full strength.
                if (arrow[masterState.currentArrow].position.Y - 
                  arrow[masterState.currentArrow].radius < collisionPosition.Y + collisionHeight / 2) // start 27
                {
                    // place in position right on the wall
                    arrow[masterState.currentArrow].position.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                    arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                    // Vertical bounces zero the arrow's time field; the X bounces in this method
                    // leave it alone.
                    arrow[masterState.currentArrow].time = 0;
                    soundEffects.ImpactWood();
                }
            } // end 31
            else if (angle < corneerAngle * 1.5f + sideAngle) // start 32 // else if 2
            {
                // -X side: the arrow is moved to the left face minus its radius, and its X
                // velocity is reversed.
                if (arrow[masterState.currentArrow].position.X +
                  arrow[masterState.currentArrow].radius > collisionPosition.X - collisionWidth / 2) // start 33
                {
                    // place in position right on the wall
                    arrow[masterState.currentArrow].position.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                    arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                    soundEffects.ImpactWood();
                }
            } // end 33
            else if (angle < corneerAngle * 1.5f + sideAngle * 2) // start 34 // else if 3
            {
                if (arrow[masterState.currentArrow].position.Y +
                  arrow[masterState.currentArrow].radius > collisionPosition.Y - collisionHeight / 2) // start 35
                {
                    // place in position right on the wall
                    arrow[masterState.currentArrow].position.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                    // -Y side: the arrow lands on the smaller-Y face and keeps only half its
                    // vertical speed, reversed: a Y velocity of 6 becomes -3, while the +Y side
                    // reverses at full speed.
                    arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -0.5f;
                    arrow[masterState.currentArrow].time = 0;
                    soundEffects.ImpactWood();
                }
            } // end 35
            else if (angle < corneerAngle * 2 + sideAngle * 2) // start 36 // else if 4
            {
                // The wrap-around +X sector gets the same handling as the first.
                if (arrow[masterState.currentArrow].position.X -
                   arrow[masterState.currentArrow].radius < collisionPosition.X + collisionWidth / 2) // start 37
                {
                    // place in position right on the wall
                    arrow[masterState.currentArrow].position.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                    arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                    soundEffects.ImpactWood();
                }
            } // end 37
        } // end 36

        /// <summary>
        /// Circle push-out: if the arrow lies within 8 + collisionRadius of collisionPosition, it
        /// is moved to exactly that distance along the same direction; velocity is untouched.
        /// Example: radius 10 centred at (100, 100) with the arrow at (110, 100) gives distance 10
        /// &lt; 18, so the arrow moves to (118, 100).
        /// </summary>
        void radiusCollisons(float collisionRadius, Vector2 collisionPosition)
        {
            rangeVector = arrow[masterState.currentArrow].position - collisionPosition;
            if (Math.Abs(rangeVector.Length()) < 8 + collisionRadius)
            {
                arrow[masterState.currentArrow].position = collisionPosition;
                // This needs the arrow off the exact centre; a zero rangeVector has no direction
                // to normalise.
                arrow[masterState.currentArrow].position += Vector2.Normalize(rangeVector) * (8 + collisionRadius);
            }
        }

        /// <summary>
        /// Chooses between a horizontal and a vertical face of an axis-aligned block from the signs
        /// of the arrow's sloop and a slope comparison. It then pushes the arrow just outside that
        /// face and reverses the matching velocity component. sloop.X &gt;= 0 makes the left edge
        /// the candidate vertical face; sloop.Y &gt;= 0 makes the smaller-Y edge the candidate
        /// horizontal face.
        /// </summary>
        void boxCollisions2(float collisionWidth, float collisionHeight, Vector2 collisionPosition)
        {
            // A sloop.X of exactly 0 takes this branch. The division sloop.Y / sloop.X below then
            // gives a float infinity or NaN rather than throwing.
            if (arrow[masterState.currentArrow].sloop.X >= 0)
            {
                if (arrow[masterState.currentArrow].sloop.Y >= 0)
                {
                    // The slope is multiplied by the absolute X of the candidate vertical edge and
                    // compared with the absolute Y of the candidate horizontal edge. Example:
                    // sloop (2, 1) and a block at (300, 400) of 40 by 20 give 0.5 * 280 = 140,
                    // which is <= 390, so the smaller-Y face is chosen.
                    if ((arrow[masterState.currentArrow].sloop.Y / arrow[masterState.currentArrow].sloop.X) *  // sloop of the arrow
                         (collisionPosition.X - collisionWidth * 0.5f) <= (collisionPosition.Y - collisionHeight * 0.5f)) //sloop of the top or bottom of the block
                    {
                        // bottom
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                        // This landing reverses the vertical speed at full strength.
                        arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else
                    {
                        // left
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                        // Vertical-face case: the arrow is set to the left edge minus its radius,
                        // and its X velocity is flipped.
                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
                else
                {
                    // Moving toward smaller Y: the candidate is the larger-Y face, chosen when the
                    // scaled slope reaches at least that edge's Y.
                    if ((arrow[masterState.currentArrow].sloop.Y / arrow[masterState.currentArrow].sloop.X) *  // sloop of the arrow 
                         (collisionPosition.X - collisionWidth * 0.5f) >= (collisionPosition.Y + collisionHeight * 0.5f)) // sloop of the top or bottom of the block
                    {
                        // top
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                        arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else
                    {
                        // left
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
            }
            else
            {
                if (arrow[masterState.currentArrow].sloop.Y >= 0)
                {
                    if ((arrow[masterState.currentArrow].sloop.Y / arrow[masterState.currentArrow].sloop.X) *  // sloop of the arrow
                         (collisionPosition.X + collisionWidth * 0.5f) <= (collisionPosition.Y - collisionHeight * 0.5f)) //sloop of the top or bottom of the block
                    {
                        // bottom
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                        // Only this quadrant halves the vertical speed on a smaller-Y landing; the
                        // sloop.X >= 0 quadrant reverses it at full strength.
                        arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -0.5f;
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else // right
                    {
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                        // Moving toward -X, the vertical-face case places the arrow at the right
                        // edge plus its radius.
                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
                else
                {
                    // Larger-Y face test when moving toward -X and smaller Y; it uses the right
                    // edge's X in the product.
                    if ((arrow[masterState.currentArrow].sloop.Y / arrow[masterState.currentArrow].sloop.X) * // sloop of the arrow
                         (collisionPosition.X + collisionWidth * 0.5f) >= (collisionPosition.Y + collisionHeight * 0.5f)) // sloop of the top or bottom of the block
                    {
                        // top
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                        arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else // right
                    {
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
            }
        }

        /// <summary>
        /// Bounce used for blockType 0 walls. The face is chosen from the arrow's actual step since
        /// last frame (position minus oldPostionX and oldPostionY), while the sign branch still
        /// comes from sloop; if the two disagree in sign, the sloop branch decides which edges are
        /// candidates. speed is the wall's speed field: only a wall with speed 0 damps a landing on
        /// its smaller-Y face.
        /// </summary>
        void boxCollisions3(float collisionWidth, float collisionHeight, Vector2 collisionPosition, float speed)
        {
            //do small sloop collison
            float sloopX, sloopY; 
            float nextPosition, next;

            if (arrow[masterState.currentArrow].sloop.X >= 0)
            {
                // With sloop pointing toward +X and +Y, take the old position (100, 200), the new
                // one (110, 205) and a block centred at (170, 400) of 40 by 20. That gives sloopX
                // 10, sloopY 5 and next = 150 - 100 = 50. Then nextPosition = 100 / 10 * 50 * 5 +
                // 200 = 2700, which is above the smaller-Y edge at 390, so the left face is
                // chosen.
                sloopX = arrow[masterState.currentArrow].position.X - arrow[masterState.currentArrow].oldPostionX;
                sloopY = arrow[masterState.currentArrow].position.Y - arrow[masterState.currentArrow].oldPostionY;
                next = collisionPosition.X - collisionWidth * 0.5f - arrow[masterState.currentArrow].oldPostionX;
                // A zero sloopX makes 100 / sloopX a float infinity, and the product can come out
                // infinite or NaN. NaN fails both comparisons below, so the vertical-face branch
                // is taken.
                nextPosition = (100 / sloopX) * (next) * sloopY + arrow[masterState.currentArrow].oldPostionY;
                   
                if (arrow[masterState.currentArrow].sloop.Y >= 0)
                {
                    if (nextPosition <= (collisionPosition.Y - collisionHeight * 0.5f)) //sloop of the top or bottom of the block
                    {
                        // bottom
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                        // For a wall with speed 0, a landing keeps half the vertical speed and 90
                        // percent of the horizontal: (4, 6) becomes (3.6, -3). A wall with nonzero
                        // speed reflects fully, so (4, 6) becomes (4, -6).
                        if (speed == 0)
                        {
                            arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -0.5f;
                            arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * 0.9f;
                        }
                        else
                        {
                            arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        }

                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else
                    {
                        // left
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                        // Left-face case: the arrow is put one radius left of the wall and its X
                        // velocity is flipped; time is not reset here.
                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
                else
                {
                    // When sloop points toward smaller Y, the larger-Y face is chosen only if the
                    // projection reaches at least that edge; otherwise the left face is.
                    if (nextPosition >= (collisionPosition.Y + collisionHeight * 0.5f)) // sloop of the top or bottom of the block
                    {
                        // top
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                        arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else
                    {
                        // left
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
            }
            else
            {
                // Moving toward -X by sloop: the same step-based projection, now measured to the
                // block's right edge, so next is usually negative.
                sloopX = arrow[masterState.currentArrow].position.X - arrow[masterState.currentArrow].oldPostionX;
                sloopY = arrow[masterState.currentArrow].position.Y - arrow[masterState.currentArrow].oldPostionY;
                next = collisionPosition.X + collisionWidth * 0.5f - arrow[masterState.currentArrow].oldPostionX;
                nextPosition = (100 / sloopX) * (next) * sloopY + arrow[masterState.currentArrow].oldPostionY;

                if (arrow[masterState.currentArrow].sloop.Y >= 0)
                {
                    if (nextPosition <= (collisionPosition.Y - collisionHeight * 0.5f)) //sloop of the top or bottom of the block
                    {
                        // bottom
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                        // The speed-0 damping applies here too, and only on the smaller-Y landing.
                        if (speed == 0)
                        {
                            arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -0.5f;
                            arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * 0.9f;
                        }
                        else
                        {
                            arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        }

                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else // right
                    {
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                        // Right-face case: the arrow is placed at the right edge plus its radius
                        // and its X velocity is flipped.
                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
                else
                {
                    // Larger-Y face test for an arrow moving toward -X and smaller Y by sloop;
                    // there is no speed-based damping in this branch.
                    if (nextPosition >= (collisionPosition.Y + collisionHeight * 0.5f)) // sloop of the top or bottom of the block
                    {
                        // top
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                        arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else // right
                    {
                        // place in position right on the wall
                        arrow[masterState.currentArrow].position.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                        arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                        soundEffects.ImpactWood();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a hit in a rotated wall's own frame. It receives the arrow position and
        /// velocity already rotated by -rotation about the block centre and chooses the face as
        /// boxCollisions3 does, but with no speed damping and with time reset on every branch. It
        /// then rotates both back by +rotation and writes them to the arrow. The Vector2 parameters
        /// are value copies, so the face branches change only these locals until the final
        /// assignments.
        /// </summary>
        void boxCollisions4(float collisionWidth, float collisionHeight, Vector2 collisionPosition, 
            Vector2 newArrowPosition, Vector2 newArrowVelocity, float rotation)
        {
            // The old position is rebuilt as new minus velocity, so sloopX and sloopY below equal
            // newArrowVelocity.X and newArrowVelocity.Y, and nextPosition is 100 / vX * next * vY
            // + oldY.
            Vector2 oldArrowPosition = newArrowPosition - newArrowVelocity;
            float sloopX, sloopY;
            float nextPosition, next;
            Vector2 distance;

            // The sign of the local velocity decides which edges are candidates: the left edge and
            // the smaller-Y edge when the components are >= 0.
            if (newArrowVelocity.X >= 0)
            {
                sloopX = newArrowPosition.X - oldArrowPosition.X;
                sloopY = newArrowPosition.Y - oldArrowPosition.Y;
                next = collisionPosition.X - collisionWidth * 0.5f - oldArrowPosition.X;
                // A zero local X velocity makes this an infinity or NaN; a NaN result sends both
                // comparisons below to their vertical-face branches.
                nextPosition = (100 / sloopX) * (next) * sloopY + oldArrowPosition.Y;

                if (newArrowVelocity.Y >= 0)
                {
                    if (nextPosition <= (collisionPosition.Y - collisionHeight * 0.5f)) //sloop of the top or bottom of the block
                    {
                        // bottom
                        // place in position right on the wall
                        newArrowPosition.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                        // Full reflection on the smaller-Y face, unlike the speed-0 damping in
                        // boxCollisions3.
                        newArrowVelocity.Y = newArrowVelocity.Y * -1;

                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else
                    {
                        // left
                        // place in position right on the wall
                        newArrowPosition.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                        // Only the local copy is flipped here; the arrow's velocity is written at
                        // the end, after rotating back.
                        newArrowVelocity.X = newArrowVelocity.X * -1;

                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                }
                else
                {
                    // Larger-Y face test for a local velocity toward +X and smaller Y.
                    if (nextPosition >= (collisionPosition.Y + collisionHeight * 0.5f)) // sloop of the top or bottom of the block
                    {
                        // top
                        // place in position right on the wall
                        newArrowPosition.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                        newArrowVelocity.Y = newArrowVelocity.Y * -1;

                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else
                    {
                        // left
                        // place in position right on the wall
                        newArrowPosition.X = collisionPosition.X - arrow[masterState.currentArrow].radius - collisionWidth / 2;

                        newArrowVelocity.X = newArrowVelocity.X * -1;

                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                }
            }
            else
            {
                sloopX = newArrowPosition.X - oldArrowPosition.X;
                sloopY = newArrowPosition.Y - oldArrowPosition.Y;
                // Moving toward -X locally, the gap is measured to the block's right edge.
                next = collisionPosition.X + collisionWidth * 0.5f - oldArrowPosition.X;
                nextPosition = (100 / sloopX) * (next) * sloopY + oldArrowPosition.Y;

                if (newArrowVelocity.Y >= 0)
                {
                    if (nextPosition <= (collisionPosition.Y - collisionHeight * 0.5f)) //sloop of the top or bottom of the block
                    {
                        // bottom
                        // place in position right on the wall
                        newArrowPosition.Y = collisionPosition.Y - collisionHeight / 2 - arrow[masterState.currentArrow].radius;

                        newArrowVelocity.Y = newArrowVelocity.Y * -1;
                        
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else // right
                    {
                        // place in position right on the wall
                        newArrowPosition.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                        // Right-face case in the local frame; rotated back below along with the
                        // position.
                        newArrowVelocity.X = newArrowVelocity.X * -1;
                        
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                }
                else
                {
                    if (nextPosition >= (collisionPosition.Y + collisionHeight * 0.5f)) // sloop of the top or bottom of the block
                    {
                        // top
                        // place in position right on the wall
                        newArrowPosition.Y = collisionPosition.Y + arrow[masterState.currentArrow].radius + collisionHeight / 2;

                        newArrowVelocity.Y = newArrowVelocity.Y * -1;
                        
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                    else // right
                    {
                        // place in position right on the wall
                        newArrowPosition.X = collisionPosition.X + collisionWidth / 2 + arrow[masterState.currentArrow].radius;

                        newArrowVelocity.X = newArrowVelocity.X * -1;
                        
                        arrow[masterState.currentArrow].time = 0;
                        soundEffects.ImpactWood();
                    }
                }
            }




            // Rotates the resolved local position back around the centre: the offset to the centre
            // keeps its length and gains +rotation. Example: rotation 90 degrees, centre (200,
            // 200) and local position (200, 190) give a distance of (0, 10). The angle 90 + 90 is
            // 180 degrees, the offset is (-10, 0), and the arrow ends at (210, 200).
            distance = collisionPosition - newArrowPosition;
            float angle2 = ((float)Math.Atan2(distance.Y, distance.X)) + rotation;
            Vector2 arrowOffPrevPosition = new Vector2((float)Math.Cos(angle2), (float)Math.Sin(angle2)) * Math.Abs(distance.Length());
            arrow[masterState.currentArrow].position = arrowOffPrevPosition;
            // Subtracting from the centre turns the rotated offset back into a world position; the
            // line before only holds the offset.
            arrow[masterState.currentArrow].position = collisionPosition - arrow[masterState.currentArrow].position;

            // The velocity keeps its magnitude and has its direction turned by +rotation. A local
            // (0, -3) with rotation 90 degrees has atan2 -90 + 90 = 0, which gives (3, 0).
            float angle = ((float)Math.Atan2(newArrowVelocity.Y, newArrowVelocity.X)) + rotation;
            arrow[masterState.currentArrow].velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * Math.Abs(newArrowVelocity.Length());


        }

         /// <summary>
         /// Uses the same five-sector split as boxCollisions, but only reverses velocity
         /// components; the arrow's position is left where it is. The +Y-side sector flips vertical
         /// speed without a sound, and the -Y-side sector keeps half of it reversed: 6 becomes -3.
         /// </summary>
         void boxCollisions5(float collisionWidth, float collisionHeight, Vector2 collisionPosition)
        {
            // collsiions detection for corners of a block
            float corneerAngle = 180 / (collisionHeight + collisionWidth) * collisionHeight;
            float sideAngle = 180 - corneerAngle;
            float angle;

            // The angle is from the block centre to the arrow, from 0 to 360 degrees, with 90
            // toward +Y.
            angle = MathHelper.ToDegrees((float)Math.Atan2(collisionPosition.Y - arrow[masterState.currentArrow].position.Y,
                     collisionPosition.X - arrow[masterState.currentArrow].position.X) + MathHelper.ToRadians(180)); // start 10

             if (angle < corneerAngle / 2) // start 11
             {
                    arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                    soundEffects.ImpactWood();
             }
             else if (angle < corneerAngle / 2 + sideAngle) // start 29 // else if 1
             {
                    // +Y side: this is the only sector in this method that plays no impact sound.
                    arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -1;
                    arrow[masterState.currentArrow].time = 0;
             }
             else if (angle < corneerAngle * 1.5f + sideAngle) // start 32 // else if 2
             {
                     arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                     soundEffects.ImpactWood();
             }
             else if (angle < corneerAngle * 1.5f + sideAngle * 2) // start 34 // else if 3
             {
                    // -Y side: the landing halves vertical speed and zeroes the arrow's time.
                    arrow[masterState.currentArrow].velocity.Y = arrow[masterState.currentArrow].velocity.Y * -0.5f;
                    arrow[masterState.currentArrow].time = 0;
                    soundEffects.ImpactWood();
             }
             else if (angle < corneerAngle * 2 + sideAngle * 2) // start 36 // else if 4
             {
                    arrow[masterState.currentArrow].velocity.X = arrow[masterState.currentArrow].velocity.X * -1;
                    soundEffects.ImpactWood();
             }
            
        }

        /// <summary>
        /// While backUp is set, each pass moves the arrow back by its last step (position minus
        /// oldPostionX and oldPostionY). It then counts how many of wall[0] to wall[9] overlap
        /// arrowRectangle. When a pass counts none, backUp is cleared and boxCollisions5 bounces
        /// the arrow off wall[index].
        /// </summary>
        void backUpCollision()
        {

            Rectangle arrowRectangle = new Rectangle(
                        (int)(arrow[masterState.currentArrow].position.X - 2),      // X position 
                        (int)(arrow[masterState.currentArrow].position.Y - 2),      // Y position 
                        4,                                                               // width 
                        4);

            // index keeps the last overlapping wall found in any pass, so when several overlap the
            // highest index wins. If none ever overlapped, it stays 0 and wall[0] is used.
            int index = 0;
            byte counter = 0; // trigger 
            Vector2 velocity = new Vector2(arrow[masterState.currentArrow].position.X - arrow[masterState.currentArrow].oldPostionX,
                arrow[masterState.currentArrow].position.Y - arrow[masterState.currentArrow].oldPostionY);
            while (backUp)
            {
                counter = 0;
                arrow[masterState.currentArrow].position -= velocity;

                // The fixed bound of 10 reads wall[0] to wall[9]; a shorter array throws, and
                // walls beyond index 9 are not checked.
                for (int i = 0; i < 10; ++i)
                {
                    Rectangle wallRectangle = new Rectangle(
                        (int)(wall[i].position.X - wall[i].width * 0.5f),  // X position 
                        (int)(wall[i].position.Y - wall[i].height * 0.5f), // Y position 
                        wall[i].width,                              // width 
                        wall[i].height);

                    if (arrowRectangle.Intersects(wallRectangle))
                    {
                        index = i;
                        counter ++;
                    }
                }

                if (counter == 0)
                {
                    backUp = false;
                    boxCollisions5(wall[index].width, wall[index].height, wall[index].position);
                }
            }
        }

        /// <summary>
        /// Handles a wall rotated by rotation about its centre; rotation is in radians, since it is
        /// combined directly with Math.Atan2 results. A distance check rejects far arrows first.
        /// The arrow position is then rotated by -rotation into the wall's unrotated frame and
        /// tested against an axis-aligned box there. On contact, the local position and a local
        /// velocity go to boxCollisions4.
        /// </summary>
        void radiusBoxCollisons(float collisionWidth, float collisionHeight, Vector2 collisionPosition, float rotation)
        {
            Vector2 loopVec = collisionPosition - arrow[masterState.currentArrow].position;
            // rangeVector is overwritten on every call, even when the arrow turns out to be far
            // away.
            rangeVector = arrow[masterState.currentArrow].position - collisionPosition;

            Vector2 boxRangeSize = Vector2.Zero;
            boxRangeSize.X = collisionWidth / 2;
            boxRangeSize.Y = collisionHeight / 2;

            // Only arrows whose centre is nearer than the half-diagonal continue. For w 40 and h
            // 20 that is sqrt(400 + 100), about 22.4. Every point of the wall lies within that
            // circle at any rotation.
            if (Math.Abs(loopVec.Length()) < Math.Abs(boxRangeSize.Length()))
            {
                // Taking rotation off the centre-to-arrow direction turns the arrow's offset into
                // the wall's unrotated frame.
                float angle = ((float)Math.Atan2(loopVec.Y, loopVec.X)) - rotation;

                // One turn is added or removed at most; the sine and cosine below give the same
                // result either way.
                if (angle > MathHelper.ToRadians(360))
                {
                    angle -= MathHelper.ToRadians(360);
                }
                else if (angle < 0)
                {
                    angle += MathHelper.ToRadians(360);
                }

                // The offset keeps its length and only changes direction.
                Vector2 arrowOffNewPosition = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * Math.Abs(loopVec.Length());


                // Example: centre (200, 200), rotation 90 degrees and the arrow at (210, 200) give
                // a loopVec of (-10, 0) at 180 degrees. Minus 90 leaves 90 degrees, so the offset
                // is (0, 10) and the local position is (200, 190).
                arrowOffNewPosition = collisionPosition - arrowOffNewPosition;

                Rectangle newArrowsRectanlge = new Rectangle(
                        (int)(arrowOffNewPosition.X - 2),  // X position 
                        (int)(arrowOffNewPosition.Y - 2), // Y position 
                        4,                              // width 
                        4);

                // This is the wall's box before rotation; float sizes are truncated by the int
                // casts.
                Rectangle collisionRectanlge = new Rectangle(
                    (int)(collisionPosition.X - collisionWidth * 0.5f),  // X position 
                    (int)(collisionPosition.Y - collisionHeight * 0.5f), // Y position 
                    (int)collisionWidth,                              // width 
                    (int)collisionHeight);

                if (newArrowsRectanlge.Intersects(collisionRectanlge)) // start 1
                {
                    // The local velocity takes its direction from the arrow's rotation minus the
                    // wall's rotation and its magnitude from sloop's length, not from sloop's
                    // direction.
                    float arrowOffPrevRotation = arrow[masterState.currentArrow].rotation - rotation;
                    Vector2 prevVelocity = new Vector2(arrow[masterState.currentArrow].sloop.X,
                        arrow[masterState.currentArrow].sloop.Y);

                    Vector2 arrowOffPrevSloop = new Vector2((float)Math.Cos(arrowOffPrevRotation), (float)Math.Sin(arrowOffPrevRotation)) * Math.Abs(prevVelocity.Length());

                    // boxCollisions4 writes arrow.position and arrow.velocity itself; nothing
                    // comes back through a return value.
                    boxCollisions4(collisionWidth, collisionHeight, collisionPosition, arrowOffNewPosition, arrowOffPrevSloop, rotation); // start 1

                }
            }

        }

        #endregion
    } // end 0
}
