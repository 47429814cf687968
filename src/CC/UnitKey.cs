namespace CC
{
    /// <summary>
    /// A unit id as a key. It is made from an id by a cast and passes as the short id that
    /// BData.GetUnit and the ban lists take.
    /// </summary>
    public struct UnitKey
    {
        /// <summary>
        /// Banned together with monster 20 (PageTitle.Succession.cs), so the battle info leaves it out of
        /// the listed bans.
        /// </summary>
        public static readonly UnitKey eEnt = (UnitKey)21;

        short sID;

        public static explicit operator UnitKey(int nID) { return new UnitKey { sID = (short)nID }; }
        public static implicit operator short(UnitKey eKey) { return eKey.sID; }
    }
}
