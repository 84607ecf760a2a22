using UnityEngine;
using UnityEngine.UI;
public class Login : MonoBehaviour
{
    public InputField inputObj = null;

    void Start()
    {
            //隐藏输入框中的字符为*

            NotDisplayPassword();

    }
    /// <summary>  
    /// 不显示密码或不显示内容  
    /// </summary>  
    private void NotDisplayPassword()
    {

        // Password content type masks the typed characters. inputObj must be assigned in the
        // Inspector before Start runs.
        inputObj.contentType = InputField.ContentType.Password;


    }
    // Update is called once per frame
    void Update()
    {
      
    }
}
