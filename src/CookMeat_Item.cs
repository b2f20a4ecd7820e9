/*
 * Moves a clicked item toward objDest and, once it arrives, tells Fry_Progress to set up the
 * dumpling.
 */
using UnityEngine;

public class CookMeat_Item : MonoBehaviour 
{
    public GameObject objDest;

    bool isMove = false;

    // Update is called once per frame
    void Update() 
    {
       if (isMove)
        {
            var curPos = (Vector2)transform.position;
            var destPos = (Vector2)objDest.transform.position;
            // Steps at most 30 world units per second toward the target; the Vector2 result sets z
            // to 0.
            transform.position = Vector2.MoveTowards(curPos, destPos, Time.deltaTime *30f);
            // curPos is the position before this frame's step, so arrival is noticed one frame
            // after the item reaches the target.
            if ((curPos - destPos).magnitude <= 0.01f)
            {
                isMove = false;
                Singleton<Fry_Progress>.Instance.SetupDumpling();
            }
        }
    }

    public void OnClick()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        isMove = true;
        // Disabling the button stops repeated clicks while the item travels.
        GetComponent<UnityEngine.UI.Button>().enabled = false;
    }
}
