/*
 * Runs a scripted conversation. Show takes an entry's range of speech rows from the list given to
 * SetSpeechData, loads the speaker portraits for that range, and types each line into the label by
 * character or by word on a repeating invoke. When a line is fully shown, NextSpeech is scheduled
 * after skipTime; OnClickOk either completes the current line or advances at once. Rows can carry
 * events that shake the camera, flash a color, change skipTime or pass an action number to owner.
 * Closing only deactivates the object, and OnDisable cancels pending invokes, destroys the
 * portraits and sends OnFinishDialogSystem to owner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;

public class DialogSystem : MonoBehaviour 
{
	/// <summary>
	/// When set, both the Escape key and OnClickOk are ignored, so the dialog advances only on its
	/// own timer.
	/// </summary>
	public bool disableOk = false;

	public GameObject owner; // 핸들러 이벤트를 받을 오브젝트.

	public UILabel txt_name;
	public UILabel txt_dialog;
	public Transform facePool;
	public Transform facePosLeft;
	public Transform facePosRight;
	public UISprite spr_eff;

	/// <summary>
	/// Delay in seconds between a line finishing and the next one starting. A row event can
	/// overwrite it, and the new value stays for all later lines.
	/// </summary>
	public float skipTime = 3.0f;
	public TypingType typingType = TypingType.CHARACTOR;
	public float typingTime = 0.1f;

	/// <summary>
	/// Written by the action event just before OnAction is sent, so the owner can read it inside
	/// its handler.
	/// </summary>
	public int actionNum { set; get; }

	// 대화상자.

	private PersistData pd = PersistData.GetInstance();
	private GameData gd = GameData.GetInstance();

	private List<SpeechDB> speechDBList;
	private string[] wordList;

	private int curSpchIdx;
	private int lastSpchIdx;
	private int curWordIdx;
	private bool isTyping;

	/// <summary>
	/// Portrait instances keyed by FaceId, built in MakeFace and parked hidden under facePool when
	/// not shown.
	/// </summary>
	private Dictionary<string, GameObject> faceList = new Dictionary<string, GameObject>();

	public string speechId { set; get; }
	private string heroName;

	//-------------------------------------------------------------
	private void OnDisable()
	{
		CancelInvoke( "CoTyping" );
		CancelInvoke( "NextSpeech" );

		this.wordList = null;

		// Portraits are instantiated per conversation, so they are destroyed here rather than kept
		// for the next dialog.
		foreach( KeyValuePair<string, GameObject> ee in this.faceList ) {
			Destroy( ee.Value );
		}
		this.faceList.Clear();

		if (this.owner != null) {
			this.owner.SendMessage ("OnFinishDialogSystem", SendMessageOptions.DontRequireReceiver);
		}
	}

	//-------------------------------------------------------------
	private void Update()
	{
		if (this.disableOk) {
			return;
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {

			// Escape closes the dialog only when pd.intro equals 1; otherwise the key is ignored.
			if( pd.intro != 1 ) {
				return;
			}

			this.Close();

		}
	}

	//-------------------------------------------------------------
	public void SetSpeechData( List<SpeechDB> dbList )
	{
		this.speechDBList = dbList;
	}

	//-------------------------------------------------------------
	public void Show( SpeechEntryDB entry )
	{
		this.actionNum = 0;
		this.curWordIdx = 0;
		this.curSpchIdx = 0;

		// With the text cleared and curWordIdx at 0, the first CoTyping tick starts the line from
		// empty.
		this.txt_dialog.text = string.Empty;

		this.speechId = entry.SpeechId;
		this.curSpchIdx = entry.StartIdx;
		this.lastSpchIdx = entry.EndIdx;

		// Portraits are loaded for every row from StartIdx to EndIdx before the first one is
		// shown.
		this.MakeFace();
		this.ShowFace();

		LangMgr.Instance.SetUILabelFont( this.txt_dialog );
		if ( this.typingType == TypingType.NONE ) {
			this.isTyping = false;
			this.txt_dialog.text = gd.GetSpeechTextDialogue( this.speechDBList, this.curSpchIdx );
		} else {
			// Word mode must fill wordList before CoTyping first runs, because CoTyping indexes
			// into that array.
			if (this.typingType == TypingType.WORD) {
				this.SplitWord (this.curSpchIdx);
			}
			this.isTyping = true;
			this.InvokeRepeating("CoTyping", 0f, this.typingTime); // 타이핑 효과.
		}

		// The stored hero name is read once per Show. SetName substitutes it wherever a row's name
		// is "[hero]".
		this.heroName = PlayerPrefs.GetString( "heroname" );
		this.SetName();

		this.gameObject.SetActive(true);

		// The first row's events fire here after activation; later rows fire theirs from
		// NextSpeech.
		this.CheckEvent();
	}

	//-------------------------------------------------------------
	private void SetName()
	{
		LangMgr.Instance.SetUILabelFont( this.txt_name );

		string name = gd.GetSpeechTextName( this.speechDBList, this.curSpchIdx);
		this.txt_name.text = (name == "[hero]") ? this.heroName : name;
	}

	//-------------------------------------------------------------
	public void Close()
	{
		this.gameObject.SetActive(false);
	}

	//-------------------------------------------------------------
	private void MakeFace()
	{
		for (int i = this.curSpchIdx; i <= this.lastSpchIdx; i++) {

			SpeechDB db = this.speechDBList[i];
			// A FaceId of "~" marks a row with no portrait. It is skipped here, so ShowFace finds
			// no entry for it and shows nothing.
			if (db.FaceId == "~") {
				continue;
			}

			// Rows that share a FaceId reuse one instance.
			if (this.faceList.ContainsKey (db.FaceId) == false) {
				UnityEngine.Object obj = Resources.Load ("Prefabs/UI/Face/" + db.FaceId);
				if (obj != null) {
					GameObject faceObj = GameObject.Instantiate (obj) as GameObject;
					faceObj.transform.parent = this.facePool;
					faceObj.transform.localScale = Vector3.one;
					faceObj.SetActive (false);

					this.faceList.Add (db.FaceId, faceObj);
				}
			}
		}
	}

	//-------------------------------------------------------------
	private void ShowFace()
	{
		string faceId = this.speechDBList [this.curSpchIdx].FaceId;
		if (this.faceList.ContainsKey (faceId) == false) {
			return;
		}

		GameObject obj = this.faceList[faceId];
		obj.SetActive(true);
		// FacePos 0 puts the portrait on the left anchor; any other value puts it on the right.
		if ( this.speechDBList[ this.curSpchIdx ].FacePos == 0 ) {
			obj.transform.parent = this.facePosLeft;
			obj.transform.localScale = Vector3.one;
		}
		else {
			obj.transform.parent = this.facePosRight;
			obj.transform.localScale = Vector3.one;
		}
		obj.transform.localPosition = Vector3.zero;
	}

	//-------------------------------------------------------------
	private void HideFace()
	{
		// Returns the portraits at both anchors to facePool, hidden, before the next row's
		// portrait is shown.
		for (int i = 0; i < this.facePosLeft.childCount; i++)
		{
			Transform child = this.facePosLeft.GetChild(i);
			child.parent = this.facePool;
			child.gameObject.SetActive(false);
		}

		for (int i = 0; i < this.facePosRight.childCount; i++)
		{
			Transform child = this.facePosRight.GetChild(i);
			child.parent = this.facePool;
			child.gameObject.SetActive(false);
		}
	}

	//-------------------------------------------------------------
	private void SplitWord( int idx )
	{
		this.wordList = null;
		// An index past the end of the list leaves wordList null.
		if (idx >= this.speechDBList.Count) {
			return;
		}

		string text = gd.GetSpeechTextDialogue( this.speechDBList, idx );
		// Splits on single spaces only. For example, "go now" gives two words, typed as "go " and
		// then "now ".
		this.wordList = text.Split(" ".ToCharArray());
	}

	//-------------------------------------------------------------
	private void CoTyping()
	{
		if (this.curWordIdx == 0) {
			this.txt_dialog.text = string.Empty;
		}

		// 글자 하나씩 찍기.
		string text = gd.GetSpeechTextDialogue( this.speechDBList, this.curSpchIdx );
		// Each tick appends one character in this mode, or one word plus a space otherwise. With
		// typingTime 0.1, a 20-character line takes about two seconds. When the index passes the
		// end, the repeat is cancelled and NextSpeech is scheduled after skipTime.
		if ( this.typingType == TypingType.CHARACTOR ) {
			if (this.curWordIdx >= text.Length) {
				this.isTyping = false;
				this.CancelInvoke("CoTyping");
				this.Invoke("NextSpeech", this.skipTime); // 글타이핑이 끝나면 지정시간 후에 NextSpeech.
				return;
			}
			this.txt_dialog.text += text.Substring(this.curWordIdx++, 1);
		}
		else {
			if (this.curWordIdx >= this.wordList.Length) {
				this.isTyping = false;
				this.CancelInvoke("CoTyping");
				this.Invoke("NextSpeech", this.skipTime); // 글타이핑이 끝나면 지정시간 후에 NextSpeech.
				return;
			}
			this.txt_dialog.text += this.wordList[this.curWordIdx++];
			this.txt_dialog.text += " ";
		}
	}

	//-------------------------------------------------------------
	private void NextSpeech()
	{
		// Advancing past lastSpchIdx closes the dialog, which runs OnDisable and notifies owner.
		this.curSpchIdx++;
		if(this.curSpchIdx > this.lastSpchIdx) {
			this.Close();
			return;
		}

		// Events run before the new portrait and text, so a flash or shake lands with the line it
		// belongs to.
		this.CheckEvent();
		this.HideFace();
		this.ShowFace();

		if (this.typingType == TypingType.NONE) {
			this.isTyping = false;
			this.txt_dialog.text = gd.GetSpeechTextDialogue( this.speechDBList, this.curSpchIdx );
		}
		else {
			// Both branches restart at the first character or word; only word mode has to rebuild
			// wordList.
			if ( this.typingType == TypingType.CHARACTOR) {
				this.curWordIdx = 0;
			}
			else {
				this.curWordIdx = 0;
				this.SplitWord (this.curSpchIdx);
			}
			this.isTyping = true;
			this.InvokeRepeating("CoTyping", 0f, this.typingTime); // 타이핑 효과.
		}
		this.SetName();
	}

	//-------------------------------------------------------------
	private void CheckEvent()
	{
		if (this.speechDBList == null) {
			return;
		}

		// EventId holds events separated by "/", each either "name" or "name=value", and "~" means
		// none. For "A=3/B" the loop handles A with value 3, then B.
		string eventId = this.speechDBList [this.curSpchIdx].EventId;
		if (eventId == "~") {
			return;
		}

		string[] evtList = eventId.Split ("/".ToCharArray ());
		for (int iEvt = 0; iEvt < evtList.Length; iEvt++) {
			string[] evt = evtList [iEvt].Split ("=".ToCharArray());
			switch( evt[0] ) {
			case "흔들림":	
				// The value is the number of shake steps passed to CoShakeCamera.
				int count = int.Parse (evt [1]);
				StartCoroutine (CoShakeCamera(count));
				break;

			case "번쩍":
				this.PlayEffectColor( Color.white, 0.2f );
				break;

			case "출혈":
				this.PlayEffectColor( Color.red, 0.2f );
				break;

			case "스킵타임":
				// Parsed with the invariant culture, so "0.5" reads the same on any device locale.
				float sec = float.Parse (evt [1], CultureInfo.InvariantCulture);
				this.skipTime = sec;
				break;

			case "액션":
				this.actionNum = int.Parse (evt [1]);
				this.owner.SendMessage ("OnAction", SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}// CheckEvent().

	//-------------------------------------------------------------
	private IEnumerator CoShakeCamera( int count )
	{
		// Each step offsets the camera 0.1 units in a random direction for 0.05 seconds and then
		// puts it back. A count of 3 takes about 0.15 seconds.
		Vector3 orgCamPos = Camera.main.transform.position;
		for( int i = 0; i < count; i++ ) {
			float radius = 0.1f;
			int ang = UnityEngine.Random.Range( 0, 360 );
			float rx = radius * Mathf.Cos( Mathf.Deg2Rad * ang );
			float ry = radius * Mathf.Sin( Mathf.Deg2Rad * ang );
			Vector3 pos = orgCamPos;
			pos.x += rx;
			pos.y += ry;
			Camera.main.transform.position = pos;

			yield return new WaitForSeconds(0.05f);

			Camera.main.transform.position = orgCamPos;
		}
		// Restored once more after the loop so the camera always ends where it started.
		Camera.main.transform.position = orgCamPos;

		yield return null;
	}// CoShakeCamera().

	//-------------------------------------------------------------
	private void PlayEffectColor( Color cc, float time )
	{
		this.spr_eff.gameObject.SetActive( true );
		// The sprite starts fully transparent in the given color, and the tween raises alpha to 1
		// over time. OnEffectColorComplete then hides it.
		cc.a = 0;
		this.spr_eff.color = cc;

		DOTween.ToAlpha( ()=>this.spr_eff.color, x=>this.spr_eff.color = x, 1f, time)
			.OnComplete(OnEffectColorComplete)
			;
	}

	//-------------------------------------------------------------
	private void OnEffectColorComplete()
	{
		this.spr_eff.gameObject.SetActive( false );
	}

	//-------------------------------------------------------------
	public void OnClickOk()
	{
		if (this.disableOk) {
			return;
		}

		// A click during typing shows the whole line and keeps the usual skipTime wait. A click
		// after that cancels the wait and advances immediately.
		if (this.isTyping) {
			this.CancelInvoke("CoTyping");
			this.isTyping = false;

			this.txt_dialog.text = gd.GetSpeechTextDialogue( this.speechDBList, this.curSpchIdx );
			this.Invoke("NextSpeech", this.skipTime); // 글타이핑이 끝나면 지정시간 후에 NextSpeech.
		}
		else {
			this.CancelInvoke( "NextSpeech" );
			this.NextSpeech();
		}
	}

	//-------------------------------------------------------------
	public void OnClickSkip()
	{
		this.Close();
	}

}// DialogSystem.
