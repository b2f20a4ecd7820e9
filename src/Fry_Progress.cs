/*
 * Runs the frying or boiling minigame as a state machine. OpenFire moves it from idle to cooking,
 * and UpdateCooking then raises curProgress each frame and redraws the bar. phaseData is an
 * ordered list of checkpoints. When progress reaches the current one, the state becomes wait, and
 * the phase ends once the fire level equals its fireSize and, if it has an ingredient prefab,
 * Fry_NextPhase has arrived. FinishedCurPhase moves to the next checkpoint and resumes cooking.
 * After the last checkpoint, reaching maxProgress finishes the game and posts CLOSE_FIRE and
 * GAME_FINISHED.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One checkpoint: progress is in the same units as maxProgress, fireSize is the level required to
/// pass it, a non-null sprite shows a tip and lets the fire buttons work, and prefSoy is spawned
/// when the checkpoint is reached.
/// </summary>
[System.Serializable]
public class FryPhaseData
{
    public GameObject obj;
    public GameObject prefSoy;
    public Sprite sprite;
    public int fireSize;
    public float progress;
}

public class Fry_Progress : Singleton<Fry_Progress>
{
    public Image img;
    public float maxProgress;
    public GameObject objTips;
    public Image imgTips;

    public int dumplingCount = 4;
    public float frySpeed = 1f;

    public FryPhaseData[] phaseData;

    public bool IsFry; // 煎还是煮

    enum State
    {
        disable,
        idle,
        cooking,
        wait,
        finished
    }

    private bool isAddSoy = false;
    private bool isFireRight = false;

    /// <summary>
    /// State starts at disable, its first member, so nothing cooks until dumplingCount reaches zero
    /// in Start or SetupDumpling and sets idle.
    /// </summary>
    private State state;
    private float curProgress;
    private int index;
    private Sprite createdSprite;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("Fry_NextPhase", NextPhase);
    }

    // Start is called before the first frame update
    void Start()
    {

        ResetTexture();

        for (int i = 0; i < phaseData.Length; i++)
        {
            Vector2 pos = phaseData[i].obj.transform.localPosition;
            // Places each checkpoint marker along the bar: with progress 50, maxProgress 100 and a
            // 400-pixel texture, x = (0.5 - 0.45) * 400 = 20.
            pos.x = (phaseData[i].progress / maxProgress - 0.45f) * img.sprite.texture.width;
            phaseData[i].obj.transform.localPosition = pos;
        }

        // A count of zero set in the scene skips dumpling placement and goes straight to idle.
        if (dumplingCount == 0)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Set_FryFood_Over", gameObject));
            state = State.idle;
            var go = GameObject.Find("OpenFire");
            if (go != null)
            {
                Singleton<Tips_Touch>.Instance.ShowFinger(go.transform.position + Vector3.up);
            }
        }

        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("Fry_NextPhase", NextPhase);
    }

    /// <summary>
    /// Records that the ingredient step is done; if the fire already matches, the phase ends now,
    /// otherwise FireSize ends it once the level matches.
    /// </summary>
    void NextPhase(NotifyEvent evt)
    {
        isAddSoy = true;
        if (isFireRight)
        {
            FinishedCurPhase();
        }
    }

    private void Update()
    {
        switch (state)
        {
            case State.disable:
                break;
            case State.idle:
                break;
            case State.cooking:
                {
                    UpdateCooking();
                    break;
                }
            case State.wait:
                break;
            case State.finished:
                break;
        }
    }

    void UpdateCooking()
    {
        // 跟随时间变化生产进度
        curProgress += Time.deltaTime * frySpeed;
        // Progress is capped at maxProgress, so the finishing check below is reached and the bar
        // never grows past the full texture.
        curProgress = curProgress > maxProgress ? maxProgress : curProgress;

        ResetTexture();

        if (index < phaseData.Length)
        {
            // 是否需要检测
            var data = phaseData[index];
            // Reaching a checkpoint sets wait, so the check runs only once per checkpoint unless
            // FireSize ends the phase at once.
            if (curProgress >= data.progress)
            {
                Debug.Log("等待进行操作" + data.fireSize);
                if (data.sprite != null)
                {
                    // 放提示图
                    objTips.SetActive(true);
                    Singleton<AudioManager>.Instance.PlayEffect("提示");
                    imgTips.sprite = data.sprite;
                    imgTips.SetNativeSize();
                    // The hint finger goes to one of two fixed points, depending on whether the
                    // current level is above the required one.
                    if (Singleton<Fry_FireProgress>.Instance.GetFireSize() > data.fireSize)
                    {
                        Singleton<Tips_Touch>.Instance.ShowFinger(new Vector2(5.1f, -0.2f));
                    }
                    else
                    {
                        Singleton<Tips_Touch>.Instance.ShowFinger(new Vector2(5.1f, 3.75f));
                    }
                }

                // Set before the check, so a fire that is already right can move the state on.
                state = State.wait;
                // 检查火力大小
                FireSize(Singleton<Fry_FireProgress>.Instance.GetFireSize());


                // 添加食材
                if (data.prefSoy != null)
                {
                    Debug.Log("创建" + data.prefSoy.name);
                    Instantiate(data.prefSoy);
                }
            }
        }
        else
        {
            // Runs only after every checkpoint has been passed.
            if (curProgress >= maxProgress)
            {
                Debug.Log("完成");
                state = State.finished;

                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("CLOSE_FIRE", gameObject));

                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));

                Singleton<AudioManager>.Instance.StopEffect("煎");
                Debug.Log("停止煎的音效");
            }
        }
    }


    public void SetupDumpling()
    {
        // Each placed dumpling lowers the count, and the stove becomes usable when it reaches zero
        // or below.
        dumplingCount--;
        if (dumplingCount <= 0)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Set_FryFood_Over", gameObject));
            state = State.idle;

            var go = GameObject.Find("OpenFire");

            if (go != null)
            {
                Singleton<Tips_Touch>.Instance.ShowFinger(go.transform.position + Vector3.up);
            }
        }
    }




    /// <summary>
    /// Makes sure the looping frying sound starts only once, even though OpenFire can be clicked
    /// many times.
    /// </summary>
    bool _isPlayAudioEffect;
    // 点击开火
    public void OpenFire()
    {
        Singleton<AudioManager>.Instance.PlayEffect("点击煤气炉声音");

        if (IsFry)
        {
            if (!_isPlayAudioEffect)
            {
                Debug.Log("煎音效");
                Singleton<AudioManager>.Instance.PlayEffect("煎", true);
                _isPlayAudioEffect = true;
            }
        }
        else
        {
            Debug.Log("煮音效");
        }

        // The sounds above play on every click, but only a click in idle starts cooking.
        if (state != State.idle)
            return;

        state = State.cooking;

        Singleton<Tips_Touch>.Instance.Close();

        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("OPEN_FIRE", gameObject));
    }


    public float GetProgress()
    {
        // Fraction from 0 to 1 of the full cooking progress.
        return curProgress / maxProgress;
    }

    public bool IsWait()
    {
        return state == State.wait;
    }

    public bool IsNeedChangeFire()
    {
        // Indexes the current checkpoint, so index must be below phaseData.Length;
        // Fry_FireProgress calls this only after IsWait, which holds only while index points at a
        // checkpoint.
        return phaseData[index].sprite != null;
    }

    /// <summary>
    /// A matching level sets disable, which stops progress and blocks the fire buttons. The phase
    /// ends now if there is no ingredient, or else when NextPhase arrives. A mismatch changes
    /// nothing, so the state stays wait.
    /// </summary>
    public void FireSize(float fireSize)
    {
        var data = phaseData[index];

        if (fireSize == data.fireSize)
        {
            isFireRight = true;
            state = State.disable;
            if (data.prefSoy == null)
            {
                FinishedCurPhase();
            }
            else
            {
                if (isAddSoy)
                {
                    FinishedCurPhase();
                }
            }
        }
    }

    /// <summary>
    /// Clears both flags so the next checkpoint starts fresh, then advances index and resumes
    /// cooking.
    /// </summary>
    void FinishedCurPhase()
    {
        isAddSoy = false;
        isFireRight = false;
        index++;
        state = State.cooking;
        objTips.SetActive(false);
        Singleton<Tips_Touch>.Instance.Close();
        Debug.Log(index);
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Fry_PhaseFinished", gameObject));
        Singleton<AudioManager>.Instance.PlayEffect("闪亮1");
    }


    /// <summary>
    /// Crops the bar sprite to the progress fraction: a 400-pixel texture at 25 of 100 gives a
    /// 100-pixel rect. The width is kept from 1 to the texture width so Sprite.Create gets a valid,
    /// non-empty rect.
    /// </summary>
    void ResetTexture()
    {
        // 获得原始图片
        var tex = img.sprite.texture;

        // 重新创建
        float x = tex.width * curProgress / maxProgress;
        float y = tex.height;

        x = x <= 0f ? 1f : x;
        x = x >= tex.width ? tex.width : x;

        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, x, y), new Vector2(0.5f, 0.5f));

        // 替换
        // The sprite made last time is destroyed; the first one, from the scene, is kept.
        Destroy(createdSprite);
        createdSprite = sprite;
        img.sprite = sprite;

        // Resizes the Image to the cropped sprite, so the bar visibly grows from its pivot.
        img.SetNativeSize();
    }
}
