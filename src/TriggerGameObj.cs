using UnityEngine;
using UnityEngine.UI;
public class TriggerGameObj : MonoBehaviour
{
    [SerializeField]
    GameObject Confirm;
    [SerializeField]
    GameObject GameDisplay;
    // Start is called before the first frame update
    void Start()
    {
        // Start replaces any Inspector value with a lookup by name, so GameDisplay must be active
        // then.
        GameDisplay = GameObject.Find("GameDisplay");
        Confirm = GameDisplay.transform.Find("shadow/GameObject/confirm").gameObject;
    }

    /// <summary>
    /// Confirm is disabled while any 2D collider overlaps. The first exit re-enables it even if
    /// another collider is still inside.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Confirm.transform.GetComponent<Button>().enabled = false;

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        Confirm.transform.GetComponent<Button>().enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
