using UnityEngine;
using UnityEngine.UI;

public class ThisAttributesName : MonoBehaviour
{
    /// <summary>
    /// These fields are static, so with several instances the last Start to run decides which name
    /// TTT reads.
    /// </summary>
    static Text text;
    public static Text text1;
    public static string Name;
    static GameObject GameDisplay1;
    // Start is called before the first frame update
    void Start()
    {
        GameDisplay1 = GameObject.Find("GameDisplay");
        text = transform.Find("name").GetComponent<Text>();
    }

    public void TTT()
    {
        // The path is looked up on every call, so GameDisplay must have been active when Start
        // ran.
        text1 = GameDisplay1.transform.Find("Fitment/hint/Text").gameObject.GetComponent<Text>();
        Name = text.text;
        text1.text = Name;
        print(11111);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
