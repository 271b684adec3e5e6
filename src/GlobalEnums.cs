/// <summary>
/// Shared enumerations for game and menu states, player actions, enemy colors, tween kinds,
/// achievement categories and enemy death effects; GUIState holds the screens that GUIManager
/// switches between.
/// </summary>
public enum GameState
{
    Menu,
    Play,
    GameOver,
}

public enum GUIState
{
    MainMenu,
    Play,
    Options,
    Aftermatch,
    Upgrade,
    UpgradeShow,
    Tutorial1,
    Tutorial2,
    Tutorial3,
    Credits,
    Characters,
}

public enum ActionType
{
    EarthActionLeft,
    EarthActionRight,
    LightActionLeft,
    LightActionRight,
    FireActionLeft,
    FireActionRight,
}

public enum EnemyColor
{
    red,
    green,
    blue
}

public enum Tweens
{
    Bounce,
    Blink,
    UpgradeTween,
    BlinkObject,
    FadeIn,
    ScaleUp,
}

public enum AchievementType
{
    Score,
    Mana,
    TowerLevel,
    Combo,
    Unlock,
    Master,
}

public enum EnemyDieParticleType
{
    Default,
    MageNinja,
    MageSkull
}
