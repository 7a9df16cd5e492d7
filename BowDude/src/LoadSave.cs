/*
 * Connects the game's shared objects to XNA storage and the content pipeline. LoadLevel loads a
 * Level asset chosen by level number and copies its settings into the player, enemy, walls, camera
 * and ElementVar objects given to the constructor. LoadGame opens the storage device selector; its
 * callback keeps the chosen device and reads the save file into MasterState. SaveGame only raises
 * a flag, and the next Update writes MasterState to the device stored earlier, so saving needs a
 * prior LoadGame that produced a connected device. The save file is the XML form of SaveGameData,
 * which mirrors the first 30 entries of the levelShots and levelHeadShots arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework; // for Game and GameComponent
using Microsoft.Xna.Framework.Audio; // for AudioEngine, SoundBank, and WaveBank
using Microsoft.Xna.Framework.Content; // for ContentManager
using Microsoft.Xna.Framework.Graphics; // for SpriteBatch
using Microsoft.Xna.Framework.GamerServices; // for Guide
using Microsoft.Xna.Framework.Input; // for GamePadState
using Microsoft.Xna.Framework.Storage; // for StorageDevice
using System.IO; // for Stream
using System.Xml.Serialization; // for XmlSerializer



namespace BowDude
{
    /// <summary>
    /// As a GameComponent, Update runs once per game update after the component is added to the
    /// game's components. The save/load methods run in that update, or in the selector callback,
    /// and block on the container opening.
    /// </summary>
    public class LoadSave : Microsoft.Xna.Framework.GameComponent
    {
        IAsyncResult result;
        /// <summary>
        /// Passed as the state argument to BeginShowSelector; GetDevice does not read it back.
        /// </summary>
        object stateobj;
        GamePadState currentState;

        // Save/Load variables
        StorageDevice device;
        /// <summary>
        /// Progress record: DoSaveGame reads levelProgress, MultiplayerLevelProgress and the two
        /// 30-slot arrays from it, and DoLoadGame writes them back.
        /// </summary>
        MasterState masterState;
        EnemyPlayer enemyPlayer;
        Player player;
        /// <summary>
        /// LoadLevel indexes entries 0 to 19, so the array needs at least 20 entries.
        /// </summary>
        Walls[] wall;
        /// <summary>
        /// Replaced on every LoadLevel call by the asset from the content manager, so the
        /// constructor's value is used only until the first level load.
        /// </summary>
        Level level;
        ElementVar elementVar;
        /// <summary>
        /// Null until Load is called; LoadLevel dereferences it, so Load must come first.
        /// </summary>
        private ContentManager content;
        /// <summary>
        /// Set by SaveGame and cleared by Update after one save attempt, so several SaveGame calls
        /// within one update lead to a single write.
        /// </summary>
        bool GameSaveRequested = false;
        private Camera camera;

        /// <summary>
        /// Stores the given objects in fields for later LoadLevel, save and load calls; nothing is
        /// read or loaded here.
        /// </summary>
        public LoadSave(Game game, MasterState mMasterState, Level lLevel, EnemyPlayer eEnemyPlayer,
            Player pPlayer, Walls[] wWall, ElementVar eElementVar, Camera cCamera)
            :base(game)
        {
            masterState = mMasterState;
            level = lLevel;
            enemyPlayer = eEnemyPlayer;
            player = pPlayer;
            wall = wWall;
            elementVar = eElementVar;
            camera = cCamera;
        }
        /// <summary>
        /// Supplies the ContentManager that LoadLevel uses; call this before the first LoadLevel.
        /// </summary>
        public void Load(ContentManager cContent)
        {
            content = cContent;
        }

        /// <summary>
        /// saves game data when a save was requested
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The request is consumed whether or not a save happens: with no device, or a
            // disconnected one, the flag is still cleared and nothing is written, so the caller
            // must request again after a device is available.
            if (GameSaveRequested == true)
            {
                if (device != null)
                {
                    if (device.IsConnected)
                    {
                        // Runs on the update that sees the request and blocks until the container
                        // has opened and the file is written.
                        DoSaveGame(device, masterState);
                    }
                    
                }
                GameSaveRequested = false;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// loads level data from level editor
        /// </summary>
        public void LoadLevel()
        {
            
            // Chooses the asset name from the level number. For example, levelNumber 3 loads
            // "Levels\LevelData3", while in multiplayer a MultiplayerLevel of 2 loads
            // "Levels\LevelData32" because 30 is added first.
            if (masterState.multiplayer == false)
            {
                // Load the level.
                string levelDataPath = "Levels\\LevelData" + masterState.levelNumber.ToString();
                // ContentManager returns its cached asset when the same name was loaded before, so
                // returning to a level gives back the instance loaded earlier.
                level = content.Load<Level>(levelDataPath);
            }
            else
            {
                //  Load the level.
                string levelDataPath = "Levels\\LevelData" + (masterState.MultiplayerLevel + 30).ToString();
                level = content.Load<Level>(levelDataPath);
                // Records which multiplayer level is now loaded, taken from the same
                // MultiplayerLevel value used for the asset name.
                masterState.MultiplayerLevelNumber = masterState.MultiplayerLevel;
            }
            // Set the level's parameters.
            elementVar.wind = level.wind;
            // Player and enemy start positions come straight from the level data, replacing
            // wherever they were in the previous level.
            player.position = level.playerPos;
            enemyPlayer.position = level.enemyPos;
            elementVar.expArrows = level.expArrows;
            camera.scaleAmount = level.scale;

            // Set the level's wall parameters.
            for (int i = 0; i < 20; i++)
            {
                // The loop count is fixed at 20, so every level asset needs at least 20 entries in
                // wallposistions, wallsizes, wallType, wallRotation, wallSpeed and wallDistance.
                // The wall count of the level data is not checked.
                wall[i].position = level.wallposistions[i];
                // position and startPosition get the same stored value, so each wall begins the
                // level at its stored location.
                wall[i].startPosition = level.wallposistions[i];
                // Sizes are stored as a Vector2 with X as width and Y as height, truncated to int.
                // For example, (45.7, 30) gives width 45 and height 30.
                wall[i].height = (int)level.wallsizes[i].Y;
                wall[i].width = (int)level.wallsizes[i].X;
                wall[i].blockType = level.wallType[i];
                // The origin is the wall's centre, computed with integer division before
                // conversion to Vector2. A width of 45 and height of 30 gives an origin of (22,
                // 15).
                wall[i].orgin = new Vector2(wall[i].width / 2, wall[i].height / 2);
                wall[i].rotation = level.wallRotation[i];
                wall[i].speed = level.wallSpeed[i];
                wall[i].moveDistance = level.wallDistance[i];
            }
        }

        /// <summary>
        /// Starts an asynchronous device selector for the given player; loading continues in
        /// GetDevice once the selector closes. The Guide check keeps the selector from opening
        /// while another Guide screen is showing.
        /// </summary>
        public void LoadGame(PlayerIndex ControllingPlayer)
        {
            if (!Guide.IsVisible)
            {
                // Clearing the device first means Update cannot save to the previous device while
                // the new selection is pending.
                device = null;
                stateobj = "GetDevice for Player One";
                // GetDevice receives the IAsyncResult when the selector completes.
                StorageDevice.BeginShowSelector(ControllingPlayer, GetDevice, stateobj);
            }
        }

        /// <summary>
        /// Selector callback. It ends the selector, keeps the resulting device in the field for
        /// later saves, and loads the save file at once when a connected device was returned.
        /// </summary>
        private void GetDevice(IAsyncResult result)
        {
            // Get the selected storage device and close the selector UI.
            device = StorageDevice.EndShowSelector(result);
            // The null check covers a selector that returns no device; in that case nothing is
            // loaded and later saves are skipped.
            if ((device != null) && (device.IsConnected))
            {
                DoLoadGame(device, masterState);
            }
        }

        /// <summary>
        /// Requests a save without touching storage; the write happens in the next Update, and only
        /// if a device was selected earlier. Calls made while the Guide is visible are ignored.
        /// </summary>
        public void SaveGame()
        {
            // after Guide UI is not visible.
            if (!Guide.IsVisible)
            {
                // Repeated calls before the next Update leave the flag set and add no extra saves.
                if (GameSaveRequested == false)
                {
                    GameSaveRequested = true;
                }
            }
        }
        /// <summary>
        /// This struct defines the save data for both peices of save data
        /// </summary>
        public struct SaveGameData
        {
            //Players current level
            public byte Level;
            // Players ability to play multiplayer mode
            public byte MultiplayerLevel;
            // All the levels scores
            public int levelShots1,
                levelShots2,
                levelShots3,
                levelShots4,
                levelShots5,
                levelShots6,
                levelShots7,
                levelShots8,
                levelShots9,
                levelShots10,
                levelShots11,
                levelShots12,
                levelShots13,
                levelShots14,
                levelShots15,
                levelShots16,
                levelShots17,
                levelShots18,
                levelShots19,
                levelShots20,
                levelShots21,
                levelShots22,
                levelShots23,
                levelShots24,
                levelShots25,
                levelShots26,
                levelShots27,
                levelShots28,
                levelShots29,
                levelShots30;

            // All levels completed (headshot)
            public bool levelHeadShots1,
                levelHeadShots2,
                levelHeadShots3,
                levelHeadShots4,
                levelHeadShots5,
                levelHeadShots6,
                levelHeadShots7,
                levelHeadShots8,
                levelHeadShots9,
                levelHeadShots10,
                levelHeadShots11,
                levelHeadShots12,
                levelHeadShots13,
                levelHeadShots14,
                levelHeadShots15,
                levelHeadShots16,
                levelHeadShots17,
                levelHeadShots18,
                levelHeadShots19,
                levelHeadShots20,
                levelHeadShots21,
                levelHeadShots22,
                levelHeadShots23,
                levelHeadShots24,
                levelHeadShots25,
                levelHeadShots26,
                levelHeadShots27,
                levelHeadShots28,
                levelHeadShots29,
                levelHeadShots30;

        }

        /// <summary>
        /// This method saves the data into the storage device
        /// </summary>
        /// <param name="mMasterState">values are transfer to these paramenters</param>
        static void DoSaveGame(StorageDevice device, MasterState mMasterState)
        {
            // Any exception in building the data, opening the container or writing the file is
            // caught and discarded, so a failed save leaves MasterState unchanged and reports
            // nothing. Reading indices 0 to 29 requires both MasterState arrays to hold at least
            // 30 entries. XmlSerializer names elements after the struct fields, so renaming a
            // SaveGameData field changes the file format.
            try
            {
                // Create a new save game data object...
                SaveGameData sData = new SaveGameData
                {
                    Level = mMasterState.levelProgress, // Gets the current level
                    MultiplayerLevel = mMasterState.MultiplayerLevelProgress, // Gets the multiplayer progress
                    // All the levels scores
                    levelShots1 = mMasterState.levelShots[0],
                    levelShots2 = mMasterState.levelShots[1],
                    levelShots3 = mMasterState.levelShots[2],
                    levelShots4 = mMasterState.levelShots[3],
                    levelShots5 = mMasterState.levelShots[4],
                    levelShots6 = mMasterState.levelShots[5],
                    levelShots7 = mMasterState.levelShots[6],
                    levelShots8 = mMasterState.levelShots[7],
                    levelShots9 = mMasterState.levelShots[8],
                    levelShots10 = mMasterState.levelShots[9],
                    levelShots11 = mMasterState.levelShots[10],
                    levelShots12 = mMasterState.levelShots[11],
                    levelShots13 = mMasterState.levelShots[12],
                    levelShots14 = mMasterState.levelShots[13],
                    levelShots15 = mMasterState.levelShots[14],
                    levelShots16 = mMasterState.levelShots[15],
                    levelShots17 = mMasterState.levelShots[16],
                    levelShots18 = mMasterState.levelShots[17],
                    levelShots19 = mMasterState.levelShots[18],
                    levelShots20 = mMasterState.levelShots[19],
                    levelShots21 = mMasterState.levelShots[20],
                    levelShots22 = mMasterState.levelShots[21],
                    levelShots23 = mMasterState.levelShots[22],
                    levelShots24 = mMasterState.levelShots[23],
                    levelShots25 = mMasterState.levelShots[24],
                    levelShots26 = mMasterState.levelShots[25],
                    levelShots27 = mMasterState.levelShots[26],
                    levelShots28 = mMasterState.levelShots[27],
                    levelShots29 = mMasterState.levelShots[28],
                    levelShots30 = mMasterState.levelShots[29],

                    // All the levels complete
                    levelHeadShots1 = mMasterState.levelHeadShots[0],
                    levelHeadShots2 = mMasterState.levelHeadShots[1],
                    levelHeadShots3 = mMasterState.levelHeadShots[2],
                    levelHeadShots4 = mMasterState.levelHeadShots[3],
                    levelHeadShots5 = mMasterState.levelHeadShots[4],
                    levelHeadShots6 = mMasterState.levelHeadShots[5],
                    levelHeadShots7 = mMasterState.levelHeadShots[6],
                    levelHeadShots8 = mMasterState.levelHeadShots[7],
                    levelHeadShots9 = mMasterState.levelHeadShots[8],
                    levelHeadShots10 = mMasterState.levelHeadShots[9],
                    levelHeadShots11 = mMasterState.levelHeadShots[10],
                    levelHeadShots12 = mMasterState.levelHeadShots[11],
                    levelHeadShots13 = mMasterState.levelHeadShots[12],
                    levelHeadShots14 = mMasterState.levelHeadShots[13],
                    levelHeadShots15 = mMasterState.levelHeadShots[14],
                    levelHeadShots16 = mMasterState.levelHeadShots[15],
                    levelHeadShots17 = mMasterState.levelHeadShots[16],
                    levelHeadShots18 = mMasterState.levelHeadShots[17],
                    levelHeadShots19 = mMasterState.levelHeadShots[18],
                    levelHeadShots20 = mMasterState.levelHeadShots[19],
                    levelHeadShots21 = mMasterState.levelHeadShots[20],
                    levelHeadShots22 = mMasterState.levelHeadShots[21],
                    levelHeadShots23 = mMasterState.levelHeadShots[22],
                    levelHeadShots24 = mMasterState.levelHeadShots[23],
                    levelHeadShots25 = mMasterState.levelHeadShots[24],
                    levelHeadShots26 = mMasterState.levelHeadShots[25],
                    levelHeadShots27 = mMasterState.levelHeadShots[26],
                    levelHeadShots28 = mMasterState.levelHeadShots[27],
                    levelHeadShots29 = mMasterState.levelHeadShots[28],
                    levelHeadShots30 = mMasterState.levelHeadShots[29]
                };
                // Open a storage container.
                IAsyncResult result = device.BeginOpenContainer("Ricochet Assassin Lost Levels", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // The file name and container name must match those in DoLoadGame, or a saved file
                // will not be found on load.
                const string filename = "savegame.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                using Stream stream = container.CreateFile(filename);

                // Convert the object to XML data and put it in the stream.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                // Writes the whole struct as XML into a freshly created file; the old file was
                // deleted first, so no stale bytes from a longer earlier save remain.
                serializer.Serialize(stream, sData);

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch
            {
            }
        }
        /// <summary>
        /// This method loads data from the storage device
        /// </summary>
        /// <param name="mMasterState">values are transferred into these parameters</param>
        static void DoLoadGame(StorageDevice device, MasterState mMasterState)
        {
            // Any exception is caught and discarded. If it happens during the copy into
            // MasterState, the values copied before the failure stay in place.
            try
            {
                // Opens the same container that DoSaveGame writes to and waits synchronously for
                // it.
                IAsyncResult result = device.BeginOpenContainer("Ricochet Assassin Lost Levels", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Must match the file name used by DoSaveGame.
                const string filename = "savegame.sav";
                // Check to see whether the save exists. If not, keep the current data.
                if (!container.FileExists(filename))
                {
                    // With no save file the container is released and MasterState keeps its
                    // current values, so a first run starts from the in-memory defaults.
                    container.Dispose();
                    return;
                }

                // Open the file.
                using Stream stream = container.OpenFile(filename, FileMode.Open);

                // Read the data from the file.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                // SaveGameData is a struct, so any element missing from the XML leaves its field
                // at 0 or false, and that value is copied into MasterState below.
                SaveGameData sData = (SaveGameData)serializer.Deserialize(stream);

                // Close the file.
                stream.Close();

                // Dispose the container.
                container.Dispose();

                // For debugging purposes
                System.Diagnostics.Debug.WriteLine("Level:    " + sData.Level);

                //Transfer all data into these variables
                mMasterState.levelProgress = sData.Level;
                // MultiplayerLevelProgress comes back as the byte stored by DoSaveGame.
                mMasterState.MultiplayerLevelProgress = sData.MultiplayerLevel;
                // Numbered fields map to zero-based slots: levelShots1 goes to index 0 and
                // levelShots30 to index 29, the reverse of the mapping in DoSaveGame.
                mMasterState.levelShots[0] = sData.levelShots1;
                mMasterState.levelShots[1] = sData.levelShots2;
                mMasterState.levelShots[2] = sData.levelShots3;
                mMasterState.levelShots[3] = sData.levelShots4;
                mMasterState.levelShots[4] = sData.levelShots5;
                mMasterState.levelShots[5] = sData.levelShots6;
                mMasterState.levelShots[6] = sData.levelShots7;
                mMasterState.levelShots[7] = sData.levelShots8;
                mMasterState.levelShots[8] = sData.levelShots9;
                mMasterState.levelShots[9] = sData.levelShots10;
                mMasterState.levelShots[10] = sData.levelShots11;
                mMasterState.levelShots[11] = sData.levelShots12;
                mMasterState.levelShots[12] = sData.levelShots13;
                mMasterState.levelShots[13] = sData.levelShots14;
                mMasterState.levelShots[14] = sData.levelShots15;
                mMasterState.levelShots[15] = sData.levelShots16;
                mMasterState.levelShots[16] = sData.levelShots17;
                mMasterState.levelShots[17] = sData.levelShots18;
                mMasterState.levelShots[18] = sData.levelShots19;
                mMasterState.levelShots[19] = sData.levelShots20;
                mMasterState.levelShots[20] = sData.levelShots21;
                mMasterState.levelShots[21] = sData.levelShots22;
                mMasterState.levelShots[22] = sData.levelShots23;
                mMasterState.levelShots[23] = sData.levelShots24;
                mMasterState.levelShots[24] = sData.levelShots25;
                mMasterState.levelShots[25] = sData.levelShots26;
                mMasterState.levelShots[26] = sData.levelShots27;
                mMasterState.levelShots[27] = sData.levelShots28;
                mMasterState.levelShots[28] = sData.levelShots29;
                mMasterState.levelShots[29] = sData.levelShots30;

                // Headshot flags follow the same mapping, with levelHeadShots1 going to index 0.
                mMasterState.levelHeadShots[0] = sData.levelHeadShots1;
                mMasterState.levelHeadShots[1] = sData.levelHeadShots2;
                mMasterState.levelHeadShots[2] = sData.levelHeadShots3;
                mMasterState.levelHeadShots[3] = sData.levelHeadShots4;
                mMasterState.levelHeadShots[4] = sData.levelHeadShots5;
                mMasterState.levelHeadShots[5] = sData.levelHeadShots6;
                mMasterState.levelHeadShots[6] = sData.levelHeadShots7;
                mMasterState.levelHeadShots[7] = sData.levelHeadShots8;
                mMasterState.levelHeadShots[8] = sData.levelHeadShots9;
                mMasterState.levelHeadShots[9] = sData.levelHeadShots10;
                mMasterState.levelHeadShots[10] = sData.levelHeadShots11;
                mMasterState.levelHeadShots[11] = sData.levelHeadShots12;
                mMasterState.levelHeadShots[12] = sData.levelHeadShots13;
                mMasterState.levelHeadShots[13] = sData.levelHeadShots14;
                mMasterState.levelHeadShots[14] = sData.levelHeadShots15;
                mMasterState.levelHeadShots[15] = sData.levelHeadShots16;
                mMasterState.levelHeadShots[16] = sData.levelHeadShots17;
                mMasterState.levelHeadShots[17] = sData.levelHeadShots18;
                mMasterState.levelHeadShots[18] = sData.levelHeadShots19;
                mMasterState.levelHeadShots[19] = sData.levelHeadShots20;
                mMasterState.levelHeadShots[20] = sData.levelHeadShots21;
                mMasterState.levelHeadShots[21] = sData.levelHeadShots22;
                mMasterState.levelHeadShots[22] = sData.levelHeadShots23;
                mMasterState.levelHeadShots[23] = sData.levelHeadShots24;
                mMasterState.levelHeadShots[24] = sData.levelHeadShots25;
                mMasterState.levelHeadShots[25] = sData.levelHeadShots26;
                mMasterState.levelHeadShots[26] = sData.levelHeadShots27;
                mMasterState.levelHeadShots[27] = sData.levelHeadShots28;
                mMasterState.levelHeadShots[28] = sData.levelHeadShots29;
                mMasterState.levelHeadShots[29] = sData.levelHeadShots30;
            }
            catch
            {
            }
        }



        /// <summary>
        /// Creates an empty "demobinary.sav" in the save container only if it does not exist yet,
        /// so an existing file is left as it is. Any exception is swallowed.
        /// </summary>
        static void DoCreate(StorageDevice device)
        {
            // Create a file.
            try
            {
                // Open a storage container.
                IAsyncResult result = device.BeginOpenContainer("Ricochet Assassin Lost Levels", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                // End the operation.
                StorageContainer container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Check to see whether the file exists.
                string filename = "demobinary.sav";
                // The stream is closed right away, so the file is created with zero length.
                if (!container.FileExists(filename))
                {
                    // Create the file.
                    Stream stream = container.CreateFile(filename);

                    // Close and dispose the file.
                    stream.Close();
                }

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens "demobinary.sav" in the save container and closes it without reading. A missing
        /// file makes OpenFile throw, which the empty catch swallows.
        /// </summary>
        static void DoOpen(StorageDevice device)
        {
            // Open a file.
            try
            {
                // Open a storage container.
                IAsyncResult result = device.BeginOpenContainer("Ricochet Assassin Lost Levels", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                // End the operation.
                StorageContainer container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Open the file.
                string filename = "demobinary.sav";
                // FileMode.Open requires the file to exist; DoCreate is the method here that makes
                // it.
                Stream stream = container.OpenFile(filename, FileMode.Open);

                // Close the file.
                stream.Close();

                // Dispose the container.
                container.Dispose();
            }
            catch
            {
            }
        }
        static void DoCopy(StorageDevice device)
        {

        }
        static void DoRename(StorageDevice device)
        {
        }
        /// <summary>
        /// Uses a container named "StorageDemo", not the save container, and has no try block, so a
        /// failure while opening or listing reaches the caller.
        /// </summary>
        static void DoEnumerate(StorageDevice device)
        {
            // Open a storage container.
            IAsyncResult result = device.BeginOpenContainer("StorageDemo", null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            // End the operation.
            StorageContainer container = device.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            // List the files.
            string[] files = container.GetFileNames();
            // Prints each file name in the container to the console, one per line; an empty
            // container prints nothing.
            foreach (string filename in files)
            {
                Console.WriteLine(filename);
            }

            // Dispose the container.
            container.Dispose();
        }
        /// <summary>
        /// Works in the "StorageDemo" container. It removes "demobinary.sav" only if present, so
        /// calling it when the file is absent does nothing, and with no try block, storage
        /// exceptions reach the caller.
        /// </summary>
        static void DoDelete(StorageDevice device)
        {
            // Open a storage container.
            IAsyncResult result = device.BeginOpenContainer("StorageDemo", null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            // End the operation.
            StorageContainer container = device.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            // Delete the file.
            string filename = "demobinary.sav";

            // Check to see whether the file exists.
            if (container.FileExists(filename))
            {
                // Disposing the container after the deletion is what commits the change.
                container.DeleteFile(filename);
            }

            // Dispose the container, to commit changes.
            container.Dispose();
        }

        /// <summary>
        /// Opens a file shipped with the game's title content, not user storage, and prints its
        /// length. Only FileNotFoundException is caught, so other errors reach the caller.
        /// </summary>
        static void DoOpenFile()
        {
            // Open the file.
            try
            {
                // TitleContainer.OpenStream reads from the game's installed content, so the path
                // is relative to the title's content location.
                Stream fileStream = TitleContainer.OpenStream("ship.dds");
                StreamReader reader = new StreamReader(fileStream);
                // The reported size is the stream's Length in bytes, read before the stream is
                // closed.
                Console.WriteLine("File Size: " + fileStream.Length);
                fileStream.Close();
            }
            catch (FileNotFoundException)
            {
            }
        }
        
    }
}
