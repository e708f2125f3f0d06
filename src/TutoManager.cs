/*
 * Tutorial checklist that watches both hands' CatchScript flags and the two mouse buttons. When a
 * step is done, its instruction line under "TextTuto" turns green. Child 0 tracks pressing both
 * buttons, child 1 grabbing "barre", and child 2 grabbing "handle", which also reveals child 3.
 * Child 4 appears once all three stages are done.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoManager : MonoBehaviour
{
    public bool isAttached;
    bool leftClicked;
    bool rightClicked;
    bool stage1;
    bool stage2;
    bool stage3;
    CatchScript catchScript;
    CatchScript catchScript2;
    GameObject textConsignes;
    // Start is called before the first frame update
    void Start()
    {
        catchScript = GameObject.Find("PlayerRhand").GetComponent<CatchScript>();
        catchScript2 = GameObject.Find("PlayerLhand").GetComponent<CatchScript>();
        textConsignes = GameObject.Find("TextTuto");
    }

    // Update is called once per frame
    void Update()
    {

        // This check runs before this frame's stage updates, so the final line appears one frame
        // after the last stage is completed.
        if(stage1 == true && stage2 == true && stage3 == true){
            textConsignes.transform.GetChild(4).gameObject.SetActive(true);
        }
        if(catchScript.attachedBarre == true || catchScript2.attachedBarre == true){
            textConsignes.transform.GetChild(1).GetComponent<Text>().color = new Color(0,128,0);
            stage2 = true;

       }
        if(catchScript.attachedPoigne == true || catchScript2.attachedPoigne == true){
            textConsignes.transform.GetChild(2).GetComponent<Text>().color = new Color(0,128,0);
            stage3 = true;
            textConsignes.transform.GetChild(3).gameObject.SetActive(true);
       }
        // The stages latch and nothing resets them, so the two buttons can be pressed at different
        // times.
        if (Input.GetButton("Fire1"))
        {
            leftClicked = true;
        }
        if (Input.GetButton("Fire2"))
        {
            rightClicked = true;
        }
        if (rightClicked && leftClicked)
        {
            stage1 = true;
            textConsignes.transform.GetChild(0).GetComponent<Text>().color = new Color(0,128,0);
        }



    }
}
