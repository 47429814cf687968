namespace CC
{
    /// <summary>
    /// Difficulty levels known by name. They are ints because GC.CheckDifficult and
    /// GC.GetDifficultValue take the level, which is also the key of the difficulty sheet.
    /// </summary>
    public static class DifficultKey
    {
        public const int eSaleActions1 = 5;
        public const int eActionStorePriceInc = 12;
        public const int eGeneralKid = 14;
        public const int eMadPrince = 24;
        public const int eFlowingMist = 38;
        public const int eTheDarkForces = 39;
    }
}
