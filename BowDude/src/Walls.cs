/*
 * Models one obstacle block whose behaviour and look depend on blockType. Type 2 spins in place by
 * speed radians per update. Type 0 with a nonzero speed slides up and down. Draw picks the brick,
 * wood or concrete texture by type and draws nothing for a dead block or an unknown type. Other
 * code sets position, speed, blockType and moveDistance directly through public fields.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BowDude
{
    public class Walls : GameComponent
    {
        public int width = 130;
        public int height = 256;
        public Vector2 orgin;
        public Vector2 position = new Vector2(1350, 1000);
        public float rotation = 0f;
        public byte blockType = 0;
        public bool alive = true;
        public float speed = 0;
        public float moveDistance = 128;
        public float distanceTraveled = 0;
        public Vector2 startPosition = new Vector2(1350, 1000);

        private MasterState masterState;

        public Walls(Game game , MasterState mMasterState)
            : base(game)
        {
            // The origin is the block's centre, (65, 128) for the default size. Rotation and
            // position therefore refer to the middle of the block.
            orgin = new Vector2(width / 2, height / 2);
            masterState = mMasterState;
            // This copies the field-initialised default. A position set after construction is not
            // reflected here.
            startPosition = position;
        }

        public override void Update(GameTime gameTime)
        {
            if (blockType == 2)
            {
                rotation += speed;
                // Keeps rotation within 0 to 2π whichever way speed turns.
                if (rotation > MathHelper.ToRadians(360))
                {
                    rotation -= MathHelper.ToRadians(360);
                }
                else if (rotation < 0)
                {
                    rotation += MathHelper.ToRadians(360);
                }
            }
            if (blockType == 0 && speed != 0)
            {
                // distanceTraveled runs between 0 and ±moveDistance. Reaching either end reverses
                // speed before stepping. For example, with speed 2 and moveDistance 128, the first
                // update sees 0, flips to -2 and moves up. At -128 it flips back to +2 and returns
                // to 0, so the block moves up 128 and back, again and again.
                if (Math.Abs(distanceTraveled) >= Math.Abs(moveDistance) || Math.Abs(distanceTraveled) <= 0)
                {
                    speed *= -1;
                    position.Y += speed;
                    distanceTraveled += speed;
                }
                else
                {
                    position.Y += speed;
                    distanceTraveled += speed;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch , Camera cam ,TextureLoader tTextureLoader)
        {
            if (alive)
            {
                if (blockType == 0)
                {
                    spriteBatch.Draw(tTextureLoader.wallBrickTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y + cam.drawOffset.Y), width, height), new Rectangle(0, 0, width, height), Color.White, rotation, orgin, SpriteEffects.None, 0);
                }
                else if (blockType == 1)
                {
                    spriteBatch.Draw(tTextureLoader.wallWoodTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y + cam.drawOffset.Y), width, height), new Rectangle(0, 0, width, height), Color.White, rotation, orgin, SpriteEffects.None, 0);
                }
                else if (blockType == 2)
                {
                    spriteBatch.Draw(tTextureLoader.wallConcreteTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y + cam.drawOffset.Y), width, height), new Rectangle(0, 0, width, height), Color.White, rotation, orgin, SpriteEffects.None, 0);

                    // The pivot marker appears only on a concrete block that is actually spinning.
                    if (speed != 0)
                    {
                        spriteBatch.Draw(tTextureLoader.pivot, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y + cam.drawOffset.Y), 32, 32), null, Color.White, 0f, new Vector2(32f, 32f), SpriteEffects.None, 0f);
                    }
                }
            }
        }
    }
}
