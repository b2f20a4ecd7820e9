/*
 * On the title screen, Start resets dish and time data, saves the title game state, clears every
 * observer and starts the music. StartCreateRole then spawns a random role prefab, never the same
 * one twice in a row. Each spawn raises the prefab's side armature sorting order by a cycling
 * offset and schedules the next spawn after 3 to 6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Title_RoleCreator: MonoBehaviour {
	//预制体
	public GameObject[] prefRoles;
	private int orderIndex;
	private int _randomNum;
	private int _preNum;
	// Use this for initialization
	void Start () {
		Singleton<DataManager>.Instance.InitDish();
		Singleton<DataManager>.Instance.InitMakeTimeAndAllTime();
		Singleton<DataManager>.Instance.SaveGameState(GameState.onTitle);
		MyNotificationCenter.GetInstance().RemoveAllObservers();
		//播放背景音乐
		Singleton<AudioManager>.Instance.PlayBGM("BGM");
		//打开延迟显示
		Singleton<SceneLoader>.Instance.ShowScene();
	}
	//开始生成角色
	public void StartCreateRole(){
		StartCoroutine(CreateRole(0));
	}
	//生成角色
	IEnumerator CreateRole(float seconds){
		yield return new WaitForSeconds(seconds);
		//重复随机
		do{
			_preNum = _randomNum;
			_randomNum = Random.Range(0,prefRoles.Length);
		}while(_preNum == _randomNum);
		GameObject obj = Instantiate(prefRoles[_randomNum]);
		obj.GetComponent<Title_Role>().boneWalkSide.sortingOrder += orderIndex;
		// Offsets cycle through 0..9; for example, the eleventh role gets +0 again.
		orderIndex++;orderIndex = orderIndex%10;
		//最大数为角色orderLayer数
		StartCoroutine(CreateRole(Random.Range(3f,6f)));
	}
}
