/*
 * Each test checks one game rule by scripting a level through Play and asserting on the state left
 * once the script ends. Run also fails if any Until never holds within the frame limit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BowDude.Tests
{
    /// <summary>The rules that the jobs rest on, through the running game.</summary>
    public class RuleTests
    {
        /// <summary>
        /// expArrows is set to 1 just before the shot, so this arrow is explosive. A body hit must
        /// leave hp at 101 and set decap, without recording a head shot.
        /// </summary>
        [Fact]
        public void AnExplosiveArrowInTheBodyAddsAHundredAndOne()
        {
            using Play play = new Play();
            play.ToMenu().Press(Buttons.A).ToLevel().Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                .Press(Buttons.B).Stick(new Vector2(-1, 0), 110).Do(() => play.Get<ElementVar>("elementVar").expArrows = 1).Fire().Run();

            Assert.Equal(101, play.Get<EnemyPlayer>("enemyPlayer").hp);
            Assert.True(play.Get<EnemyPlayer>("enemyPlayer").decap);
            Assert.False(play.State.levelHeadShots[0]);
        }

        /// <summary>
        /// On level 2, the arrow must stop left of the first wall with no rightward speed, and the
        /// enemy must take no damage.
        /// </summary>
        [Fact]
        public void AWallTurnsTheArrowBack()
        {
            using Play play = new Play(2);
            Walls wall = play.Get<Walls[]>("wall")[0];
            play.ToMenu().Press(Buttons.A).Press(Buttons.DPadRight).Until(s => s.levelNumber == 2).ToLevel()
                .Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                .Press(Buttons.B).Stick(new Vector2(-1, 0), 110).Fire().Run();

            Assert.True(play.Arrow.position.X < wall.position.X);
            Assert.True(play.Arrow.velocity.X <= 0);
            Assert.Equal(0, play.Get<EnemyPlayer>("enemyPlayer").hp);
        }

        /// <summary>
        /// Progress 40 is above both caps, so only the game's own limits stop the selection. From
        /// 29, two DPadRight presses must hold at 30. In two-player mode, from 9, two presses must
        /// hold at 10.
        /// </summary>
        [Fact]
        public void LevelSelectStopsAtThirtyAndAtTenInTwoPlayer()
        {
            using Play play = new Play(40, 40, paid: true);
            play.ToMenu().Press(Buttons.A).Do(() => play.State.levelNumber = 29).Press(Buttons.DPadRight).Press(Buttons.DPadRight)
                .Until(s => s.levelNumber == 30).Press(Buttons.B).Press(Buttons.DPadDown).Press(Buttons.A)
                .Until(s => s.multiplayer).Do(() => play.State.MultiplayerLevel = 9).Press(Buttons.DPadRight).Press(Buttons.DPadRight)
                .Until(s => s.MultiplayerLevel == 10).Wait(5).Run();

            Assert.Equal(10, play.State.MultiplayerLevel);
        }

        /// <summary>
        /// The Until confirms that the saved progress of 5 is loaded. B on the main menu must then
        /// reset both progress values to 1 and return to the title, looking for a controller.
        /// </summary>
        [Fact]
        public void BOnTheMainMenuDeletesProgressAndGoesBackToTheTitle()
        {
            using Play play = new Play(5, 3);
            play.ToMenu().Until(s => s.levelProgress == 5).Press(Buttons.B)
                .Until(s => s.masterState0 == (byte)masterstate0.FINTROSCREEN && s.findControler).Run();

            Assert.Equal(1, play.State.levelProgress);
            Assert.Equal(1, play.State.MultiplayerLevelProgress);
        }
    }
}
