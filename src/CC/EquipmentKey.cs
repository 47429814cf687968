namespace CC
{
    /// <summary>
    /// An equipment id as a key. It is made from an id by a cast and passes as the short id that
    /// BData.GetEquipment takes.
    /// </summary>
    public struct EquipmentKey
    {
        short sID;

        public static explicit operator EquipmentKey(short sID) { return new EquipmentKey { sID = sID }; }
        public static implicit operator short(EquipmentKey eKey) { return eKey.sID; }
    }
}
