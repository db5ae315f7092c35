/*
 * Drives a character between idle, sitting and action animations, choosing the Cautions_ clip
 * variants while the news flag is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NejikoController : MonoBehaviour {
	public bool news = false;
	/// <summary>
	/// Guards NejikoIdle and NejikoSitDown, so each crossfade fires only on an actual change of
	/// state.
	/// </summary>
	private bool sitDown = false;

	// Use this for initialization
	public virtual void Start () {
		animation.Play("idle");
	}
	
	public virtual void NejikoIdle () {
		if(!sitDown) return;
		
		if(news)
			animation.CrossFade("Cautions_idle");
		else
			animation.CrossFade ("idle");
		sitDown = false;
	}
	
	public virtual void NejikoSitDown() {
		if(sitDown) return;
		
		if(news)
			animation.CrossFade("Cautions_sitsDown");
		else
			animation.CrossFade("sitsDown");
		sitDown = true;
	}
	
	public virtual void NejikoAction() {
		if(news){
			// Plays the action at once, then queues the matching idle to follow when it completes.
			animation.CrossFadeQueued("Cautions_action", 0.3f, QueueMode.PlayNow);
			animation.CrossFadeQueued("Cautions_idle", 0.3f, QueueMode.CompleteOthers);
		}else{
			animation.CrossFadeQueued("action", 0.3f, QueueMode.PlayNow);
			animation.CrossFadeQueued("idle", 0.3f, QueueMode.CompleteOthers);
		}
	}
	
	public virtual IEnumerator NejikoAction2() {
		if(news){
			animation.CrossFadeQueued("Cautions_action2", 0.3f, QueueMode.PlayNow);
			animation.CrossFadeQueued("Cautions_idle", 0.3f, QueueMode.CompleteOthers);
		}else{
			animation.CrossFade("action2");
			// news is read again after the wait, since NewsAction or ResetNewsAction may have run
			// meanwhile.
			yield return new WaitForSeconds(1.7f);
			if(news)
				animation.CrossFade("Cautions_idle");
			else
				animation.CrossFade("idle");
		}
	}

	public virtual void NewsAction() {
		news = true;
		if(animation.IsPlaying("idle"))
			animation.CrossFade ("Cautions_idle");
	}
	
	public virtual void ResetNewsAction() {
		// Only when news was set does it play the end clip and then return to plain idle.
		if(news) {
			news = false;
			animation.CrossFadeQueued("Cautions_end", 0.3f, QueueMode.PlayNow);
			animation.CrossFadeQueued ("idle", 0.3f, QueueMode.CompleteOthers);
		}
	}
}
