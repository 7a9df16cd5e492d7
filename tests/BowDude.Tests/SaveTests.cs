/*
 * The assembly attribute runs tests one at a time, because each test sets the process-wide
 * XDG_DATA_HOME and Play sets the static trial flag. This test writes a MasterState through
 * Play.WriteSave without starting the game, then reads it into a fresh MasterState through a
 * second LoadSave.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BowDude.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SaveThroughTheStorageDeviceIsReadBackByAFreshLoadSave()
        {
            // A new temporary folder keeps saves made by earlier tests from being read.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            MasterState saved = new MasterState { levelProgress = 7, MultiplayerLevelProgress = 3 };
            // Setting index 0 and index 29 checks both ends of levelShots. The false check on
            // index 4 shows that head shots are not all set.
            saved.levelShots[0] = 4;
            saved.levelShots[29] = 9;
            saved.levelHeadShots[5] = true;
            Play.WriteSave(saved);

            MasterState read = new MasterState();
            new LoadSave(null, read, new Level(), null, null, null, null, null).LoadGame(PlayerIndex.One);

            Assert.Equal(7, read.levelProgress);
            Assert.Equal(3, read.MultiplayerLevelProgress);
            Assert.Equal(4, read.levelShots[0]);
            Assert.Equal(9, read.levelShots[29]);
            Assert.True(read.levelHeadShots[5]);
            Assert.False(read.levelHeadShots[4]);
        }
    }
}
