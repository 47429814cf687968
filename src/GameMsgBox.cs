/*
 * Shows a message and hides it once five seconds have passed; calling InitMsg again restarts the
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameMsgBox : MonoBehaviour
{
    public Text Msg;
    float fTime;

    public void InitMsg(string strMsg)
    {
        Msg.text = strMsg;
        fTime = 0;
        gameObject.SetActive(true);
    }

    void Update()
    {
        fTime += Time.deltaTime;
        if(fTime >= 5)
        {
            gameObject.SetActive(false);
        }
    }
}
