/*
 * Exit-confirmation dialog with three buttons: quit, stay, or open the platform's more-games page.
 * Init picks its layout from the native side. When a small full-screen ad is ready, the panel
 * grows to 720 and the ad is shown. Otherwise it uses the 200-high panel with panelBgX. Hide
 * dismisses the dialog and restores the native views.
 */
using UnityEngine;

public class DialogExitController : MonoBehaviour, OnButtonClickListener{
	
	public GameObject buttonYes;
	public GameObject buttonNo;
	public GameObject buttonMoreGames;
	
	public UIWidget panelBg;
	public GameObject panelBgX;
	
	private void Awake(){
		GameHelper.InitButtonClickListener(buttonYes, 0, this);
		GameHelper.InitButtonClickListener(buttonNo, 1, this);
		GameHelper.InitButtonClickListener(buttonMoreGames, 2, this);
	}
	
	public void OnButtonClick(int buttonId){
		switch(buttonId){
		case 0:
			Application.Quit();
			break;
		case 1:
			Hide();
			break;
		case 2:
			Platform.ShowMoreGames();
			break;
		}
	}
	
	public void Init(){
		bool fakeReady = Platform.IsFullScreenSmallReady();
		Debug.Log("is full screen ready? " + fakeReady);
		
		// The feature view is hidden on both paths; Hide shows it again.
		Platform.HideFeatureView();
		if(fakeReady){
			panelBg.height = 720;
			panelBgX.SetActiveRecursively(false);
			Platform.ShowFullScreenExitSmall();
			
		}else{
			panelBgX.SetActiveRecursively(true);
			panelBg.height = 200;
		}
	}
	
	public void Hide(){
		GameHelper.DismissDialog(this);
		Platform.HideFullScreenSmall();
		Platform.ShowFeatureView();
	}
	
}
