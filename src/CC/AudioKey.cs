namespace CC
{
    /// <summary>
    /// Sound effect names: each name is the audio clip's name, so callers pass ToString() to
    /// UIMgr.PlaySoundOneShot.
    /// </summary>
    public enum AudioKey
    {
        click,
        click_button,
        cancel,
        hero_upgrade,
        get_reward,
    }
}
