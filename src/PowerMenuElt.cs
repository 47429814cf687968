/*
 * Shows the sprite of the power named by a PowerKey; its click handler does nothing.
 */
using CC;
using UnityEngine;
using UnityEngine.UI;
public class PowerMenuElt : MonoBehaviour
{
    public PowerKey eID;

    public Image imgPower;

    public void SetPower(PowerKey _eID)
    {
        eID = _eID;
        PowerData data = BData.GetPower(eID);
        imgPower.sprite = data.sprite;
    }

    public void OnClick()
    {
        
    }
}
