/*
 * Counts placed ornaments for the selected dish. Start takes the count from the first platingData
 * entry whose dishName equals the saved selectDishName. Every SETUP_ORNAMENT notification lowers
 * the count and posts GAME_FINISHED once it reaches zero or below.
 */
using UnityEngine;

[System.Serializable]
public class PlatingCountData{
	public string dishName;
	public int count;
}
public class Plating_Manager : MonoBehaviour {
	
	public PlatingCountData[] platingData;
	private int count;
	// Use this for initialization
	void Awake () {
		MyNotificationCenter.GetInstance().RegisterObserver("SETUP_ORNAMENT",SetupOrnament);
	}
	void OnDestroy(){
		MyNotificationCenter.GetInstance().RemoveObserver("SETUP_ORNAMENT",SetupOrnament);
	}

	void Start () {
		GameData gameData = Singleton<DataManager>.Instance.GetGameData();
		foreach(PlatingCountData d in platingData){
			if(d.dishName == gameData.selectDishName){
				count = d.count;
				break;
			}
		}
	}
	
	private void SetupOrnament(NotifyEvent evt){
		count--;
		// If no entry matches, count stays 0, so the first notification already finishes the game.
		if(count<=0){
			MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED",this.gameObject));
		}
	}
}
