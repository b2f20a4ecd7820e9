using UnityEngine;

/// <summary>
/// The input component of a Common_Item, on its objTouch: a press on this collider touches the idle
/// item, and trigger contacts are handed to it.
/// </summary>
public class Common_Touch : MonoBehaviour
{
    public Common_Item item;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit && hit.collider.gameObject == gameObject && item.objTouch == gameObject && item.state == Common_Item.State.idle)
            {
                item.TouchDown();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        item.OnHitEnter(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        item.OnHitExit(other);
    }
}
