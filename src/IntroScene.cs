/*
 * Plays the intro as a timed chain of scenes. Each scene's time schedules a fade-out one second
 * before NextScene advances sceneIndex and activates the next scene. Some indices add effects such
 * as a zoom, a falling boss and a camera-shaking bomb, and the last ones open dialogs. Finishing
 * the final dialog sets the intro preference to 0 and loads the main scene. Skipping cancels the
 * current scene's pending invokes and then advances early.
 */
using UnityEngine;
using DG.Tweening;

public class IntroScene : MonoBehaviour {
	GameData gd = GameData.GetInstance();
	PersistData pd = PersistData.GetInstance();

	public GameManager gm;

	public PlayBone[] sceneList;

	public GameObject fadeIn;
	public GameObject fadeOut;

	public TweenAlpha tweenFadeOut;

	public GameObject gscene1;
	public GameObject gscene2;
	public GameObject gscene3;

	public GameObject btnSkip;

	public DialogSystem dialogSystem;

	public Loading cLoading;

	public Transform bossKing;

	public tk2dCamera tkcam;

	GameObject bomb;

	public int sceneIndex = 0;
	public AudioClip snd_scene0;
	public AudioClip snd_boss_hand;
	public AudioClip snd_scene3;//boss screem

	float sfxVolume;
	private void Start () {
		sfxVolume = pd.sfxVolume;

		// Scene 0 starts here; NextScene increments sceneIndex before showing a scene, so it
		// handles index 1 onward.
		float time = sceneList[sceneIndex].time;
		sceneList[sceneIndex].gameObject.SetActive(true);
		if(snd_scene0 != null){
			gm.PlaySound(snd_scene0, pd.bgmVolume, true);
		}
		
		Invoke("PlayBossHand", 3f);
		Invoke("CoFadeOut", time-1f);
		Invoke("NextScene", time);
	}
	
	private void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) == true) {
			OnClickSkip();
		}
	}

	private void PlayBossHand(){
		if(snd_boss_hand != null){
			NGUITools.PlaySound(snd_boss_hand, 3f);
		}
	}

	public void OnClickSkip(){
		// The last scene cannot be skipped; it waits on its dialog instead of a timer.
		if(sceneIndex >= sceneList.Length-1){
			return;
		}

		sceneList[sceneIndex].gameObject.SetActive(false);
		
		if(IsInvoking("CoFadeOut")){
			CancelInvoke("CoFadeOut");
		}
		
		// Each scene schedules different invokes, so only the current scene's ones are cancelled,
		// and a bomb already spawned in scene 3 is destroyed too.
		if(sceneIndex == 0){
			CancelInvoke("PlayBossHand");
		}
		else if(sceneIndex == 2){
			CancelInvoke("ZoomIn");
		}
		else if(sceneIndex == 3){
			if(bomb != null){
				Destroy(bomb);
			}
			CancelInvoke("CoBomb");
			CancelInvoke("CoShake");
		}
		
		CancelInvoke("NextScene");
		NextScene();
	}

	public void NextScene(){
		float time = 0;

		sceneIndex++;

		if(sceneIndex >= sceneList.Length){
			return;
		}

		gscene1.SetActive(false);
		gscene2.SetActive(false);
		gscene3.SetActive(false);

		fadeOut.SetActive(false);
		fadeIn.SetActive(true);
		sceneList[sceneIndex].gameObject.SetActive(true);
		
		time = sceneList[sceneIndex].time;

		switch(sceneIndex){
		case 0: //Logo Scene
		break;
		
		case 1://touch scene		
			// Sfx volume is lowered for the touch scene and restored at scene 2 from the value
			// saved in Start.
			pd.sfxVolume = 0.2f;
			gscene1.SetActive(true);			
		break;
		
		case 2: //gun scene
			gm.ClearShotLayer();
			pd.sfxVolume = sfxVolume;

			gscene2.SetActive(true);
			Invoke("ZoomIn", time-0.7f);
		break;
		
		case 3://boss king scene
			tkcam.ZoomFactor = 2.18f;
			
			bossKing.DOMoveY(-2f, 3f).SetDelay(1f);
			
			gscene2.SetActive(false);
			gscene3.SetActive(true);
			
			Invoke("CoBomb", 1f);
		break;
		
		case 4://boss
			CancelInvoke("CoShake");
			
			if(snd_scene3 != null){
				gm.PlaySound(snd_scene3, pd.bgmVolume, true);
			}
		break;
		
		case 5://boss
		
		break;
			
		case 6://dialog1
		case 7://dialog2
		case 8://dialog3
			OpenDialogSystem();
		break;
		
		case 9://dialog4
			// Index 9 returns before the fade and NextScene invokes are scheduled, so the intro
			// then waits for the dialog to finish.
			btnSkip.SetActive(false);
			OpenDialogSystem();
			//endScene			
			return;
		default:
		break;
		}
		
		Invoke("CoFadeOut", time-1f);
		Invoke("NextScene", time);
	}

	private void CoBomb(){
		bomb = Instantiate(Resources.Load("prefabs/Effect/BombPack")) as GameObject;
				
		BombPack b = bomb.GetComponent<BombPack>();
		b.time = 3f;
		bomb.transform.parent = gm.transform;
		
		// Shakes the camera every 0.3 seconds until a skip or scene 4 cancels it.
		InvokeRepeating("CoShake", 0f, 0.3f);
	}
		
	private void CoShake(){
		bomb = null;
		gm.ShakeCamera(2);
	}
		
	private void ZoomIn(){
		DOTween.To(()=>tkcam.ZoomFactor, x=>tkcam.ZoomFactor=x, 10f, 0.5f);
	}

	private void CoFadeOut(){
		// The last scene gets no fade overlay, but any open dialog is hidden every time.
		if(sceneIndex < sceneList.Length-1){
			tweenFadeOut.ResetToBeginning();
			tweenFadeOut.PlayForward();
			fadeOut.SetActive(true);		
		}

		dialogSystem.gameObject.SetActive(false);
	}

	private void OpenDialogSystem(){
		if(gd.mainSpeechDBList.Count > 0){
			dialogSystem.SetSpeechData(gd.mainSpeechDBList);
			dialogSystem.gameObject.SetActive(true);
			
			// Dialog entries are keyed by a fixed prefix plus the scene index, so scenes 6 to 9
			// map to four entries.
			string entryID = "인트로" + sceneIndex;
			
			if(gd.mainSpeechEntryDBList.ContainsKey(entryID)){
				dialogSystem.Show(gd.mainSpeechEntryDBList[entryID]);
			}
		}
	}
	
	public void OnFinishDialogSystem(){
		if(dialogSystem.speechId == "인트로9"){
			// The intro flag is saved only when the battery check passes; the main scene loads
			// either way.
			if(!PersistData.IsLackBattery()){
				PlayerPrefs.SetInt("intro", 0);
				PlayerPrefs.Save();
			}
			
			cLoading.LoadLevel("MainScene");
		}
	}
}
