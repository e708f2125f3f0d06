/*
 * Acts as a menu button chosen by its GameObject name. While the pointer is over it and "Fire1" is
 * held, it shows one of the "levels", "credits" or "options" panels by toggling their Renderers,
 * loads the "Tuto" scene, or quits. The three panels are looked up by name in Start, so they must
 * exist in the scene at that point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonClick : MonoBehaviour
{
    GameObject levels;
    GameObject credits;
    GameObject options;
    void Start()
    {
        levels = GameObject.Find("levels");
        credits = GameObject.Find("credits");
        options = GameObject.Find("options");
    }

    void OnMouseOver()
    {
        // GetButton is true on every frame the button is held, so these actions repeat while the
        // button stays down, not once per click.
        if (Input.GetButton("Fire1"))
        {
            if (name == "ButtonJouer")
            {
                levels.GetComponent<Renderer>().enabled = true;
                credits.GetComponent<Renderer>().enabled = false;
                options.GetComponent<Renderer>().enabled = false;
            }
            if (name == "ButtonCredit")
            {
                credits.GetComponent<Renderer>().enabled = true;
                levels.GetComponent<Renderer>().enabled = false;
                options.GetComponent<Renderer>().enabled = false;
            }
            if (name == "ButtonOptions")
            {
                options.GetComponent<Renderer>().enabled = true;
                credits.GetComponent<Renderer>().enabled = false;
                levels.GetComponent<Renderer>().enabled = false;
            }
            if (name == "LaunchGame")
            {
                SceneManager.LoadScene("Tuto");
            }
            if (name == "ButtonQuitter")
            {
                // Application.Quit has no effect when running in the Unity editor.
                Application.Quit();
            }

        }
    }
    void Update()
    {

    }
}
