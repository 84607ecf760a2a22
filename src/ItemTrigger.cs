/*
 * Forwards 2D trigger events to SceneInteractive: every entry is forwarded except from layer 12,
 * which is only logged, and every exit is forwarded.
 */
using UnityEngine;

public class ItemTrigger : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D collision)
	{
        if (collision.gameObject.layer != 12)
        {
            Debug.Log(collision.gameObject.name);
            SceneInteractive.SelectObjectTrigerEventEnter(collision);
        }
        else
        {
            Debug.Log("可以安放");
        }
	}

    private void OnTriggerExit2D(Collider2D collision)
    {
        SceneInteractive.SelectObjectTrigerEventExit(collision);

    }


}
