/*
 * Runs a puzzle where balls sit on a disk and turning one ball turns the others by amounts set
 * from per-level coupling parameters. A level is solved when the balls, chained by nearest
 * neighbour, form a path whose bends all stay within a tolerance. ChangeLevel builds the
 * parameters, start angles and note pitches. Ball_Down, Ball_Move and Ball_Up handle dragging and
 * the fling speed that Update then slows. Judge checks the path and passes to JudgeBallsOver,
 * which plays the win sequence or shows hint lines through LineManager. IsGameStart gates input,
 * and _inChange marks the idle spin between levels.
 */
using DG.Tweening;
using QuaralixLibs;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{

	public static GameManager get;
	public GameObject MNode, MOtherNode;
	public _2dxFX_4Gradients BG;
	/// <summary>
	/// Disk whose DiskInit returns the index of the ball driven during the idle spin; the width of
	/// its SP[3] sprite sets the scene scale in Init.
	/// </summary>
	public Disk curD;
	public GameObject Guid1;

	[QuaralixLibs.EditorPlus.Reorderable]
	public LevelColorClass[] BGColorArr;
	/// <summary>
	/// Scripted coupling parameters for levels 1 to 5; ChangeLevel copies only the first Max
	/// entries of a row.
	/// </summary>
	private int[][] _level5 = new int[5][] { new int[5] { 5, 0, 5, 0, 0 },
		new int[5] { 0,6,0,3,0 }, new int[5] { 2,0,4,8,0},
		new int[5]{ 0,2,-5,10,0 },new int[5]{ 6,3,2,6,0 } };
	/// <summary>
	/// For each scripted level, the first four values are start angles, which are applied negated,
	/// and the fifth is the idle spin speed read by Update; levels 1 and 5 have 0 there, so they do
	/// not spin.
	/// </summary>
	private float[][] _level5_angles = new float[5][] { new float[5] { -180, -90,0,90,0 },
		new float[5] { 90,-36.5f,101.5f,-44f,3f }, new float[5] { 0,-90,40,80,-3 },
		new float[5] { 24,-90,159,-56f,2.5f }, new float[5] { 30.912f,-150.697f,151.184f,30.912f,0f} };

	/// <summary>
	/// Code below assumes 4: slot 4 of _randParamArr holds the sum, and _PBalls[3] is indexed
	/// directly.
	/// </summary>
	public int Max = 4;
	/// <summary>
	/// Base bend tolerance used by Judge, in the same units as GetDegree2D.
	/// </summary>
	public float MaxR = .5f;
	public float ChangeGap = 1f;
	public int LevelGap = 3;
	public float MaxVer = 6.5f;
	public Ball[] Balls;
	private int _isGameStart;
	private List<Ball> _PBalls = new List<Ball>();
	private float _level5_veR;
	private int _len;
	private List<float> _PRos = new List<float>();
	private List<bool> _PIsOnLines = new List<bool>();
	private float _scale = 0.75f;
	private bool _isDown, _inChange;
	private float _downro;
	/// <summary>
	/// The last five drag deltas, oldest first, which Ball_Up turns into a fling speed.
	/// </summary>
	private List<float> _veRarr = new List<float>();
	private float _oneR;
	private int _curSelectDisk = 0;
	private float _veR, _veT;
	/// <summary>
	/// _adParam counts completed levels since the last ad; when it reaches _adMax, an ad is forced.
	/// </summary>
	private float _adMax=5, _adParam;
	/// <summary>
	/// Four coupling parameters, then the sum of their absolute values in slot 4.
	/// </summary>
	private List<int> _randParamArr = new List<int>();
	private List<int> _curPitches;
	/// <summary>
	/// Nine pitch sets; each set serves LevelGap consecutive levels.
	/// </summary>
	private int[][] _musicPitches = new int[9][]{
		new int[5] { 19,12,14,15,17},
		new int[4] {17,10,18,15},
		new int[5] { 12,15,17,19,20},
		new int[4] { 16,18,19,23},
		new int[4] { 8,13,17,15},
		new int[4] { 16,12,21,19},
		new int[5] { 12,8,15,19,11},
		new int[5] { 18,20,21,13,26},
		new int[4] { 14,17,15,19} };


	private void Awake()
	{
		Application.targetFrameRate = 60;
	}
	// Use this for initialization
	void Start()
	{
		get = this;
		Init();
	}

	// Update is called once per frame
	void Update()
	{
		// Idle spin between levels. It ends only when Ball_Down clears _inChange.
		if (_inChange)
		{
			if (GameDataManager.gameParam.curSelect <= _level5.Length)
			{
				if (_veR == 0)
				{
					// On the first frame, take the level's speed: its sign sets the direction and
					// its size sets how long the spin lasts.
					_veR = _level5_angles[GameDataManager.gameParam.curSelect - 1][4];
					_level5_veR = Mathf.Abs(_veR);
				}
				if (_level5_veR > 0)
				{
					// The remaining magnitude drops by 0.2 per second and each step moves 0.15 of
					// it. Level 2 (speed 3) therefore slows to a stop over 15 seconds, then runs
					// Judge and shows hint lines.
					_level5_veR -= Time.deltaTime * .2f;
					Ball_Move(_level5_veR * (_veR > 0 ? .15f : -.15f), _curSelectDisk);
					if (_level5_veR <= 0)
					{
						Judge();
						JudgeBallsOver(false);
					}
				}
			}
			else
			{
				if (_veR == 0)
				{
					// Random levels spin without end at 0.01 × (sum + 20) per frame, with the
					// direction set by the parity of the sum; an even sum of 10 gives +0.3.
					_veR = (_randParamArr[4] % 2 == 0 ? .01f : -.01f) * (_randParamArr[4] + 20);
				}
				Ball_Move(_veR, _curSelectDisk);
			}
		}
		// Coasting runs only after release, while playing, with a nonzero fling and outside the
		// idle spin.
		if (_isDown || IsGameStart != 1 || _veR == 0.0f || _inChange)
		{
			return;
		}
		if (_veR != 0)
		{
			Ball_Move(_veR, _curSelectDisk);
		}
		// Below 0.02 the fling stops and hint lines show. Otherwise the speed shrinks by 0.75 per
		// second, so a fling of 3 coasts for about 4 seconds.
		if (Mathf.Abs(_veR) < .02f)
		{
			_veR = 0f;
			JudgeBallsOver(false);
		}
		else
		{
			float decelerate = .75f;
			if (_veR > 0)
			{
				_veR -= Time.deltaTime * decelerate;
			}
			else
			{
				_veR += Time.deltaTime * decelerate;
			}
		}
	}

	/// <summary>
	/// 0 : start ,1 : game ,2 : stop
	/// </summary>
	public int IsGameStart
	{
		// Touched_Click also sets state 3, which is outside the three states listed above.
		get { return _isGameStart; }
		set { _isGameStart = value; }
	}
	public List<int> RandParamArr
	{
		get { return _randParamArr; }
		set { _randParamArr = value; }
	}
	public int DiskLen
	{
		get { return _len; }
	}
	public List<Ball> PBalls
	{
		get { return _PBalls; }
	}
	public float Scale
	{
		get
		{
			return _scale;
		}
		set
		{
			_scale = value;
		}
	}

	#region 初始化和关卡变化
	public void Init()
	{
		GameDataManager.Instance.loadData();
		IsGameStart = 0;
		_PBalls.Clear();
		_PRos.Clear();
		_PIsOnLines.Clear();
		_downro = 0;
		// Half the screen height at 100 pixels per unit, so one world unit spans 100 screen
		// pixels.
		Camera.main.orthographicSize = Screen.height / 2f / 100f;

		// Scale that makes the disk sprite span the screen width minus 20 pixels; LineManager
		// divides line lengths by it.
		_scale = ((Screen.width * 1f - 20) / (curD.SP[3].GetComponent<SpriteRenderer>().bounds.size.x * 100));
		MNode.transform.localScale = new Vector3(_scale, _scale, 1f);
		BG.transform.localScale = new Vector3((Screen.width * 1f) / 400, (Screen.height * 1f) / 400, 1);

		//初始化背景
		ChangeLevel(GameDataManager.gameParam.curSelect);
		//初始化关卡
		_curSelectDisk = curD.DiskInit(GameDataManager.gameParam.curSelect, true, 3.5f);

		_inChange = true;
		_isDown = false;
		// Refresh_Cover runs only in state 2, so the state is set just before the call.
		IsGameStart = 2;
		Refresh_Cover();

		ExitController.Instance.init();
		if(GameDataManager.gameParam.isShowAds)
		{
			BillingServerManager.Instance.init(null);
			AdServerManager.Instance.init();
		}
	}

	/// <summary>
	/// Advances to the next level and rebuilds it without the opening animation; ChangeLevel saves
	/// the new index.
	/// </summary>
	public void ChangeReady()
	{
		GameDataManager.gameParam.curSelect++;
		ChangeLevel(GameDataManager.gameParam.curSelect);
		_curSelectDisk = curD.DiskInit(GameDataManager.gameParam.curSelect, false, 0f);

	}

	public void ChangeLevel(int index)
	{
		// A new best level is stored and, when the game service is working, submitted as a score;
		// data is written either way.
		if (index > GameDataManager.gameParam.bestLevel)
		{
			GameDataManager.gameParam.bestLevel = index;
			if (GameServerManager.Instance.IsWorking)
			{
				GameServerManager.Instance.SubmitScore("timeR", index);
			}
		}
		GameDataManager.Instance.writeData();
		// index is zero-based from here on, while curSelect stays one-based.
		index -= 1;

		_len = Max;
		// Level 1, for example, yields parameters 5, 0, 5, 0 and a sum of 10.
		if (index < _level5.Length)
		{
			//第五关
			_randParamArr = new List<int>();
			for (int i = 0; i < _len; i++)
			{
				_randParamArr.Add(_level5[index][i]);
			}
		}
		else
		{
			//下面是随机模式
			List<int> tmpNum = MUtilsox.Instance.getRandomIntList(-5, 10, 5, false, index + 1337 - 339);
			// If the first random value is at most 5, every value is made non-negative; that first
			// value is then dropped.
			if (tmpNum[0] <= 5)
			{
				//出现了全体有利的情况下
				for (int i = 0; i < tmpNum.Count; i++)
				{
					tmpNum[i] = Mathf.Abs(tmpNum[i]);
				}
			}
			tmpNum.RemoveAt(0);
			_randParamArr = tmpNum;
		}

		// Slot 4 is appended and overwritten with the sum of absolute parameters, which Update and
		// ball placement both read.
		_randParamArr.Add(0);
		_randParamArr[4] = 0;
		for (int i = 0; i < _len; i++)
		{
			_randParamArr[4] += Mathf.Abs(_randParamArr[i]);
		}



		//---------初始化 球体-------------
		_PBalls.Clear();
		if (GameDataManager.gameParam.curSelect <= _level5.Length)
		{
			for (int i = 0; i < _len; i++)
			{
				Balls[i].transform.eulerAngles = Vector3.zero;
				Balls[i].Ro(-_level5_angles[GameDataManager.gameParam.curSelect - 1][i]);
				_PBalls.Add(Balls[i]);
				_PBalls.Reverse();
			}
		}
		else
		{
			for (int i = 0; i < _len; i++)
			{
				Balls[i].transform.eulerAngles = Vector3.zero;
				// Start angle = p/10 of a turn plus i × sum/40 of a turn. With p = 5, i = 1 and
				// sum = 20, that is 180 + 180 = 360 degrees.
				Balls[i].Ro((_randParamArr[i] / 10f) * 360f + 360f * ((i * _randParamArr[4]) / 40f));
				_PBalls.Add(Balls[i]);
				_PBalls.Reverse();
			}
		}

		//----------------------------------
		//-----------初始化 音阶------------
		_curPitches = new List<int>() {  0,0,0,0,0};
		// Within a pitch set the notes rotate by curSelect. For level 6 the set is (5/3) % 9 = 1,
		// so slot 2 gets 17, slot 3 gets 10, slot 0 gets 18 and slot 1 gets 15.
		int[] tmpP = _musicPitches[(index / LevelGap) % _musicPitches.Length];
		for (int i = 0; i < _len; i++)
		{
			_curPitches[(GameDataManager.gameParam.curSelect + i) % _len] = tmpP[i];
		}


		//第一关的提示
		if (GameDataManager.gameParam.curSelect == 1)
		{
			GameObject.Instantiate(Guid1, MNode.transform);
		}
		//----------------------------------
	}

	/// <summary>
	/// Tweens BG's four gradient colours linearly over anTime to random picks between targetC[0]
	/// and targetC[4]. Colours 1 and 2 range from [0] toward [4], colours 3 and 4 the other way,
	/// and alpha can dip below the start value. targetC needs at least five entries.
	/// </summary>
	public void ChangeBGColor(Color[] targetC, float anTime)
	{
		Color C1 = new Color();
		C1.r = Random.Range(targetC[0].r + .1f, targetC[4].r + .05f);
		C1.g = Random.Range(targetC[0].g + .1f, targetC[4].g + .05f);
		C1.b = Random.Range(targetC[0].b + .1f, targetC[4].b + .05f);
		C1.a = Random.Range(targetC[0].a - .15f, targetC[4].a);
		DOTween.To(() => { return BG._Color1; }, x => BG._Color1 = x, C1, anTime).SetEase(Ease.Linear);

		C1.r = Random.Range(targetC[0].r + .1f, targetC[4].r + .05f);
		C1.g = Random.Range(targetC[0].g + .1f, targetC[4].g + .05f);
		C1.b = Random.Range(targetC[0].b + .1f, targetC[4].b + .05f);
		C1.a = Random.Range(targetC[0].a - .35f, targetC[4].a);
		DOTween.To(() => { return BG._Color2; }, x => BG._Color2 = x, C1, anTime).SetEase(Ease.Linear);

		C1.r = Random.Range(targetC[4].r + .1f, targetC[0].r + .05f);
		C1.g = Random.Range(targetC[4].g + .1f, targetC[0].g + .05f);
		C1.b = Random.Range(targetC[4].b + .1f, targetC[0].b + .05f);
		C1.a = Random.Range(targetC[4].a - .15f, targetC[0].a);
		DOTween.To(() => { return BG._Color3; }, x => BG._Color3 = x, C1, anTime).SetEase(Ease.Linear);

		C1.r = Random.Range(targetC[4].r + .1f, targetC[0].r + .05f);
		C1.g = Random.Range(targetC[4].g + .1f, targetC[0].g + .05f);
		C1.b = Random.Range(targetC[4].b + .1f, targetC[0].b + .05f);
		C1.a = Random.Range(targetC[4].a - .25f, targetC[0].a);
		DOTween.To(() => { return BG._Color4; }, x => BG._Color4 = x, C1, anTime).SetEase(Ease.Linear);
	}

	#endregion

	#region 触控后 或者转移后
	public void Touched_Down(Vector2 P)  //触控按下转盘
	{
		if (IsGameStart != 2)
		{
			return;
		}
	}

	public void Touched_Up(Vector2 P) //触控抬起转盘
	{
		if (IsGameStart != 2)
		{
			return;
		}
	}

	public void Touched_Click()
	{
		// Accepted only while playing.
		if (IsGameStart != 1)
		{
			return;
		}
		IsGameStart = 3;
	}

	public void Ball_Move(float oc, int id)
	{
		// While dragging, keeps the last five deltas for Ball_Up.
		if (_isDown)
		{
			_veRarr.Add(oc);
			if (_veRarr.Count > 5)
			{
				_veRarr.RemoveAt(0);
			}
		}
		float veTmp = _randParamArr[id];
		float tag = 0;
		// Wraps the delta into the range -180 to 180.
		if (oc > 180)
		{
			oc = oc - 360;
		}
		if (oc < -180)
		{
			oc = 360 + oc;
		}
		Balls[id].Ro(oc);
		for (int i = 0; i < _len; i++)
		{
			if (Balls[i].id != id)
			{
				// A zero parameter on either ball leaves the other ball still. With the same sign
				// the factor is (10 - |a - b|)/10, so 5 and 5 give 1. With opposite signs it is
				// -(10 - |a + b|)/10, so 5 and -3 give -0.8 and the other ball turns back.
				if (veTmp != 0 && _randParamArr[i] != 0)
				{
					if (MUtilsox.Instance.JudgeSameSign(veTmp, _randParamArr[i]))
					{
						tag = (10f - Mathf.Abs(veTmp - _randParamArr[i])) / 10f;
					}
					else
					{
						tag = -(10f - Mathf.Abs(veTmp + _randParamArr[i])) / 10f;
					}
					Balls[i].Ro(oc * tag);
				}

			}
		}
		// During the idle spin, Judge instead runs when Update's decay ends.
		if (!_inChange)
		{
			Judge();
		}

	}

	public void Ball_Down(int id)
	{
		// Touching a ball ends any idle spin or coasting, clears the drag history, hides hint
		// lines, stops the disk's tweens, and highlights and sounds the touched ball.
		_inChange = false;
		_veT = Time.time;
		_veR = 0f;
		_veRarr.Clear();
		_isDown = true;
		_curSelectDisk = id;
		LineManager.get.HideLines(LineManager.LineType_A, .1f);
		DOTween.Kill(curD);
		curD.ColorChangeByIndex(id, .5f);
		PlaySound(id, .9f);
	}


	public void Ball_Up(int id)
	{
		if (!_isDown)
		{
			return;
		}
		if (_veRarr.Count > 5)
		{
			_veRarr.RemoveAt(0);
		}
		// Pads with leading zeros to exactly five deltas, oldest first.
		while (_veRarr.Count < 5)
		{
			_veRarr.Insert(0, 0);
		}
		// Weights rise toward the newest delta. The three oldest must reach 1.5 and the newest
		// must share the fling's sign, or there is no fling. Five deltas of 5 give 1.7, then 3.0,
		// then 5.0, which is under MaxVer 6.5.
		_veR += _veRarr[0] * .05f;
		_veR += _veRarr[1] * .11f;
		_veR += _veRarr[2] * .18f;
		if (Mathf.Abs(_veR) < 1.5f)
		{
			_veR = 0;
		}
		else
		{
			_veR += _veRarr[3] * .26f;
			if (_veR > 0)
			{
				if (_veRarr[4] > 0)
				{
					_veR += _veRarr[4] * .40f;
				}
				else
				{
					_veR = 0;
				}
			}
			else
			{
				if (_veRarr[4] < 0)
				{
					_veR += _veRarr[4] * .40f;
				}
				else
				{
					_veR = 0;
				}
			}
		}
		if (_veR > MaxVer)
		{
			_veR = MaxVer;
		}
		if (_veR < -MaxVer)
		{
			_veR = -MaxVer;
		}
		// Clamped speeds under 1.55 are dropped, so a fling never starts slower than that.
		if (Mathf.Abs(_veR) < 1.55f)
		{
			_veR = 0f;
		}

		_veRarr.Clear();
		_isDown = false;
		Judge();
	}
	#endregion
	/// <summary>
	/// 判断是否超出线段
	/// </summary>
	private void Judge()
	{
		float dis2 = 999;
		float dis = 999;
		float oldDeg = 360;
		float deg = 0;
		int minIndex;
		bool isOnLine = true;
		_PRos.Clear();
		_PIsOnLines.Clear();
		Ball ball;
		List<float> _RLens = new List<float>();
		// Greedy nearest-neighbour ordering: starting from _PBalls[0], each step swaps the closest
		// remaining ball into the next slot and records that segment's angle and length. Needs at
		// least three balls, since _PRos[0] is read.
		for (int i = 0; i < (_len - 1); i++)
		{
			minIndex = i + 1;
			dis2 = 999;
			for (int j = minIndex; j < _len; j++)
			{
				dis = Vector2.Distance(_PBalls[i].BallPos, _PBalls[j].BallPos);
				if (dis2 > dis)
				{
					dis2 = dis;
					minIndex = j;
				}
			}
			if (minIndex != (i + 1))
			{
				ball = _PBalls[i + 1];
				_PBalls[i + 1] = _PBalls[minIndex];
				_PBalls[minIndex] = ball;
			}
			_PRos.Add(MUtilsox.Instance.GetDegree2D(_PBalls[i].BallPos, _PBalls[i + 1].BallPos));
			_RLens.Add(Vector2.Distance(_PBalls[i].BallPos, _PBalls[i + 1].BallPos));
		}
		_oneR = _PRos[0];
		//-----------------------算法部分------------
		for (int i = 1; i < _PRos.Count; i++)
		{
			oldDeg = _PRos[i - 1];
			deg = _PRos[i];
			// tmp is the bend between consecutive segments; its allowance is MaxR plus AdD, taken
			// from the earlier segment's length.
			float tmp = oldDeg - deg;
			float AdD = _RLens[i - 1];
			// Short segments widen the allowance: length 0.35 gives 2, capped at 4. Lengths from
			// 0.7 to 1 add themselves. Longer ones subtract: 1.4 gives -2, so with MaxR 0.5 any
			// segment longer than 1 makes the allowance negative and that bend always fails.
			if (AdD < .7f)
			{
				AdD = .7f / AdD;
				if (AdD > 4)
				{
					AdD = 4;
				}
			}
			else if (AdD > 1f)
			{
				AdD = -AdD / .7f;
				if (AdD < -4.5f)
				{
					AdD = -4.5f;
				}
			}
			if (Mathf.Abs(tmp) > MaxR + AdD)
			{
				_PIsOnLines.Add(false);
				isOnLine = false;
			}
			else
			{
				_oneR -= tmp / 2;
				_PIsOnLines.Add(true);
			}
		}

		// A solved path finishes at once; a failed one shows hints only when the balls are at
		// rest.
		if (isOnLine)
		{
			JudgeBallsOver(isOnLine);
		}
		else if (!_isDown && _veR == 0f)
		{
			JudgeBallsOver(isOnLine);
		}
	}

	public void LevelChangeFinsh()
	{
		MOtherNode.transform.localScale = Vector3.one;
		// From level 5 on, the first pass only clears isFirst; later passes may show an ad.
		if (GameDataManager.gameParam.curSelect >= 5)
		{
			if (GameDataManager.gameParam.isFirst)
			{
				GameDataManager.gameParam.isFirst = false;
				GameDataManager.Instance.writeData();
			}
			else
			{
				if (GameDataManager.gameParam.isShowAds)
				{
					//可以显示广告了
					bool s = false;
					float ss = Random.Range(0f, 1f);
					// The chance grows with levels completed since the last ad: after 3 it is
					// 3/5/1.7, about 0.35, and at _adMax the ad is certain.
					float s1 = _adParam / _adMax;
					s1 /= 1.7f;
					if (ss < s1)
					{
						s = true;
					}
					if (_adParam >= _adMax)
					{
						s = true;
					}
					if (s)
					{
						_adParam = 0;
					}
					else
					{
						_adParam++;
					}
					if (s)
					{
						//弹出广告吧
						print("尝试显示广告");
						// The range is 1 to 10, so 1 to 6 (60%) shows a normal ad; the rest try a
						// reward ad and fall back to a normal one.
						if (Random.Range(1, 11) < 7)
						{
							AdServerManager.Instance.ShowAd_Normal();
						}
						else
						{
							if (AdServerManager.Instance.isRewardAdReady())
							{
								AdServerManager.Instance.ShowAd_Reward(null);
							}
							else
							{
								AdServerManager.Instance.ShowAd_Normal();
							}
						}
					}
				}
			}
		}
		MainUI.get.OpenButton();
		_isGameStart = 1;
	}

	public void PlaySound(int id, float v = .9f)
	{
		if (GameDataManager.gameParam.isSound)
		{
			// Pitch ratio 2^((p - 22)/12) treats p as semitones relative to 22: a pitch of 22
			// plays at 1 and a pitch of 10 at 0.5.
			AudioController.Instance.SoundPlay("PianoG", v, Mathf.Pow(2, (_curPitches[id] - 22) / 12f), .35f);
		}
	}


	///回到球体一起变化的状态
	public void Refresh()
	{
		// Restarts the current level from state 1 without advancing curSelect. Balls leave, the
		// disk zooms out at 0.1 s, the level is rebuilt with balls returning staggered at 1.8 s,
		// and play resumes at 3 s.
		if (_isGameStart != 1)
		{
			return;
		}
		_inChange = false;
		_veR = 0;
		_isGameStart = 2;
		MainUI.get.CloseButton();
		LineManager.get.HideLines(LineManager.LineType_A, .05f);
		for (int i = 0; i < _len; i++)
		{
			Balls[i].Out2(0);
		}
		Sequence s = DOTween.Sequence();
		s.Pause();
		s.InsertCallback(.1f, () =>
		{
			curD.ZoomOutDisk();
		});
		s.InsertCallback(1.8f, () =>
		{
			ChangeLevel(GameDataManager.gameParam.curSelect);
			_curSelectDisk = curD.DiskInit(GameDataManager.gameParam.curSelect, false, 0f);
			curD.ZoomInDisk();
			for (int i = 0; i < _len; i++)
			{
				Balls[i].In((i * .2f + .4f), .9f);
			}
			_inChange = true;
			_isDown = false;
		});
		s.InsertCallback(3f, () =>
		{
			_isGameStart = 1;
			MainUI.get.OpenButton();
		});
		s.Play();
	}
	public void Refresh_Cover()
	{
		// Opening reveal, run only in state 2: balls enter 0.7 s apart starting at 0.7 s, and play
		// starts at 3.5 s.
		if (_isGameStart != 2)
		{
			return;
		}
		_inChange = false;
		_veR = 0;
		for (int i = 0; i < _len; i++)
		{
			Balls[i].Out3(0);
		}
		curD.ZoomHide();
		Sequence s = DOTween.Sequence();
		s.Pause();
		s.InsertCallback(.1f, () =>
		{
			curD.ZoomShow();
			MainUI.get.CloseButton();
			for (int i = 0; i < _len; i++)
			{
				Balls[i].In(.7f + i * .7f, .9f);
			}
			_inChange = true;
			_isDown = false;
		});
		s.InsertCallback(3.5f, () =>
		{
			_isGameStart = 1;
			MainUI.get.OpenButton();
		});
		s.Play();
	}



	//解决以后将进行下一关的动画
	private void JudgeBallsOver(bool isOnline)
	{
		// Win: locks input in state 2, nudges balls by a fifth of each bend toward a straight
		// line, plays each note, and reveals the segment lines one by one.
		if (isOnline)
		{
			MainUI.get.CloseButton();
			_isGameStart = 2;
			_veR = 0;
			Sequence ActionSequence = DOTween.Sequence();
			ActionSequence.Pause();
			for (int i = 1; i < _PRos.Count; i++)
			{
				_PBalls[i].Ro(-(_PRos[i - 1] - _PRos[i]) / 5, true);
			}
			// _PBalls[3] is indexed directly, so this path needs at least four balls.
			_PBalls[3].Ro(-(_PRos[0] - _PRos[2]) / 6, true);
			for (int i = 0; i < _PBalls.Count; i++)
			{
				_PBalls[i].Out(.5f + i * .15f);
				PlaySound(i, .6f);
			}
			LineManager.get.StopLines();
			// The callbacks share tt2 rather than capturing i; they fire in time order, so
			// successive calls draw segments 1, 2 and 3.
			int tt2 = 1;
			for (int i = 1; i < _PBalls.Count; i++)
			{
				ActionSequence.InsertCallback(.4f + (i - 1) * .15f, () =>
				{
					LineManager.get.ShowLines(_PBalls[tt2 - 1].BallPos, _PBalls[tt2].BallPos, LineManager.LineType_A, .6f, .8f, 1);
					tt2++;
				});
			}
			curD.ChangeBegin(2f, .75f);
			ActionSequence.InsertCallback(2.6f, () =>
			{
				// At 2.6 s MOtherNode scales to 2.6 over 3 s, and setting _inChange restarts the
				// idle spin.
				MOtherNode.transform.DOScale(2.6f, 3f).SetEase(Ease.InOutSine);
				curD.ChangeEnd();
				_inChange = true;
				_isDown = false;
			});
			ActionSequence.Play();

		}
		else
		{
			// Hints: a segment is drawn steady (0.3 s fade, 2 s hold) if a bend at either end
			// passed, otherwise as a quick double flash. The first and last segments each touch
			// one bend; a middle segment i touches bends i-2 and i-1.
			LineManager.get.StopLines();
			for (int i = 1; i < _PBalls.Count; i++)
			{
				if (i == 1)
				{
					if (_PIsOnLines[0])
					{
						LineManager.get.ShowLines(_PBalls[i - 1].BallPos, _PBalls[i].BallPos, LineManager.LineType_A, .3f, 2f, 1);
					}
					else
					{

						LineManager.get.ShowLines(_PBalls[i - 1].BallPos, _PBalls[i].BallPos, LineManager.LineType_A, .5f, .2f, 2);
					}
					continue;
				}
				if (i == _PBalls.Count - 1)
				{
					if (_PIsOnLines[_PIsOnLines.Count - 1])
					{
						LineManager.get.ShowLines(_PBalls[i - 1].BallPos, _PBalls[i].BallPos, LineManager.LineType_A, .3f, 2f, 1);
					}
					else
					{

						LineManager.get.ShowLines(_PBalls[i - 1].BallPos, _PBalls[i].BallPos, LineManager.LineType_A, .5f, .2f, 2);
					}
					continue;
				}
				if (_PIsOnLines[i - 2] || _PIsOnLines[i - 1])
				{
					LineManager.get.ShowLines(_PBalls[i - 1].BallPos, _PBalls[i].BallPos, LineManager.LineType_A, .3f, 2f, 1);
				}
				else
				{
					LineManager.get.ShowLines(_PBalls[i - 1].BallPos, _PBalls[i].BallPos, LineManager.LineType_A, .5f, .2f, 2);
				}
			}
		}
	}


	/// <summary>
	/// Serializable so each level's colour list can be edited in the inspector.
	/// </summary>
	[System.Serializable]
	public class LevelColorClass
	{
		public Color[] ColorList;
	}
}
