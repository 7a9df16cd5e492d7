/*
 * Plays the game's XACT audio. Load builds the engine, wave bank and sound bank and starts the
 * Music and Wind cues. Update keeps the wind cue in step with elementVar.wind and pumps the
 * engine, and the other methods fire one-off cues by name. Load must run before Update or any play
 * method, because those use fields set only there. The engine and banks are static, so every
 * instance shares them and a later Load replaces them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace BowDude
{
    public class SoundEffects : GameComponent
    {
        static private AudioEngine audio;
        static private WaveBank waves;
        static private SoundBank sounds;

        private Cue musicCue;
        private Cue windCue;
        private ElementVar elementVar;
        private MasterState masterState;

        public SoundEffects(Game game, MasterState mMasterState, ElementVar eElementVar)
            : base(game)
        {
            elementVar = eElementVar;
            masterState = mMasterState;
        }

        /// <summary>
        /// loads sounds and creates a cues
        /// </summary>
        public void Load(ContentManager content)
        {
            audio = new AudioEngine("Content\\Sounds\\BowDudeSounds.xgs");
            // Tied to the same engine so the sound bank's cues can find their wave data.
            waves = new WaveBank(audio, "Content\\Sounds\\Wave Bank.xwb");
            sounds = new SoundBank(audio, "Content\\Sounds\\Sound Bank.xsb");

            musicCue = sounds.GetCue("Music");
            windCue = sounds.GetCue("Wind");

            musicCue.Play();
            windCue.Play();
        }

        /// <summary>
        /// updates the cues and music
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Checking IsPaused first means Pause and Resume are called only when the state
            // changes. The test is exact, so any nonzero wind brings the wind sound back.
            if (windCue.IsPaused == false && elementVar.wind == 0f)
            {
                windCue.Pause();
            }
            else if (windCue.IsPaused == true && elementVar.wind != 0f)
            {
                windCue.Resume();
            }

            audio.Update();
        }
        /// <summary>
        /// plays arrow sound effect
        /// </summary>
        public void Arrow01()
        {
            sounds.PlayCue("Arrow01");
        }
        /// <summary>
        /// plays hit sound effect
        /// </summary>
        public void ImpactHuman()
        {
            sounds.PlayCue("ImpactHuman");
        }
        /// <summary>
        /// plays arrow hit wall sound effect
        /// </summary>
        public void ImpactWood()
        {
            sounds.PlayCue("ImpactWood");
        }
        /// <summary>
        /// plays bomb sound effect
        /// </summary>
        public void Explosion()
        {
            sounds.PlayCue("Explosion");
        }
    }
}
