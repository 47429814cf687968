using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 페이지나 팝업 떨어진 곳에 게임에 중요하지 않는 텍스트 관련 포함
/// </summary>
public class FontMgr : MonoBehaviour
{
    /// <summary>
    /// FontConvert 함수를 쓰지 않을 텍스트 붙일 때 리스트로
    /// </summary>
    public List<Text> listText;

    /// <summary>
    /// 크기는 Text 컴포넌트 입력해서 다꾸
    /// </summary>
    public Text[] textsAll;
    float[] arrTextSizeAll;

    /// <summary>
    /// 폰트 작업업데이트 - 생성 시에만
    /// </summary>
    void Awake()
    {
        // Discards any inspector assignment so FontConvert rescans all children, including
        // inactive ones.
        textsAll = null;

        FontConvert();
    }

    /// <summary>
    /// 텍스트 컴포넌트 속에 들어있는 객체까지 폰트와 크기 데이터값 변경
    /// </summary>
    public void FontConvert()
    {
        if (textsAll == null)
        {
            textsAll = GetComponentsInChildren<Text>(true);
        }

        if (textsAll != null)
        {
            // Sizes are re-read on every call, so scaling always starts from the current size.
            arrTextSizeAll = new float[textsAll.Length];

            for (int i = 0; i < textsAll.Length; ++i)
            {
                if (textsAll[i] == null)
                    continue;
				arrTextSizeAll [i] = textsAll [i].fontSize;
            }

            for (int i = 0; i < textsAll.Length; ++i)
            {
                if (textsAll[i] != null)
                {
                    // Texts named with "Language_" keep their font and size.
                    if (textsAll[i].name.Contains("Language_"))
                        continue;

                    // Only texts not already on GC.fontText are rescaled, so a repeat call does
                    // not scale twice.
                    if (textsAll[i].font != GC.fontText)
                    {
                        textsAll[i].font = GC.fontText;

                        // 크기 변경 없음 체크
                        if (textsAll[i].name.Contains("NoFontResize_"))
                            continue;

                        // Example: size 20 with GC.fFontSize 1.1 becomes 22.
                        textsAll[i].fontSize = Mathf.RoundToInt(arrTextSizeAll[i] * GC.fFontSize);
                    }
                }
            }
        }
    }
}
