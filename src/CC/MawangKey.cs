/*
 * Nine keys, from eMWTest as 0 through eMWTest9 as 8.
 */
using CC;

namespace CC
{
public enum MawangKey
{
    eNone = -1,

    eMWTest,        
    eMWTest2,
    eMWTest3,
    eMWTest4,
    eMWTest5,
    eMWTest6,
    eMWTest7,
    eMWTest8,
    eMWTest9
}
}
