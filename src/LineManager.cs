/*
 * Draws lines between points from fixed pools of sprites. ShowLines places the next pooled sprite
 * at P1, turns it toward P2, stretches it to the distance and runs a fade-in, hold and fade-out
 * sequence that it stores in _ls. StopLines kills every stored sequence, and HideLines also fades
 * a whole pool to transparent and resets that pool's index.
 */
using UnityEngine;
using System.Collections.Generic;
using QuaralixLibs;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class LineManager : MonoBehaviour {

	public static LineManager get;
	public GameObject[] Lines_TypeA;
	public GameObject[] Lines_TypeB;
	public static string LineType_A = "ALine";
	public static string LineType_B = "BLine";
	private int _indexA=0, _indexB=0;
	private Color _InitColor = new Color(1, 1, 1, 0);
	private float _TiledH=.05f;
	private List<Sequence> _ls = new List<Sequence>();
	// Use this for initialization
	void Start () {
		get = this;
		init();
	}
	void init(){
		// All sprites start as transparent white, so they show only once ShowLines fades them in.
		_indexA=0;_indexB=0;
		for (int i = 0; i < Lines_TypeA.Length; i++) {
			Lines_TypeA [i].GetComponent<SpriteRenderer> ().color = _InitColor;
		}
		for (int i = 0; i < Lines_TypeB.Length; i++) {
			Lines_TypeB [i].GetComponent<SpriteRenderer> ().color = _InitColor;
		}
	}
	public void ShowLines(Vector3 P1, Vector3 P2, string LineType, float dtime, float ktime=1,int loop=1){
		// Both ends are set to z = -1 so every line sits at one depth.
		P1.z=-1f;P2.z=-1f;
		switch(LineType){
		case "ALine":
			Lines_TypeA[_indexA].transform.position=P1;
			Vector3 tmpV=Lines_TypeA[_indexA].transform.eulerAngles;
			tmpV.z=MUtilsox.Instance.GetDegree2D(P1,P2);
			Lines_TypeA[_indexA].transform.eulerAngles=tmpV;
			float tmpDis=Vector2.Distance(P1,P2);
			// Tiled width = distance / (0.63 × GameManager scale), which requires GameManager.get;
			// the height stays _TiledH.
			Lines_TypeA[_indexA].GetComponent<SpriteRenderer>().size=new Vector2(tmpDis*(1f/(.63f*GameManager.get.Scale)),_TiledH);
			// The sequence is targeted at the GameObject, so killing by that target stops the
			// earlier sequence on this sprite before it is reused.
			DOTween.Kill(Lines_TypeA[_indexA]);
			Sequence s2 = DOTween.Sequence();
			s2.Pause();
			s2.SetTarget(Lines_TypeA[_indexA]);
			s2.Append(Lines_TypeA[_indexA].GetComponent<SpriteRenderer>().DOFade(1, dtime).SetDelay(.15f));
			s2.Append(Lines_TypeA[_indexA].GetComponent<SpriteRenderer>().DOFade(0, dtime).SetDelay(ktime));
			// loop repeats the whole fade-in and fade-out.
			s2.SetLoops(loop);
			s2.Play();
			_ls.Add(s2);
			// Line objects are reused round-robin, so showing more lines than the pool holds takes
			// over the oldest, whose sequence is killed above.
			_indexA++;
			if(_indexA>=Lines_TypeA.Length){
				_indexA=0;
			}
			break;
		case "BLine":
			_indexB++;
			if(_indexB>=Lines_TypeB.Length){
				_indexB=0;
			}
			break;
		}
	}
	public void StopLines(){
		// _ls keeps every sequence shown since the last stop; it shrinks only here.
		while (_ls.Count > 0) {
			_ls [0].Kill ();
			_ls.RemoveAt (0);
		}
	}
	public void HideLines(string LineType, float dtime){
		StopLines();
		switch(LineType){
		case "ALine":
			for (int i = 0; i < Lines_TypeA.Length; i++) {
				DOTween.Kill (Lines_TypeA[i].GetComponent<SpriteRenderer> ());
				Lines_TypeA[i].GetComponent<SpriteRenderer> ().DOFade (0, dtime);
			}
			// The next line starts again from the first sprite.
			_indexA=0;
			break;
		case "BLine":
			for (int i = 0; i < Lines_TypeB.Length; i++) {
				DOTween.Kill (Lines_TypeB[i].GetComponent<SpriteRenderer> ());
				Lines_TypeB[i].GetComponent<SpriteRenderer> ().DOFade (0, dtime);
			}
			_indexB=0;
			break;
		}
	}


}
