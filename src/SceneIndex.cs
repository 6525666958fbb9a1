/// <summary>
/// System scenes take values zero to four; the eight TimeCube scenes follow as five to twelve.
/// </summary>
public enum SceneIndex
{
    //System Scenes
    System_Intro,
    System_Transition,
    System_MainMenu,
    System_CharacterCreation,
    System_Lobby,


    //Metaland
    TimeCube_Building,
    TimeCube_Metaland,
    TimeCube_Ground,
    TimeCube_First,
    TimeCube_Second,
    TimeCube_Bitmart,
    TimeCube_Binance,
    TimeCube_Terrace,
}
