/*
 * Puts the player, enemy, camera, walls, arrows, blood particles, particle emitters and
 * level-state flags back to their starting values. It does this by writing straight into the
 * shared objects passed to the constructor. Nothing is copied, so every other component that holds
 * the same instances sees the reset at once. ResetVars does all the work and can be called again
 * for each replay or new level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BowDude {
    public class Reset : GameComponent { 

        //----------------------------------------------------------------------
        //              Classes
        //----------------------------------------------------------------------
        private MasterState masterState;

        private ElementVar elementVar;

        private Player player;

        /// <summary>
        /// ResetVars always resets exactly 30 arrows and 600 blood particles, so these arrays must
        /// hold at least that many entries or it throws IndexOutOfRangeException. The wall loop
        /// uses the array's length instead.
        /// </summary>
        private Arrows[] arrow;

        private EnemyPlayer enemyPlayer;

        private BloodParticle[] bloodParticle;

        private TextureLoader textureLoader;

        private Walls[] wall;

        private Camera camera;

        private CheckHit checkHit;

        private ParticleEmitter[] particleEmitter;

        //----------------------------------------------------------------------
        //              constructor
        //----------------------------------------------------------------------
        /// <summary>
        /// grab all classes so we can write over there variables 
        /// to reset all variables for new level,
        /// to replay level, or to make a new level.
        /// </summary>
        public Reset(Game game, MasterState mMasterState, Player pPlayer, Arrows[] aArrow, EnemyPlayer eEnemyPlayer, BloodParticle[] bBloodParticle, Camera cCamera, TextureLoader tTextureLoader, Walls[] wWall, ParticleEmitter[] pParticleEmitter, CheckHit cCheckHit, ElementVar eElementVar)
            : base(game) {

            masterState = mMasterState;

            player = pPlayer;

            arrow = aArrow;

            enemyPlayer = eEnemyPlayer;

            bloodParticle = bBloodParticle;

            camera = cCamera;

            textureLoader = tTextureLoader;

            wall = wWall;

            particleEmitter = pParticleEmitter;

            checkHit = cCheckHit;

            elementVar = eElementVar;

        }
        //----------------------------------------------------------------------
        //              ResetVars
        //----------------------------------------------------------------------
        /// <summary>
        /// set all vars to their base varible.
        /// </summary>
        public void ResetVars() {

            // The player starts at x 614 and the enemy at x 2294, so the camera offset reset below
            // must match the player's starting view. Health is set to 0 for both.
            player.position = new Vector2(614, 515);

            player.headPosition = new Vector2(614, 515);

            player.power = 0;

            player.angle = 0;

            player.rotation = 0;

            player.orgin = new Vector2(68, 103);

            player.ArmOrgin = new Vector2(84, 98);

            player.playAnimation = false;

            player.decap = false;

            player.decapVelocity = Vector2.Zero;

            player.animationKey = 0;

            player.time = 0;

            player.animationOffset = new Vector2(0, 0);

            player.animationArmOffset = new Vector2(0, 0);

            player.hp = 0;

            player.invisible = false;

            player.invisibleHead = false;


            enemyPlayer.position = new Vector2(2294, 515);

            enemyPlayer.headPosition = new Vector2(2294, 433);

            enemyPlayer.power = 0;

            enemyPlayer.angle = 0;

            enemyPlayer.rotation = 0;

            enemyPlayer.orgin = new Vector2(68, 103);

            enemyPlayer.ArmOrgin = new Vector2(84, 98);

            enemyPlayer.playAnimation = false;

            enemyPlayer.decap = false;

            enemyPlayer.decapVelocity = Vector2.Zero;

            enemyPlayer.animationKey = 0;

            enemyPlayer.time = 0;

            enemyPlayer.animationOffset = new Vector2(0, 0);

            enemyPlayer.animationArmOffset = new Vector2(0, 0);

            enemyPlayer.hp = 0;

            enemyPlayer.invisible = false;

            enemyPlayer.invisibleHead = false;


            // Clearing the offset, its velocity and the timer stops any camera motion left over
            // from the previous round.
            camera.drawOffset = Vector2.Zero;

            camera.drawOffsetVelocity = Vector2.Zero;

            camera.time = 0;


            checkHit.headShot = false;


            // Every wall comes back alive, unrotated and stopped, with block type 0 and a move
            // distance of 100.
            for (int i = 0; i < wall.Length; i++) {

                wall[i].rotation = 0;

                wall[i].blockType = 0;

                wall[i].alive = true;

                wall[i].speed = 0;

                wall[i].moveDistance = 100;

                wall[i].distanceTraveled = 0;
            }

            for (int i = 0; i < 30; i++) {

                // Arrows return to the same start values a new FireBallParticle has: velocity (16,
                // -15) and position (620, 500). They are marked not alive and not fired.
                arrow[i].velocity = new Vector2(16, -15);

                arrow[i].rotation = 0;

                arrow[i].position = new Vector2(620f, 500f);

                arrow[i].time = 0;

                arrow[i].orgin = new Vector2(128, 128);

                arrow[i].alive = false;

                arrow[i].dead = false;

                arrow[i].fire = false;

                arrow[i].radius = 8;

                arrow[i].sloop = Vector2.Zero;

                arrow[i].invisible = false;
            }

            for (int i = 0; i < 600; i++) {

                bloodParticle[i].alive = false;

                bloodParticle[i].dead = false;

                bloodParticle[i].velocity = new Vector2(0, 0);

                bloodParticle[i].rotation = 0;

                bloodParticle[i].position = new Vector2(0, 0);

                bloodParticle[i].time = 0;

                bloodParticle[i].orgin = new Vector2(64, 64);

                // The texture and blood flag are restored here in case a particle was given
                // something else during play.
                bloodParticle[i].bloodTexture = textureLoader.bloodParticle;

                bloodParticle[i].blood = true;
            }

            // With every emitter flag off and particleToSpawn at 0, no more particles spawn until
            // something turns an emitter on again.
            foreach (ParticleEmitter pe in particleEmitter) {

                pe.bloodExplosionParticleOn = false;

                pe.bloodParticleOn = false;

                pe.particleToSpawn = 0;

                pe.smokeParticleOn = false;

                pe.fireBallParticleOn = false;

                pe.head = false;
            }

            elementVar.expArrows = 0;

            masterState.currentLevelShots = 0;

            // Each reset gives the first turn to the player.
            masterState.whosTurn = (byte)whoseTurn.PLAYER;

            masterState.cinematicOn = false;

            masterState.rest = false;

            // Tips show only on levels 1, 2 and 5, and only while levelProgress has not passed
            // that level. For example, level 2 with progress 2 shows the tip, but with progress 3
            // it does not.
            if (masterState.levelNumber == 1 && masterState.levelProgress <= 1) {

                masterState.tipState = true;

            } else if (masterState.levelNumber == 2 && masterState.levelProgress <= 2) {

                masterState.tipState = true;

            } else if (masterState.levelNumber == 5 && masterState.levelProgress <= 5) {

                masterState.tipState = true;

            } else {
                masterState.tipState = false;
            }
        }
    }
}
