/*
 * Drives a store screen with four views, each shown through its own camera. Start records the
 * visit, fills the camera array and shows the consumable store view. The button handlers switch
 * views by activating one camera object and deactivating the rest. Going back, by button or
 * Escape, dismisses the added level and destroys this object.
 */
using UnityEngine;


public class RestAreaManager : MonoBehaviour {
	public static RestAreaManager i;
	
	public UIScrollList statList;
	public GameObject statItemPrefab;
	public SpriteText textVersion;
	public UIPanelManager panelManager;
	public Camera cameraIAP;
	public Camera cameraUnlock;
	public Camera cameraVirtualStoreConsumable;
	public Camera cameraVirtualStorePermanent;
	
	Camera[] views;
	
	//Using this to keep track of which lists needs update
	public GameObject[] listsToUpdate;
	
	void Awake () {
		i = this;
	}
	
	void Start () {
		SceneTransitions.UnblockInput();
		PlayerData.i.incStat(StatType.STORE_VISIT, 1);
		AnalyticsComponent.StoreVisit();
		
		// TurnCameraOn loops over this array, so it must be built before the first view switch.
		views = new Camera[4];
		views[0] = cameraIAP;
		views[1] = cameraUnlock;
		views[2] = cameraVirtualStoreConsumable;
		views[3] = cameraVirtualStorePermanent;
		TurnCameraOn(cameraVirtualStoreConsumable);
		
	}
	
	protected void AddStatToList(string label, float val){
		AddStatToList(label, val.ToString());
	}
	protected void AddStatToList(string label, string val){
		// Each row's prefab must hold at least two SpriteText children, in label-then-value order.
		UIListItemContainer i = statList.CreateItem(statItemPrefab);
		i.gameObject.SetActiveRecursively(true);
		SpriteText[] texts = i.GetComponentsInChildren<SpriteText>();
		texts[0].Text = label;
		texts[1].Text = val;
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			SolvaRaAudioManager.PlayButton();
			this.GoBack();
		}
	}
	
	public void ActivateAbout(){
	}

	/* ~~~ button calls ~~~ */
	public void OnButtonBack(){
		SolvaRaAudioManager.PlayButton();
		this.GoBack();
	}
	
	public void OnButtonIAP(){
		this.TurnCameraOn(cameraIAP);
	}
	
	public void OnButtonUnlock(){
		this.TurnCameraOn(cameraUnlock);
	}
	
	public void OnButtonVirtualStoreConsumable(){
		TurnCameraOn(cameraVirtualStoreConsumable);
	}
	public void OnButtonVirtualStorePermanent(){
		TurnCameraOn(cameraVirtualStorePermanent);
	}
	
	private void TurnCameraOn(Camera cam){
		for(int i = 0; i < views.Length; i++){
			views[i].gameObject.active = false;
		}
		cam.gameObject.active = true;
	}
	
	private void GoBack(){
		SceneTransitions.DismissAddedLevel();
		SolvaRaAudioManager.PlayBadSelected();
		Destroy(gameObject);
	}
	
	public void UpdateStoreItems()
	{
		foreach(GameObject list in listsToUpdate)
		{
			// Lists with no UpdateList handler are ignored instead of raising an error.
			list.SendMessage("UpdateList", SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
