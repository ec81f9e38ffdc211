/*
 * Colours and animates a level disk made of a centre sprite and a set of ring sprites, plus cover
 * copies used while one disk gives way to the next. DiskInit picks the level's palette, sets the
 * background, colours the rings by ColorChangeByIndex and leaves every sprite transparent. The
 * ChangeBegin and ChangeEnd pair, and the Zoom methods, then fade and scale those sprites in timed
 * steps. Loops run over GameManager.get.DiskLen, so SP, SP2 and Balls must have at least that many
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using QuaralixLibs;
public class Disk : MonoBehaviour
{
    //Fact
    //0 初始化和level渐变 颜色深->浅 染色
    //1 ringin  ringout 渐变色 将centerSP放于最前面 其他在其后面
    #region /_Inspector_
    public GameObject Other;
    public GameObject CenterSP;
    public GameObject CenterSPCover;
    /// <summary>
    /// Ring sprites; given the increasing DiskScaleArr_Init, SP[0] is the innermost ring.
    /// </summary>
    public GameObject[] SP;
    /// <summary>
    /// Cover copies of the rings; ChangeBegin copies each ring's look onto them and fades them out.
    /// </summary>
    public GameObject[] SP2;
    private int _index;
    /// <summary>
    /// Palette of the current level band; entries 0 and 4 tint the background, and entries from 1
    /// upward colour the rings by rank.
    /// </summary>
    private Color[] _curColors;
    private Color[] _roadColors;
    private int _randBase;
    // state
    private float[] StateArr_0 = { 0.44f, 0.45f, 0.25f, 0.00f, 0f, 0.10f };
    private float[] StateArr_1 = { 0.44f, 0.45f, 0.10f, 0.45f, 0f, 0.00f };
    private float[] StateArr_cover= { 0.00f, 2f,0f, 0f, 0f, 0.00f };

    private Color INITCOLOR_CENTER = new Color(1, 1, 1, 1);
    private Color INITCOLOR2_CENTER = new Color(1, 1, 1, 0);
    public float TransTime = 3f;// diskzoom diskcolortrans
    public float[] DiskScaleArr_Init = new float[] { 2.1f, 3.2f, 4.3f, 5.4f, 6.5f };// diskzoom center----5，逆时针1--4
    private int[] _colorLevel = new int[4];// 外逆时针--外顺时针  深色--最亮 3，0，1，2
    #endregion////
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
    }

    public int DiskInit(int index, bool isCover,float colorTime=3.5f)
    {
        _index = index;
        // Each LevelGap levels share one palette, wrapping over BGColorArr. With LevelGap 5,
        // levels 1–5 use palette 0 and level 7 gives (6/5)=1, so palette 1.
        _curColors = GameManager.get.BGColorArr[((index - 1) / GameManager.get.LevelGap) % GameManager.get.BGColorArr.Length].ColorList;

        // 颜色初始化
       if(isCover)
        {
            GameManager.get.BG._Color1 = _curColors[4];
            // The cover path sets the background colours at once with fixed alphas, with no tween.
            GameManager.get.BG._Color1.a = 0.7921569f;
            GameManager.get.BG._Color2 = _curColors[4];
            GameManager.get.BG._Color2.a = 0.8392157f;
            
            GameManager.get.BG._Color3 = _curColors[0];
            GameManager.get.BG._Color3.a = 0.57254905f;
            GameManager.get.BG._Color4 = _curColors[0];
            GameManager.get.BG._Color4.a = 0.74509805f;
            
        }
        else
        {
           // A colorTime of zero or less falls back to the default 3.5 seconds.
           GameManager.get.ChangeBGColor(_curColors, colorTime <= 0 ? 3.5f : colorTime);
        }
        

        int res = 0;
        int maxValue = 0;
        // 找出最大的数的索引

        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            // The strict comparison keeps the first maximum. Since maxValue starts at 0, res stays
            // 0 when no entry is above 0.
            if (maxValue < GameManager.get.RandParamArr[i])
            {
                maxValue = GameManager.get.RandParamArr[i];
                res = i;
            }
        }

        // disk中心颜色
        Color col = Color.Lerp(_curColors[0], _curColors[4], 0.6f);
        // Each centre channel is 0.75 plus a fifth-and-a-bit of palette entry 0. A red of 1 gives
        // 0.932 and a red of 0 gives 0.75, so the centre is always a pale tint.
        col.r = 0.75f + _curColors[0].r / 5.5f;
        col.g = 0.75f + _curColors[0].g / 5.5f;
        col.b = 0.75f + _curColors[0].b / 5.5f;
        // The centre starts transparent; ChangeEnd, ZoomInDisk or ZoomShow fade it in.
        col.a = 0;

        if (isCover)
        {
            CenterSP.GetComponent<SpriteRenderer>().color = col;
            ColorChangeByIndex(res, 0);
        }
        else
        {
            ColorChangeByIndex(res,0);
            CenterSP.GetComponent<SpriteRenderer>().DOColor(col, 0);
        }

     

        if (isCover)
        {
            // Other holds the cover sprites. It is hidden here and switched on again by
            // ChangeBegin.
            Other.SetActive(false);
            // Shows the current selection as the level label through MUtilsox, passing 2.5 on the
            // cover path against 1 on the other path.
            MUtilsox.Instance.DoBeforeTime(MUtilsox.DefTag, 2.5f, (count, max) => { MainUI.get.ShowLevel(GameDataManager.gameParam.curSelect.ToString(), 4f); }, false, false, 0, false);
        }
        else
        {
            MUtilsox.Instance.DoBeforeTime(MUtilsox.DefTag, 1f, (count, max) => { MainUI.get.ShowLevel(GameDataManager.gameParam.curSelect.ToString(), 4f); }, false, false, 0, false);
        }

        // Index of the ring with the largest random parameter, which took the first palette colour
        // above.
        return res;

    }

    public void ColorChangeByIndex(int index,float _time)
    {

        int res;//距离
        int curColIndex;//现在的值理当前色值索引

        int value = GameManager.get.RandParamArr[index];
        List<int> numList = new List<int>();

        // more is set per ring below.
        float more = 0;
        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            // Distances are measured from the value at index, which has distance 0 and always
            // takes rank 0, palette entry 1.
            numList.Add(Mathf.Abs(value - GameManager.get.RandParamArr[i]));
        }
        // The sorted distances act as a rank table. For values {3,7,5,9} with index 3, the
        // distances {6,2,4,0} sort to {0,2,4,6}, so the ranks are {3,1,2,0} and the rings get
        // palette entries 4,2,3,1.
        numList.Sort();

        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            res = Mathf.Abs(value - GameManager.get.RandParamArr[i]);
            // 色值索引查找
            curColIndex = numList.FindIndex(0, numList.Count, (n) => { return n == res; });

            if (res == 1)
            {
                more = -0.05f;
            }
            else if (res == 9)
            {
                more = 0.08f;
            }
            else
            {
                more = 0;
            }
            // A zero time sets the colour at once but transparent. A tween instead ends on the
            // palette colour with its own alpha.
            if (_time == 0)
            {
                Color c = _curColors[curColIndex + 1];
                c.a = 0;
                SP[i].GetComponent<SpriteRenderer>().color =c;
            }
            else
            {
               SP[i].GetComponent<SpriteRenderer>().DOColor(_curColors[curColIndex + 1], _time);
            }
           
        }
    }

    // 混合2个disk于转场时
    public void ChangeBegin(float delay,float _time=0.4f)
    {
        float _s = delay;
        float perTime = 0.2f;
        Other.SetActive(true);

        // The cover takes over the centre's current look, then the real centre is hidden beneath
        // it.
        CenterSPCover.transform.localScale = CenterSP.transform.localScale;
        CenterSPCover.GetComponent<SpriteRenderer>().color = CenterSP.GetComponent<SpriteRenderer>().color;
        Color col = CenterSP.GetComponent<SpriteRenderer>().color;
        col.a = 0;
        CenterSP.GetComponent<SpriteRenderer>().color = col;
        for (int i = GameManager.get.DiskLen - 1; i >= 0; i--)
        {
            // Delays add up from the outer ring inward. With delay 0 and four rings, they are 0.8,
            // 1.4, 1.8 and 2.0 s.
            _s += (i + 1) * perTime;
            SP2[i].transform.localScale = SP[i].transform.localScale;
            SP2[i].GetComponent<SpriteRenderer>().color = SP[i].GetComponent<SpriteRenderer>().color;
            SP2[i].GetComponent<SpriteRenderer>().DOFade(0, _time - i * 0.08f).SetDelay(_s);
        }
    }

    /// <summary>
    /// 转场，disk大小颜色by激活状态
    /// </summary>
    public void ChangeEnd()
    {
        // The new disk grows from 0.38 to full size over 3 s, then hides the cover sprites.
        transform.localScale = new Vector3(0.38f, 0.38f, 1);
        transform.DOScale(Vector3.one, 3)
          .SetEase(Ease.InOutSine).OnComplete(() => { Other.SetActive(false); });
        CenterSPCover.GetComponent<SpriteRenderer>().DOFade(0, 3.3f).SetEase(Ease.Linear);


        CenterSP.GetComponent<SpriteRenderer>().DOFade(INITCOLOR_CENTER.a,3.3f).SetEase(Ease.Linear)
            .OnComplete(GameManager.get.LevelChangeFinsh);
        GameManager.get.ChangeReady();

        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            Color col = SP[i].GetComponent<SpriteRenderer>().color;
            col.a = 0;
            SP[i].GetComponent<SpriteRenderer>().color = col;
         
         // The outer ring fades in first, and each inner ring starts 0.7 s later.
         SP[i].GetComponent<SpriteRenderer>().DOFade(1, 0.8f-i/30f).SetDelay((GameManager.get.DiskLen - 1-i) * 0.7f);


         // Each ball's delay is its ring's delay plus 0.7 s.
         GameManager.get.Balls[i].In((0.7f+(GameManager.get.DiskLen - 1 - i) * 0.7f), (1-i/20.0f));

        }


    }

    /// <summary>
    /// 中心球缩小以便于进入下层,以及disk ring in的方式
    /// </summary>
    public void ZoomOutDisk()
    {
        CenterSP.transform.DOScale(0, 0.8f).SetEase(Ease.InBack);
        CenterSP.GetComponent<SpriteRenderer>().DOFade(0, 0.6f).SetDelay(0.1f);
        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            // Rings shrink from the inside out in steps of 0.15 s after a 0.5 s wait. Ring 2, for
            // example, starts shrinking at 0.8 s for 0.7 s and fades at 0.9 s for 0.7 s.
            SP[i].transform.DOScale(0, (0.8f-0.05f*i)).SetDelay(i*0.15f+0.5f);
            SP[i].GetComponent<SpriteRenderer>().DOFade(0, (0.8f+ 0.05f * i-0.2f)).SetDelay(i * 0.15f + 0.5f +0.1f);
        }
    }

    public void ZoomInDisk()
    {
        ZoomHide();
        // Stops running scale tweens, such as ZoomOutDisk's shrink to zero, so they can't override
        // the reset scale.
        CenterSP.transform.DOKill();
        CenterSP.transform.localScale = new Vector3(DiskScaleArr_Init[0], DiskScaleArr_Init[0], 1);
        CenterSP.GetComponent<SpriteRenderer>().DOFade(INITCOLOR_CENTER.a, 0.5f);
        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            SP[i].transform.DOKill();
            // Ring i takes entry 1+i, so DiskScaleArr_Init needs DiskLen+1 entries.
            SP[i].transform.localScale= new Vector3(DiskScaleArr_Init[1 + i], DiskScaleArr_Init[1 + i], 1);
            SP[i].GetComponent<SpriteRenderer>().DOFade(1,0.65f+i*0.15f).SetDelay(0.2f + 0.15f * i);
        }
    }



    public void ZoomHide()
    {
        // Only alpha is cleared, so the colours from ColorChangeByIndex stay and later fades
        // restore them.
        Color col = CenterSP.GetComponent<SpriteRenderer>().color;
        col.a = 0;
        CenterSP.GetComponent<SpriteRenderer>().color = col;
        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            col = SP[i].GetComponent<SpriteRenderer>().color;
            col.a = 0;
            SP[i].GetComponent<SpriteRenderer>().color = col;
        }
    }

    public void ZoomShow()
    {
        CenterSP.GetComponent<SpriteRenderer>().DOFade(INITCOLOR_CENTER.a, 0.6f);

        for (int i = 0; i < GameManager.get.DiskLen; i++)
        {
            // Rings fade in one by one after the centre, spaced 0.7 s apart from 0.6 s.
            SP[i].GetComponent<SpriteRenderer>().DOFade(1, 0.6f).SetDelay(0.7f*i+0.6f);
        }
    }


}
