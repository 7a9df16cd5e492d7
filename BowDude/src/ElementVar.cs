/*
 * Holds wind, gravity and the expArrows byte, all of which LevelEditor changes.
 */
namespace BowDude
{
    public class ElementVar
    {
        public float wind = -0.0f;
        public float gravity = 0.00001f;
        public byte expArrows = 0;
    }
}
