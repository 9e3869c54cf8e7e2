/*
 * Enumerations shared by the game's handlers for battle flow, card placement, turn order,
 * difficulty, game type and unit strength.
 */
using UnityEngine;

public enum AIDifficulty
{
    Dumb,
    Normal
}

public enum ActionsPerformed
{
    Attack,
    Look,
    Retreated
}

public enum BattleState
{
    Show = 0,
    Attack = 1,
    Win = 3,
    Lose = 4,
    End = 6
}

public enum CardFace
{
    FaceUp,
    FaceDown
}

public enum CardState
{
    InDeck,
    InHand,
    OnFrontLine,
    InBattle,
    InGraveyard
}

public enum GameState
{
    waitingForStart,
    Draw,
    attack,
    stockFrontLine,
    switchToNextPlayer,
    drawInGame,
    paused = 10
}

public enum GlobalState
{
    StartUp,
    MainMenu,
    ToBattle,
    InBattle,
    ResultScreen,
    PauseScreen
}

public enum TurnState
{
    /// <summary>
    /// With no member at zero, the default value of a TurnState field matches neither Player nor
    /// AI.
    /// </summary>
    Player = 1,
    AI = 2
}

public enum TypeOfGame
{
    PvP,
    PvE
}

public enum UnitRankInnumbers
{
    /// <summary>
    /// Ranks 1 through 10 compare numerically by strength, while FLAG sits below them at 0 and BOMB
    /// and NONE sit above at 30 and 100.
    /// </summary>
    SPY = 1,
    SCOUT = 2,
    MINER = 3,
    SERGEANT = 4,
    LIEUTENANT = 5,
    CAPTAIN = 6,
    MAJOR = 7,
    COLONEL = 8,
    GENERAL = 9,
    MARSHAL = 10,
    FLAG = 0,
    BOMB = 30,
    NONE = 100
}
