namespace CC
{
    /// <summary>
    /// Unit ids of the monsters the code names. The underlying type is short, the type of every
    /// unit id, so a unit id boxed as object unboxes to this enum.
    /// </summary>
    public enum MonsterKey : short
    {
        /// <summary>
        /// The hero that joins battles while the dragon hunter mark is held (pageDefence.BattleSetup.cs).
        /// </summary>
        eMidgetDragon = 10023,
    }
}
