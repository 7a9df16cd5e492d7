/*
 * Holds one level's settings as public fields with default values: wind, player and enemy
 * positions, a background index, and parallel per-wall arrays of ten entries.
 */
using Microsoft.Xna.Framework;

namespace BowDude
{
    public class Level
    {
        public float wind = -0.0f;
        public Vector2 playerPos = new Vector2(614.0f, 515.0f);
        public Vector2 enemyPos = new Vector2(2394f, 515.0f);
        public byte background = 0;
        /// <summary>
        /// Index i in each wall array describes the same wall, so all six arrays must keep the same
        /// length.
        /// </summary>
        public Vector2[] wallposistions = new Vector2[10];
        public Vector2[] wallsizes = new Vector2[10];
        public float[] wallRotation = new float[10];
        public float[] wallSpeed = new float[10];
        public float[] wallDistance = new float[10];
        public byte[] wallType = new byte[10];
        public byte expArrows = 0;
        public float scale = 0;
        
        public Level()
        {
            
        }
    }
}
