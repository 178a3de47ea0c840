/*
 * Splash screen that activates the Facebook app, initializing the SDK first if needed. After 0.2s
 * it preloads SelectChapter with activation held back, and at 2.5s it fades the loading panel and
 * then releases activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class Splash : MonoBehaviour {

	static InitDelegate cw;

	private void Awake(){
		if(FB.IsInitialized){
			FB.ActivateApp();
		} else {
			FB.Init(() => {
				FB.ActivateApp();
			});
		}
	}

	void Start(){
		AsyncOperation async = null;


		StartCoroutine(Delay(0.2f, () => {
			async = SceneManager.LoadSceneAsync("SelectChapter");
			async.allowSceneActivation = false;
		}));


		StartCoroutine(Delay(2.5f, () => {
			SceneMaster.instance.FadeOut(() => {
				if(async != null){
					async.allowSceneActivation = true;
				}
			});
		}));
	}

	IEnumerator Delay(float delay, Action OnComplete){
		yield return new WaitForSeconds(delay);
		OnComplete();
	}

	/// <summary>
	/// Sends the request and passes the response text to the callback on success; otherwise it logs
	/// the error.
	/// </summary>
	IEnumerator Request(UnityEngine.Networking.UnityWebRequest www, OnComplete onComplete){
		yield return www.Send();

		if(www.error == null){
			var results = www.downloadHandler.text;
			onComplete(results);
		} else {
			Debug.Log(www.error);
		}
	}

	public void ClearData(){
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}
}
