/*
 * A post window that carries an image as well as a message. It shows a square crop of the image as
 * a thumbnail, posts both to Twitter or Facebook on OK, and destroys both textures when it is
 * destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class YRImagePostWindow : YRMessagePostWindow {
	public Renderer thumbnailRenderer;
	private Texture2D image;
	private Texture2D thumbTex;
	
	public virtual void Show(SNS sns, String message, Texture2D image) {
		// The image is stored first because ShowMessageWindow reads it to build the thumbnail.
		this.image = image;
		base.Show(sns, message);
	}
	
	override protected void ShowMessageWindow() {
		var size = Mathf.Min(image.width, image.height);
		thumbTex = new Texture2D(size, size);
		// A portrait image is cropped to a vertically centred square: 640 by 960 gives a 640
		// square starting at y 160. A landscape image takes its leftmost square instead.
		if (image.width < image.height) {
			thumbTex.SetPixels(image.GetPixels(0, (image.height - image.width)/2, image.width, image.width));
		} else {
			thumbTex.SetPixels(image.GetPixels(0, 0, image.height, image.height));
		}
		thumbTex.Apply();
		thumbnailRenderer.material.mainTexture = thumbTex;
		
		base.ShowMessageWindow();
	}
	
	override public void OnOKButtonClicked() {
		if (sns == SNS.Twitter) {
			TwitterHelper.PostMessageWithScreenshot(message, image);
		} else {
			FacebookHelper.PostMessageWithScreenshot(message, image);
		}
		if (target != null) target.SendMessage(okButtonClickedMessage, this, SendMessageOptions.DontRequireReceiver);
		// Any SNS that is not Twitter is posted through FacebookHelper.
		MissionManager.GetInstance().Check(MissionType.SNS);
		base.Hide();
	}
	
	virtual public void OnDestroy() {
		// The window owns both the passed image and the thumbnail, so neither texture outlives it.
		if (image) Destroy(image);
		if (thumbTex) Destroy(thumbTex);
	}
}
