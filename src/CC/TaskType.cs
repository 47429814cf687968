/*
 * Three task categories numbered 0 to 2; with no eNone member, the default value is eEvent.
 */
namespace CC
{
    public enum TaskType
    {
        eEvent = 0,
        eNormal = 1,
        eSub = 2,
    }
}
