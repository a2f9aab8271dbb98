/*
 * Runs a rating prompt: Show pauses the app and opens the first dialog, and each button handler
 * stores a choice in AppModel.Instance.hasRated and clears isPaused when the flow ends. A like
 * opens a native rate popup on iOS or Android, whose "complete" event reaches onRatePopUpClose, or
 * the second dialog on the Amazon target; a dislike opens the third, feedback-email dialog except
 * on Fire TV.
 */
using UnityEngine;
using UnionAssets.FLE;

public class RateItClass : MonoBehaviour {
	
	public GameObject dialog1;
	public GameObject dialog2;
	public GameObject dialog3;
	
	public void Show(){
		// Returns before pausing, so no dialog opens and isPaused is left unchanged.
		if(AppModel.Instance.targetPlatform == AppModel.TargetPlatform.Amazon && AppModel.Instance.gameManager.isFireTV()){
			//can't rate app on Fire TV
			return;
		}
		AppModel.Instance.isPaused = true;
		transform.gameObject.SetActive(true);
		dialog1.SetActive(true);
		dialog3.SetActive(false);
	}
	
	public void LikeClick(){
		dialog1.SetActive(false);
		// Liked is interim; the popup result or a second-dialog button may overwrite it.
		AppModel.Instance.hasRated = AppModel.Rated.Liked;
		// isPaused stays true until the popup's complete event arrives or a second-dialog button
		// is pressed.
		switch(AppModel.Instance.targetPlatform){
		case AppModel.TargetPlatform.iTunes:
			IOSRateUsPopUp rate_pop = IOSRateUsPopUp.Create ("Fighter Physics", "Please support us with your rating!", "Rate now", "Rate later", "Never");
			rate_pop.addEventListener("complete", onRatePopUpClose);
			break;
		case AppModel.TargetPlatform.Google:
			string app_id = string.Empty;
			AndroidRateUsPopUp rate_pop2 = AndroidRateUsPopUp.Create ("Fighter Physics", "Please support us with your rating!", app_id, "Rate now", "Rate later", "Never");
			rate_pop2.addEventListener("complete", onRatePopUpClose);
			break;
		case AppModel.TargetPlatform.Amazon:
			dialog1.SetActive(false);
			dialog2.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Maps the popup's result string to a Rated value; any other string leaves Liked in place. The
	/// dispatcher is cast back to the popup type to detach this handler.
	/// </summary>
	void onRatePopUpClose(CEvent e) {
		
		switch(AppModel.Instance.targetPlatform){
		case AppModel.TargetPlatform.iTunes:
			IOSRateUsPopUp iOSpopup = e.dispatcher as IOSRateUsPopUp;
			iOSpopup.removeEventListener("complete", onRatePopUpClose);
			
			string iOSsend_this = e.data.ToString();
			if(iOSsend_this == "RATED"){
				AppModel.Instance.hasRated = AppModel.Rated.Rated;
			}
			if(iOSsend_this == "REMIND"){
				AppModel.Instance.hasRated = AppModel.Rated.Later;
			}
			if(iOSsend_this == "DECLINED"){
				AppModel.Instance.hasRated = AppModel.Rated.Never;
			}
			break;
		case AppModel.TargetPlatform.Google:
			AndroidRateUsPopUp popup = e.dispatcher as AndroidRateUsPopUp;
			popup.removeEventListener("complete", onRatePopUpClose);
			
			string send_this = e.data.ToString();
			if(send_this == "RATED"){
				AppModel.Instance.hasRated = AppModel.Rated.Rated;
			}
			if(send_this == "REMIND"){
				AppModel.Instance.hasRated = AppModel.Rated.Later;
			}
			if(send_this == "DECLINED"){
				AppModel.Instance.hasRated = AppModel.Rated.Never;
			}
			break;
		}
		// Unpauses for every target, ending the flow LikeClick started.
		AppModel.Instance.isPaused = false;
	}
	
	public void DislikeClick(){
		AppModel.Instance.hasRated = AppModel.Rated.Disliked;
		dialog1.SetActive(false);
		// On Fire TV the email dialog is skipped and the flow ends here.
		if(AppModel.Instance.gameManager.isFireTV()){
			AppModel.Instance.isPaused = false;
		} else {
			dialog3.SetActive(true);
		}
	}
	
	public void NoEmailClick(){
		dialog3.SetActive(false);
		AppModel.Instance.isPaused = false;
	}
	
	public void SendEmail(){
		dialog3.SetActive(false);
		// The platform tag goes into the mail subject and stays empty for any other target.
		string platform = string.Empty;
		switch(AppModel.Instance.targetPlatform){
		case AppModel.TargetPlatform.Google:
			platform = "GP";
			break;
		case AppModel.TargetPlatform.Amazon:
			platform = "AMZ";
			break;
		case AppModel.TargetPlatform.iTunes:
			platform = "iOS";
			break;
		}
		// Subject and body are already percent-encoded (%20 space, %0A newline) because they are
		// joined directly into a mailto URL.
		string subject = "Fighter%20Physics%20" + platform + "%202.3.8.1%20Feedback";
		string body = "I%20like:%0AI%20dislike:%0AI%20want%20more:";
		Application.OpenURL("mailto:feedback@studio.example?subject=" 
			+ subject + "&body=" + body);
		AppModel.Instance.isPaused = false;
	}
	
	public void RateNow(){
		dialog2.SetActive(false);
		AppModel.Instance.hasRated = AppModel.Rated.Rated;
		// Only the Amazon target opens a store page; elsewhere the choice is just recorded.
		if(AppModel.Instance.targetPlatform == AppModel.TargetPlatform.Amazon){
			string url = "http://www.amazon.com/gp/mas/dl/android?p=com.velvotia.fighterphysics";
			// Devices whose model name starts with "Amazon" get the store's own URL scheme instead
			// of the web address.
			if(SystemInfo.deviceModel.StartsWith("Amazon")){
				url = "amzn://apps/android?p=com.velvotia.fighterphysics";
			}
			Application.OpenURL(url);
		}
		AppModel.Instance.isPaused = false;
	}
	
	/// <summary>
	/// Later and Never both close the second dialog and unpause, differing only in the stored Rated
	/// value.
	/// </summary>
	public void RateLater(){
		dialog2.SetActive(false);
		AppModel.Instance.hasRated = AppModel.Rated.Later;
		AppModel.Instance.isPaused = false;
	}
	
	public void RateNever(){
		dialog2.SetActive(false);
		AppModel.Instance.hasRated = AppModel.Rated.Never;
		AppModel.Instance.isPaused = false;
	}
}
