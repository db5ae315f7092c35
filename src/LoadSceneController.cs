/*
 * Initializes TwitterHelper and FacebookHelper, then loads the Title scene without running the
 * base Start.
 */
using UnityEngine;

[System.Serializable]
public class LoadSceneController : SceneController
{
	public LoadSceneController(){
	}
	
	public override void Start(){
		TwitterHelper.Init();
		FacebookHelper.Init();

		Application.LoadLevel("Title");
	}
}
