/*
 * Tracks how many food troughs each dish shows and reveals one more on each button press. The five
 * static counters start at 2 and are shared by all instances. Each CookBut method activates
 * foodtroughs[counter] and then increments the counter, so it reads indices 2 to 7 of its array.
 * When a count reaches 4, that dish's choice panel moves to its location marker, and when it
 * reaches 8 the cook button hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class cook : MonoBehaviour
{
    /// <summary>
    /// Counts start at 2, so the first press shows trough index 2 and this code never activates
    /// troughs 0 and 1.
    /// </summary>
    public static int DFG=2;
    public static int ZG=2;
    public static int CG=2;
    public static int TG=2;
    public static int ZhaGuo=2;
    public Button cookbutDFG;
    public Button cookbutZG;
    public Button cookbutCG;
    public Button cookbutZhaGuo;
    public Button cookbutTG;
    public GameObject FoodChoicesDFG;
    public GameObject locationDFG;
    public GameObject FoodChoicesZG;
    public GameObject locationZG;
    public GameObject FoodChoicesCG;
    public GameObject locationCG;
    public GameObject FoodChoicesZhaGuo;
    public GameObject locationZhaGuo;
    public GameObject FoodChoicesTG;
    public GameObject locationTG;

    public GameObject[] foodtroughsDFG;
    public GameObject[] foodtroughsZG;
    public GameObject[] foodtroughsCG;
    public GameObject[] foodtroughsZhaGuo;
    public GameObject[] foodtroughsTG;

    void Start()
    {
        // Start checks the shared counters again because they outlive this component, so a button
        // whose dish is already full stays hidden.
        if (DFG >= 8) cookbutDFG.gameObject.SetActive(false);
        if (ZG >= 8) cookbutZG.gameObject.SetActive(false);
        if (CG >= 8) cookbutCG.gameObject.SetActive(false);
        if (ZhaGuo >= 8) cookbutZhaGuo.gameObject.SetActive(false);
        if (TG >= 8) cookbutTG.gameObject.SetActive(false);
        

    }
    public void CookButDFG()
    {
        

        // The index is read before the increment. At DFG 7 this shows trough 7, DFG becomes 8 and
        // the button hides, so no press reads index 8.
        foodtroughsDFG[DFG].SetActive(true);
        DFG++;

        // The equality tests fire only on the press that reaches that exact count.
        if (DFG == 4)
        {
            FoodChoicesDFG.transform.position = locationDFG.transform.position;
        }
        if (DFG == 8)
        {
            cookbutDFG.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// ZG, CG, ZhaGuo and TG repeat these steps, each with its own counter, button, panel and
    /// trough array.
    /// </summary>
    public void CookButZG()
    {
        foodtroughsZG[ZG].SetActive(true);
        ZG++;
        if (ZG == 4)
        {
            FoodChoicesZG.transform.position = locationZG.transform.position;
        }
        if (ZG == 8)
        {
            cookbutZG.gameObject.SetActive(false);
        }
    }
    public void CookButCG()
    {
        foodtroughsCG[CG].SetActive(true);
        CG++;
        if (CG == 4)
        {
            FoodChoicesCG.transform.position = locationCG.transform.position;
        }
        if (CG == 8)
        {
            cookbutCG.gameObject.SetActive(false);
        }
    }
    public void CookButZhaGuo()
    {
        foodtroughsZhaGuo[ZhaGuo].SetActive(true);
        ZhaGuo++;
        if (ZhaGuo == 4)
        {
            FoodChoicesZhaGuo.transform.position = locationZhaGuo.transform.position;
        }
        if (ZhaGuo == 8)
        {
            cookbutZhaGuo.gameObject.SetActive(false);
        }
    }
    public void CookButTG()
    {
        foodtroughsTG[TG].SetActive(true);
        TG++;
        if (TG == 4)
        {
            FoodChoicesTG.transform.position = locationTG.transform.position;
        }
        if (TG == 8)
        {
            cookbutTG.gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
