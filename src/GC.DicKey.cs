public partial class GC
{
    /// <summary>
    /// Command and key strings: the message box types, the PopupMsg commands and the keys that
    /// SortMgr stores the chosen sort under.
    /// </summary>
    public static class DIC_KEY
    {
        public const string change = "change";
        public const string monsterSortEquipment = "monsterSortEquipment";
        public const string monsterSortCompose = "monsterSortCompose";
        public const string monsterComposeList = "monsterComposeList";
        public const string SkipMonEquipSet = "SkipMonEquipSet";
        public const string SkipMWCompose = "SkipMWCompose";
    }
}
