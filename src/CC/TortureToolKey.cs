/*
 * Torture tool kinds numbered without gaps from 0 to 11, with eNone at -1.
 */
namespace CC
{
    public enum TortureToolKey
    {
        eNone = -1,

        eHungry = 0,
        eLonely = 1,
        ePain = 2,
        eTickle = 3,
        eHumiliate = 4,
        eTentacle = 5,
        eFeedback = 6,
        eWhisper = 7,
        eFear = 8,
        eAnnihilate = 9,
        eGreed = 10,
        eAngry = 11,
    }
}
