/*
 * Loading-screen singleton: Awake shows the panel at originalColor, and Start fades it out over
 * 0.3s and deactivates the object. LoadScene and FadeOut reactivate it and fade to opaque before
 * loading a scene or running a callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class SceneMaster : MonoBehaviour {

	public static SceneMaster instance;

	[SerializeField]private Color originalColor;
	[SerializeField]private Image loadingPanel;

	void Awake(){
		instance = this;
		gameObject.SetActive(true);
		loadingPanel.color = originalColor;
	}

	void Start(){
		loadingPanel.DOFade(0, 0.3f).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	public void LoadScene(int sceneIndex){
		ChangeScene(string.Empty, sceneIndex);
	}

	public void LoadScene(string sceneName){
		ChangeScene(sceneName);
	}

	/// <summary>
	/// A non-empty name takes precedence over the index; with both defaults the fade runs but
	/// nothing loads.
	/// </summary>
	private void ChangeScene(string sceneName = "", int sceneIndex = -1){
		gameObject.SetActive(true);

		loadingPanel.DOFade(1, 0.3f).OnComplete(()=>{
			if(sceneName != string.Empty){
				SceneManager.LoadScene(sceneName);
			} else if(sceneIndex != -1){
				SceneManager.LoadScene(sceneIndex);
			}
		});
	}

	public void FadeOut(Action OnComplete){
		gameObject.SetActive(true);

		loadingPanel.DOFade(1, 0.3f).OnComplete(()=>{
			if(OnComplete != null){
				OnComplete();
			}
		});
	}

	public static Scene GetActiveScene(){
		return SceneManager.GetActiveScene();
	}
}
