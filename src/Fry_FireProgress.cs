/*
 * Keeps the stove's heat level as a whole number from 0 to maxFireSize, starting at startFireSize,
 * and shows it by turning on the first fireSize images in imgs. AddFire and ReduceFire are the
 * button handlers. Each plays a click sound, then changes the level only while Fry_Progress is
 * waiting at a checkpoint that asks for a fire change. It then passes the new level to
 * Fry_Progress.FireSize and posts ADD_FIRE or REDUCE_FIRE, which Fry_OpenFire uses to resize the
 * flame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fry_FireProgress : Singleton<Fry_FireProgress>
{
    public Image[] imgs;

    int fireSize;
    public int maxFireSize = 5;
    public int startFireSize = 3;

    // Start is called before the first frame update
    void Start()
    {
        fireSize = startFireSize;
        ShowFireSize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public int GetFireSize()
    {
        return fireSize;
    }

    public void AddFire()
    {
        // The click sound plays even when one of the checks below ignores the press.
        Singleton<AudioManager>.Instance.PlayEffect("按钮");

        if (!Singleton<Fry_Progress>.Instance.IsWait())
        {
            return;
        }

        if (!Singleton<Fry_Progress>.Instance.IsNeedChangeFire())
        {
            return;
        }

        if (fireSize >= maxFireSize)
        {
            return;
        }

        fireSize++;
        ShowFireSize();
        // Fry_Progress compares this level with the checkpoint's required fireSize and may end the
        // phase.
        Singleton<Fry_Progress>.Instance.FireSize(fireSize);

        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("ADD_FIRE", gameObject));
    }

    public void ReduceFire()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮");

        if (!Singleton<Fry_Progress>.Instance.IsWait())
        {
            return;
        }

        if (!Singleton<Fry_Progress>.Instance.IsNeedChangeFire())
        {
            return;
        }

        if (fireSize <= 0)
        {
            return;
        }

        fireSize--;
        ShowFireSize();
        Singleton<Fry_Progress>.Instance.FireSize(fireSize);

        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("REDUCE_FIRE", gameObject));
    }

    void ShowFireSize()
    {
        // imgs needs at least maxFireSize entries, or indexing throws; image i is on exactly when
        // i < fireSize, so level 3 of 5 shows images 0 to 2.
        for (int i = 0; i < maxFireSize; i++)
        {
            if (i < fireSize)
            {
                imgs[i].gameObject.SetActive(true);
            }
            else
            {
                imgs[i].gameObject.SetActive(false);
            }
        }
    }
}
