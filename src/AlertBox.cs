using UnityEngine;
using UnityEngine.UI;

public class AlertBox : MonoBehaviour {
    public Text txtAlertMsg;
    public Text txtAlertDesc;
    public CanvasGroup cg;
    //텍스트의 메쉬 컬러 정보임. 색상 초기값 정보로 정해져있음
    private Color color;
    //ui이동시 떨림 관련 처리
    public float shake_decay = 0.01f;
    public float coef_shake_intensity = 1;
    Vector3 originPosition;
    Quaternion originRotation;
    public Image backImage;
    public Sprite defaultSprite;
    public Sprite skillSprite;

    // 알림 오브젝트 이동시 떨림 체크
    public bool isShaked;

    float shake_intensity = 0;

    Coroutine cr;

    void Awake()
    {
        originPosition = cg.transform.localPosition;
    }

    void Update()
    {
        if (shake_intensity > 0)
        {
            // Jitters around the position captured in Awake while the intensity decays by
            // shake_decay each frame, then snaps back.
            cg.transform.localPosition = originPosition + Random.insideUnitSphere * coef_shake_intensity;
            shake_intensity -= shake_decay;
        }
        else
        {
            cg.transform.localPosition = originPosition;
        }
    }

    public void InitAlert(string Msg, string Desc, bool Shaking = false)
    {
        base.gameObject.SetActive( true );

        txtAlertMsg.text = Msg;
        // A shake happens only when the caller asks for it and this box has isShaked enabled.
        // Shaking alerts always use the skill background.
        if (isShaked && Shaking)
        {
            Shake();
        }

        if (null != txtAlertDesc )
        {
            txtAlertDesc.text = Desc;
        }

        if ( Shaking )
        {
            backImage.sprite = skillSprite;
        }
        else
        {
            backImage.sprite = defaultSprite;
        }

        // A new alert restarts the fade, so repeated messages each stay fully visible for 1.5
        // seconds.
        if ( null != cr )
        {
            StopCoroutine( cr );
        }

        cr = StartCoroutine( FadeOut() );
    }

    System.Collections.IEnumerator FadeOut()
    {
        //메쉬 컬러 정보임. 색상 초기값 정보로 정해져있음
        Color color = Color.white;
        float fAlhpa = 0f;

        cg.alpha = 1;
        // WaitForSeconds uses scaled time, so a zero time scale holds the alert. The fade itself
        // uses unscaled time and lasts about 0.25 seconds.
        yield return new WaitForSeconds(1.5f);

        while (true)
        {
            fAlhpa += Time.unscaledDeltaTime * 4;

            cg.alpha = 1f - fAlhpa;//최초 알파값은 255로 했었으니 1.0f - 
            if (cg.alpha <= 0)
            {
                break;
            }
            //캔버스 알파가 0 이되면 while을 나오기 때문에 프레임 드랍 추우후의 10을 초과하더라도 while 루프를 탈출하는데 문제 없다!
            yield return null;
        }

        this.gameObject.SetActive( false );
    }

    public void Shake()
    {
        shake_intensity = coef_shake_intensity;
    }

}
