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
    /// <summary>
    /// Shared state flags read by every component; the byte codes below select the menu, play phase
    /// and turn step.
    /// </summary>
    public class MasterState
    {
        //some states for pausing and unpausing, menuing and game swithcing

        public byte masterState = 0;

        // 0 = menu
        // 1 = game
        public byte masterState0 = 0;

        // 0 = main menu
        // 1 = level select
        // 2 = how to play
        // 3 = credits
        // 4 = option menu
        // 5 = multiplayer loader
        public byte masterState1 = 0;

        // 0 = play
        // 1 = level select
        // 2 = how to play
        // 3 = credits
        // 4 = options
        // 5 = buy new levels
        // 6 = online multiplayer
        public byte masterState10 = 0;


        public bool credits = false; //if you've beaten the game

        public bool multiplayer = false; //this is used to signal that multiplayer has been access and should go first and exit when game is reloaded.
                                         // back out if neeeded to player Vs AI


        // if not online
        //0 = load player a
        //1 = data save player a
        //2 = place dude
        //3 = aim power
        //4 = fireing
        //5 = recoparm2

        //2 player//not  yet 
        //6 = shootingwait
        //7 = shoot stuff resolve
        //8 = data save player b
        //9 = load player b
        //10 = place dude
        //11 = level persist stuff
        //12 = ausilery stuff.


        //a player Vs AI (optons are ai difficulty, number of levels)
        //0 = load player a
        //1 = data save player a
        //2 = place dude
        //3 = aim power
        //4 = fireing
        //5 = recoparm2
        //6 = shoot stuff resolve
        //7 = load player b
        //8 = place dude
        //9 = Ai targeting
        //10= Ai reaim
        //11 = Ai aimtune
        //12 = shootingwait
        //13 = is ai player? lockout
        //14 = Aifirstshot
        //15 = AiSecondShot
        //16 = Aiaftershot
        //17 = AiThirdShot
        //18 = level persist stuff


        //online multiplayer
        //0 = load player a
        //1 = data save player a
        //2 = place dude
        //3 = aim power
        //4 = fireing
        //5 = recoparm2
        //6 = shoot stuff resolve
        //7 = data save player b // po po player send ahoy
        //8 = wait for player b shoot stuff
        //9 = wait for player b shoot stuff resolve
        //10= load player b
        //11= data update
        //12 = place dude
        //13 = aim power//po po player send ahoy // aim power resolved just wait for now
        //14 = fireing
        //15 = recoarm
        //16 = level persist stuff
        //17 = is a player lockout
        public byte multiplayerState = 0;


        /// <summary>
        /// Multiplayer keeps its own level counters, separate from levelNumber and levelProgress.
        /// </summary>
        public byte MultiplayerLevel = 1;
        public byte MultiplayerLevelNumber = 1;
        public byte MultiplayerLevelProgress = 1;


        /// <summary>
        /// Starts at 1, so player numbering here begins at 1, not 0.
        /// </summary>
        public byte whosTurn = 1;

        //0 - player who kills with one shot - both get headshots
        //1 - player who kills with two shots - thatATTEMPT is invalid and total arrows are increased by 1
        //2 - player who who kills with three shots - 
        //3 - dynamite = boom - Failed attempt yeah
        //4 - too far adhjust to wind
        //5 - the wind adhsust arrow to aim
        //6 - not really sure sorry
        // 7 - cutsecne
        // 8 - pause
        // 9 - blameing
        // 13 - Ai thoughtwait for ai both Ai AMAZING some failed attempt tips down here 
        // confined space tips
        // ai is more accurate the better it's opents lower levels are designed to conform to Ai
        // ai is more accurate the better it's opents lower levels are designed to conform to Ai
        // ai is more accurate the better it's opents lower levels are designed to conform to Ai
        // ai is more accurate the better it's opents lower levels are designed to conform to Ai
        // random places
        // Ai is in no way forgiving of good or bad winds


        public bool tipState = true;//true is shown false is not

        /// <summary>
        /// Cinematic step index, used together with cinematicOn.
        /// </summary>
        public byte cinematicState = 0;
        public bool cinematicOn = false;
        public bool rest = false;


        public byte levelNumber = 1;
        public byte levelProgress = 1;


        public bool findControler = true;

        /// <summary>
        /// Selects which arrow type is in use.
        /// </summary>
        public byte currentArrow = 0;

        /// <summary>
        /// 30 slots, one per level; a level index of 30 or more would go past the end of these
        /// arrays.
        /// </summary>
        public int[] levelShots = new int[30];
        public bool[] levelHeadShots = new bool[30];


        /// <summary>
        /// Shots used in the current level, apart from the per-level totals kept above.
        /// </summary>
        public int currentLevelShots = 0;



    }

    // Names for the byte codes of the MasterState fields above, only the ones the code compares.
    public enum masterstate : byte { MENUS = 0, INGAME = 1 }
    public enum masterstate0 : byte { STORY = 0, MULTIPLAYER = 1, CREDITS = 2, EXIT = 3, LOCALORMULTIPLAYER = 5, FINTROSCREEN = 9 }
    public enum masterstate1 : byte { INGAMECINEMATIC = 0, INGAMEPLAYERSTURN = 1, INGAMEENEMYSTURN = 2, INGAMEARROWCAM = 3, CREDITS = 5 }
    public enum cinematicState : byte { INTRO = 0, ENDDISPLAY = 4 }
    public enum multiplayerState : byte { NONE = 0, MAIN = 1, STARTLEVEL = 2 }
    public enum whoseTurn : byte { PLAYER = 1 }
    public enum MasterStateSTATE : byte { PAUSED = 1 }
}
