using UnityEngine;

/// <summary>
/// Loads the game's art, sound and prefabs by name from Resources, one folder per kind.
/// </summary>
public static class ResourceMgr
{
    /// <summary>
    /// Resources.Load returns null when no asset of the asked type sits at the path, so every
    /// getter here can return null for a wrong or missing name. Names are relative to a Resources
    /// folder and carry no file extension.
    /// </summary>
    public static Sprite GetEtcSprite(string strName) { return Resources.Load<Sprite>("Sprites/Etc/" + strName); }
    public static Sprite GetBuffIcon(string strName) { return Resources.Load<Sprite>("Sprites/Buff/" + strName); }
    public static Sprite GetChallengeBattle(string strName) { return Resources.Load<Sprite>("Sprites/ChallengeBattle/" + strName); }
    public static Sprite GetEquipment(string strName) { return Resources.Load<Sprite>("Sprites/Equipment/" + strName); }
    public static Sprite GetEventSprite(string strName) { return Resources.Load<Sprite>("Sprites/Event/" + strName); }
    public static Sprite GetHeroSprite(string strName) { return Resources.Load<Sprite>("Sprites/Hero/" + strName); }
    public static Sprite GetHeroUpgradeIcon(string strName) { return Resources.Load<Sprite>("Sprites/HeroUpgrade/" + strName); }
    public static Sprite GetMWSprite(string strName) { return Resources.Load<Sprite>("Sprites/MW/" + strName); }
    public static Sprite GetMonsterSprite(string strName) { return Resources.Load<Sprite>("Sprites/Monster/" + strName); }
    public static Sprite GetPowerSprite(string strName) { return Resources.Load<Sprite>("Sprites/Power/" + strName); }
    public static Sprite GetQuestIcon(string strName) { return Resources.Load<Sprite>("Sprites/Quest/" + strName); }
    public static Sprite GetRebirthStoreIcon(string strName) { return Resources.Load<Sprite>("Sprites/RebirthStore/" + strName); }
    public static Sprite GetRelicSprite(string strName) { return Resources.Load<Sprite>("Sprites/Relic/" + strName); }
    public static Sprite GetRoomComponent(string strName) { return Resources.Load<Sprite>("Sprites/RoomComponent/" + strName); }
    public static Sprite GetRoomSprite(string strName) { return Resources.Load<Sprite>("Sprites/Room/" + strName); }
    public static Sprite GetTortureToolIcon(string strName) { return Resources.Load<Sprite>("Sprites/TortureTool/" + strName); }

    /// <summary>
    /// This one loads from the Prefabs root, so a name containing a slash reaches any subfolder,
    /// including the one GetMapPrefab uses.
    /// </summary>
    public static GameObject GetEtcPrefab(string strName) { return Resources.Load<GameObject>("Prefabs/" + strName); }
    public static GameObject GetMapPrefab(string strName) { return Resources.Load<GameObject>("Prefabs/Map/" + strName); }

    /// <summary>
    /// Sounds and fonts have no per-kind subfolder; the name alone, slashes included, picks the
    /// file under Sounds or Fonts.
    /// </summary>
    public static AudioClip GetAudio(string strName) { return Resources.Load<AudioClip>("Sounds/" + strName); }
    public static Font GetFont(string strName) { return Resources.Load<Font>("Fonts/" + strName); }
    public static RuntimeAnimatorController GetUnitController(string strName) { return Resources.Load<RuntimeAnimatorController>("Animators/" + strName); }
}
