/*
 * Handles touch input on a ball object. The press, drag and release callbacks turn the touch
 * point's angle around the ball into step-by-step rotation deltas and report them, with the ball
 * id, to GameManager, while tweening C's scale as press feedback. All input is ignored unless
 * GameManager.get.IsGameStart equals 1, and a drag only counts after a press has set _isDown. Ro
 * applies a rotation either at once or as a tween. Out, Out2, Out3 and In play or reset DOTween
 * sequences on C's scale, sprite alpha and _2dxFX_CircleFade fields.
 */
using UnityEngine;
using DG.Tweening;
using QuaralixLibs;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using PathologicalGames;
using UnityEngine.SceneManagement;

public class Ball : MonoBehaviour
{
    public int id;
    public GameObject C;
    Vector3 BaseP;
    float _Oz, _Ot, _Oc, _v;
    Vector3 _DownP, _UpP;
    
    bool _isMoved, _isDown;

    void Start()
    {
        BaseP = Camera.main.WorldToScreenPoint(new Vector3(0, 0, -20));
    }

    void Update()
    {
        if (GameManager.get.IsGameStart != 1) return;
        
    }


    public void Touched_Down(Gesture G)
    {
        if (GameManager.get.IsGameStart != 1) return;
        _DownP = UnityEngine.Input.mousePosition;
        // The angle of the touch point around the ball is stored as the baseline that Touched_Move
        // subtracts from.
        _Oz = MUtilsox.Instance.GetDegree2D(G.GetTouchToWorldPoint(0), transform.position);
        // The _isDown guard makes the grow tween and Ball_Down run once per press, even if down
        // events repeat while the touch is held.
        if (_isDown==false) {
            // Running tweens on C's transform are killed first so that an earlier scale tween
            // cannot fight the new one.
            DOTween.Kill(C.transform);
            C.transform.DOScale(1.05f,0.2f);
            GameManager.get.Ball_Down(id);
        }
        _isDown = true;
    }

    public void Touched_Up(Gesture G)
    {
        // This is cleared before the game-state check so that a release always ends the press,
        // even after play stops.
        _isDown = false;
        if (GameManager.get.IsGameStart != 1) return;
        _UpP = UnityEngine.Input.mousePosition;
        _v = _Oz;
        DOTween.Kill(C.transform);
        C.transform.DOScale(0.9f, 0.2f);
        // Ball_Up is reported only if at least one move happened during the press, so a tap
        // without a drag sends nothing.
        if (_isMoved) {
            GameManager.get.Ball_Up(id);
        }
        _isMoved = false;
    }

    public void Touched_Move(Gesture G)
    {
        if (GameManager.get.IsGameStart != 1) return;
        if (_isDown==false) return;
        _isMoved = true;
        // The delta is measured from the previous event, not from the press: if the last angle was
        // 30 and the touch is now at 35, _Oc is -5, and _Oz then becomes 35.
        _Oc = _Oz - MUtilsox.Instance.GetDegree2D(G.GetTouchToWorldPoint(0), transform.position);
        GameManager.get.Ball_Move(_Oc, id);
        _Oz = MUtilsox.Instance.GetDegree2D(G.GetTouchToWorldPoint(0), transform.position);
    }

    public void Ro(float r, bool isTween = false)
    {
        var ro = transform.eulerAngles;
        if (isTween)
        {
            // Tweened turns larger than 2 degrees are cut by a quarter, and the duration grows
            // with the size: r = 10 becomes 7.5 and takes 0.35 + 7.5/50 = 0.5 seconds.
            if (Mathf.Abs(r) > 2)
            {
                r *= 0.75f;
            }
            ro.z -= r;
            transform.DORotate(ro, 0.35f + Mathf.Abs(r) / 50);
        }
        else
        {
            ro.z -= r;
            transform.eulerAngles = ro;
        }
    }

    public void Out(float delay)
    {
        DOTween.Kill(C.transform);
        C.GetComponent<_2dxFX_CircleFade>()._InOut = 1;
        C.GetComponent<_2dxFX_CircleFade>()._Offset = -0.2f;
        Sequence S = DOTween.Sequence();
        S.Pause();
        S.SetDelay(delay);
        S.Append(C.transform.DOScale(1.2f, 0.4f));
        S.Append(C.transform.DOScale(0.9f, 0.6f));
        // This last scale step runs together with the _Offset tween joined on the next line, which
        // reaches 0.5 in 0.9 of the step's 1 second.
        S.Append(C.transform.DOScale(2f,1));
        S.Join(DOTween.To(() => C.GetComponent<_2dxFX_CircleFade>()._Offset, x => C.GetComponent<_2dxFX_CircleFade>()._Offset = x, 0.5f, 0.9f));
        S.OnComplete(() =>
        {
            // Scale 0.9 and the two _2dxFX_CircleFade fields are restored to the same values that
            // Out3 sets at once.
            C.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            C.GetComponent<_2dxFX_CircleFade>()._InOut = 0;
            C.GetComponent<_2dxFX_CircleFade>()._Offset = -0.2f;
        });
        S.Play();
    }

    public void Out2(float delay = 0f)
    {
        DOTween.Kill(C.transform);
        C.GetComponent<_2dxFX_CircleFade>()._InOut = 1;
        C.GetComponent<_2dxFX_CircleFade>()._Offset = -0.2f;
        Sequence S = DOTween.Sequence();
        S.Pause();
        S.SetDelay(delay);
        S.Append(C.GetComponent<SpriteRenderer>().DOFade(0, 0.4f));
        S.OnComplete(() =>
        {
            C.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            C.GetComponent<_2dxFX_CircleFade>()._InOut = 0;
            C.GetComponent<_2dxFX_CircleFade>()._Offset = -0.2f;
        });
        S.Play();
    }

    public void Out3(float delay = 0f)
    {
        DOTween.Kill(C.transform);
        C.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        C.GetComponent<_2dxFX_CircleFade>()._InOut = 0;
        C.GetComponent<_2dxFX_CircleFade>()._Offset = -0.2f;
       
    }

    public void In(float delay, float time = 0.9f)
    {
        DOTween.Kill(C.transform);
        Sequence S = DOTween.Sequence();
        S.Pause();
        S.Append(C.GetComponent<SpriteRenderer>().DOFade(1, 0.05f));
        S.SetDelay(delay);
        // After a 0.05 second fade to full alpha, _Offset runs from its current value to 0.5 over
        // time seconds.
        S.Append(DOTween.To(() => C.GetComponent<_2dxFX_CircleFade>()._Offset, x => C.GetComponent<_2dxFX_CircleFade>()._Offset = x, 0.5f, time));
        S.InsertCallback(delay + 0.1f, delegate
        {
            GameManager.get.PlaySound(id,0.5f);
        });
        S.Play();
    }

    public Vector2 BallPos
    {
        get
        {
            // This is the world position of C, not of this transform, and the implicit Vector2
            // conversion drops z.
            return C.transform.position;
        }
    }

}
