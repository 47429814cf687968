using UnityEngine;
using UnityEngine.UI;

public class ColorMgr : MonoBehaviour
{
    public static ColorMgr single;
    // Use this for initialization
    public void AWake ()
    {
		single = this;
	}
}
