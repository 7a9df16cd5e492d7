/*
 * Loads every shared texture and the HUD font through a ContentManager and holds them in public
 * fields that other objects read, such as BloodParticle taking its drop and puddle images. Each
 * field stays null until Load runs, so Load has to come before any object copies a texture out.
 * Asset names are paths relative to the content root, with backslash separators.
 */
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using BowDude;

namespace BowDude
{
    public class TextureLoader
    {
        public Texture2D wallBrickTexture;
        public Texture2D wallWoodTexture;
        public Texture2D wallConcreteTexture;

        public Texture2D arrowTexture;
        public Texture2D explosiveArrowTexture;
        public Texture2D arrowFireTexture;

        public Texture2D playerTexture;
        public Texture2D playerArmTexture;

        public Texture2D smokeParticle;
        public Texture2D fireballParticle;
        public Texture2D bloodParticle;
        public Texture2D gutParticle;
        public Texture2D boneParticle;
        public Texture2D bloodpudle;
        public Texture2D blackBackGround;
        public Texture2D meatChunk;
        public Texture2D explosiveMark;

        public SpriteFont HudFont;

        public Texture2D AngleHud;
        public Texture2D Aimmer;
        public Texture2D aButton;

        public Texture2D pivot;
        /// <summary>
        /// ContentManager caches by asset name, so calling Load again returns the same instances
        /// rather than new copies; an asset missing from the content project throws, and the loads
        /// after it do not run.
        /// </summary>
        public void Load(ContentManager content)
        {
            wallBrickTexture = content.Load<Texture2D>("Props\\BowdudeBrickWall");
            wallConcreteTexture = content.Load<Texture2D>("Props\\BowdudeConcreteWall");
            wallWoodTexture = content.Load<Texture2D>("Props\\BowdudeWoodWall");

            arrowTexture = content.Load<Texture2D>("Character\\BowdudeArrow");
            explosiveArrowTexture = content.Load<Texture2D>("Character\\ExplosiveArrow");
            // The fire effect on arrows reuses the FireBall particle image rather than a character
            // asset.
            arrowFireTexture = content.Load<Texture2D>("Particle\\FireBall");

            playerTexture = content.Load<Texture2D>("Character\\BowDudeSpriteSheet1");
            playerArmTexture = content.Load<Texture2D>("Character\\BowDudeSpriteSheetArm2");

            smokeParticle = content.Load<Texture2D>("Particle\\Smoke");
            fireballParticle = content.Load<Texture2D>("Particle\\Explosion");
            bloodParticle = content.Load<Texture2D>("Particle\\BowdudeBloodDrop");
            gutParticle = content.Load<Texture2D>("Particle\\Guts");
            meatChunk = content.Load<Texture2D>("Particle\\MeatChunk");
            boneParticle = content.Load<Texture2D>("Particle\\Bone");
            // BloodParticle swaps to this texture when a blood drop lands and recentres its origin
            // on this image's size.
            bloodpudle = content.Load<Texture2D>("Particle\\BowdudeBloodSpatter");
            explosiveMark = content.Load<Texture2D>("Particle\\ExplosiveMark");

            // The HUD font is a SpriteFont, not a texture, loaded through the same generic call.
            HudFont = content.Load<SpriteFont>("SpriteFont1");

            AngleHud = content.Load<Texture2D>("Character\\AIM_ARROW");
            Aimmer = content.Load<Texture2D>("Character\\PowerBpall");

            blackBackGround = content.Load<Texture2D>("Menus\\black");

            aButton = content.Load<Texture2D>("Icons\\PressA");

            pivot = content.Load<Texture2D>("Props\\Pivot5");

        }

    }
}
