/*
 * When GAME_FINISHED arrives, finds the selected dish through DataManager and the DishPhaseData
 * entry with the same dishName, then shows the dish's next step. If the dish's curPhase is not 0,
 * it zooms the camera, plays the particle effect after 1 second and calls Show after the effect's
 * duration plus 1 second more. It also records and stops the timer. At phase 0, Show runs at once.
 * Show plays the phase animation, stores the next scene name, advances and saves curPhase, and
 * loads that scene after 2 seconds unless EnterCurPhaseScene loads it first. Once every phase is
 * used, it loads a fixed scene instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

/// <summary>
/// Maps a dish name to its ordered phases; a Dish's curPhase indexes into phaseData.
/// </summary>
[System.Serializable]
public class DishPhaseData
{
    public string dishName;
    public PhaseData[] phaseData;
}

[System.Serializable]
public class PhaseData
{
    public string sceneName;
    public string animationName;
}

public class GameManager : MonoBehaviour
{
    public ParticleSystem ps;
    public UnityArmatureComponent bone;
    public GameObject objGo;
    public DishPhaseData[] phaseData;

    DishPhaseData curDishPhaseData;

    Dish curDish;

    string sceneName;

    Coroutine cor;

    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("GAME_FINISHED", BiggerCamera);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("GAME_FINISHED", BiggerCamera);
    }

    void BiggerCamera(NotifyEvent evt)
    {
        var gameData = Singleton<DataManager>.Instance.GetGameData();

        curDish = Singleton<DataManager>.Instance.GetDishData(gameData.selectDishName);

        // GameUI is hidden before the checks, so it stays hidden even when the method returns
        // early.
        Singleton<GameUI>.Instance.gameObject.SetActive(false);

        if (curDish == null)
        {
            Debug.Log(gameData.selectDishName + " 菜式为空");
            return;
        }

        // The first entry whose dishName equals the selected name is used.
        for (int i = 0; i < phaseData.Length; i++)
        {
            if (phaseData[i].dishName == gameData.selectDishName)
            {
                curDishPhaseData = phaseData[i];
                break;
            }
        }

        if (curDishPhaseData == null)
        {
            Debug.Log("菜式数据为空" + curDish.name);
            return;
        }

        if (curDish.curPhase != 0)
        {
            var cam = Camera.main; // 获得你摄像机
                                   //添加CameraScale
            var cameraScale = (CameraScale)FindObjectOfType(typeof(CameraScale));
            // CameraScale is added to the main camera only when none exists in the scene.
            if (cameraScale == null)
            {
                cam.gameObject.AddComponent<CameraScale>();
            }
            Singleton<CameraScale>.Instance.SetDestScale(0.85f, 1f);
            Singleton<WaitToDoSomething>.Instance.DoThis(1f, () =>
            {
                ps.Play();
                Singleton<AudioManager>.Instance.PlayEffect("闪亮1");
                // ps.main.duration is read when this inner action runs: with a 2-second effect,
                // Show runs 1 + 3 = 4 seconds after the game finishes.
                Singleton<WaitToDoSomething>.Instance.DoThis(ps.main.duration + 1, Show);
            });

            Singleton<SushiMakeTimer>.Instance.RecordTime();
            Singleton<SushiMakeTimer>.Instance.StopTimer();

        }
        else
        {
            Show();
        }

    }


    void Show()
    {
        // curPhase is read before the increment below, so the ad shows when moving into the first
        // and third phases.
        if (curDish.curPhase == 0 || curDish.curPhase == 2)
        {
            Singleton<UI_ShowAd>.Instance.LoadNShow();
        }

        objGo.SetActive(true);
        Debug.Log(curDish.curPhase);
        // curPhase equal to or past the number of phases means every phase scene has been played.
        if (curDish.curPhase >= curDishPhaseData.phaseData.Length)
        {
            Singleton<DataManager>.Instance.SaveGameState(GameState.onGameFinished);
            bone.gameObject.SetActive(false);
            objGo.SetActive(false);

            sceneName = "餐桌";
            cor = StartCoroutine(WaitLoad(2f));
        }
        else
        {
            Singleton<DataManager>.Instance.SaveGameState(GameState.onGame);
            bone.gameObject.SetActive(true);
            bone.animation.Play(curDishPhaseData.phaseData[curDish.curPhase].animationName, 1);

            sceneName = curDishPhaseData.phaseData[curDish.curPhase].sceneName;
            // Advancing after reading the scene name makes the next GAME_FINISHED pick the
            // following phase; UpdateDishData saves it.
            curDish.curPhase++;

            cor = StartCoroutine(WaitLoad(2f));
        }

        Singleton<DataManager>.Instance.UpdateDishData(curDish);
    }

    /// <summary>
    /// Lets the player skip the wait; stopping the pending WaitLoad keeps the scene from being
    /// loaded twice.
    /// </summary>
    public void EnterCurPhaseScene()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        Debug.Log("点击过场景音效");
        Singleton<AudioManager>.Instance.PlayEffect("点击过场景音效");

        bone.gameObject.SetActive(false);
        objGo.SetActive(false);
        Singleton<SceneLoader>.Instance.LoadScene(sceneName);
    }

    IEnumerator WaitLoad(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        bone.gameObject.SetActive(false);
        objGo.SetActive(false);
        Singleton<SceneLoader>.Instance.LoadScene(sceneName);
    }
}
