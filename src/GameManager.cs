/*
 * Runs one level. It counts TimeLeft down to zero and shows it in "TextTimer", swings 2D gravity
 * by up to 45° once per second, and triggers the optional blackout, passing-train and camera-tilt
 * effects. When time reaches zero it decides once whether the player won, by checking whether
 * either player hand holds a "Grabbable" body. Return then loads nextLevel after a win or reloads
 * the scene after a loss, while R reloads and Escape loads "Menu" at any time. In tutorial mode
 * only R and Escape are handled, and SoundManager reads TimeLeft and hasWon from here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public bool isTuto;
    public float TimeLeft = 10;
    public string nextLevel = "Subway";
    public bool lightOffLevel;
    public float timeForLightOff = 5;
    public float durationLightOff = 2;
    private float timeLightOn;
    public bool trainPassingLevel;
    public float timeForTrainPassing = 5;
    public float speedTrainPassing = 70;
    public bool montagnesRusses;

    private float winTimer = 4;

    public float speedMontee = 1;
    public float maxPente = 20;
    bool Monte=false;

    private float timerLost = 2;

    public bool lose;

    public Camera camera;

    private bool shouldComputeWinOrLose = true;
    public bool hasWon = false;
    public bool playAnim = false;
    private UnityEngine.UI.Text textTimer;
    public bool isAttached = false;
    GameObject lightCanvas;
    GameObject TrainPassing;
    float time = 0;
    Vector2 initialGravity;

    // Start is called before the first frame update
    void Start()
    {
        if (isTuto)
        {
            return;
        }
        // Base gravity that Update rotates. It stays unset in tutorial mode because Start returns
        // early.
        initialGravity = new Vector3(0, -9.81f, 0);
        textTimer = GameObject.Find("TextTimer").GetComponent<UnityEngine.UI.Text>();
        lightCanvas = GameObject.Find("LightOff");
        // The blackout overlay starts hidden and is shown only during the timed window in Update.
        lightCanvas.SetActive(false);
        TrainPassing = GameObject.Find("TrainPassing");
    }

    public void changeScene()
    {
        SceneManager.LoadScene(nextLevel);
    }

    public void restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Update is called once per frame
    void Update()
    {
        // Keys are handled first, so restarting and returning to the menu work in every state,
        // including the tutorial and after the result.
        if (Input.GetKeyDown("r"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            return;
        }
        else if (Input.GetKeyDown("escape"))
        {
            SceneManager.LoadScene("Menu");
            return;
        }
        if (isTuto)
        {
            return;
        }

        if (montagnesRusses)
        {
            // Eases the camera's y and z rotation toward -maxPente while Monte is set and toward
            // +maxPente otherwise. The target flips when the camera is within 1 degree of it, so
            // the view rocks back and forth, while orthographicSize eases toward 4.
            if (Monte)
            {
                camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, Quaternion.Euler(0, -maxPente, -maxPente), Time.deltaTime);
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 4, Time.deltaTime);

            }
            if (!Monte)
            {
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 4, Time.deltaTime);
                camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, Quaternion.Euler(0, maxPente, maxPente), Time.deltaTime);

            }
            // eulerAngles lie in 0–360, so values above 180 are mapped to negative angles. For
            // example, 345 becomes -15.
            float pente = camera.transform.eulerAngles.y;
            if (pente > 180)
            {
                pente -= 360;
            }
            if (pente >= maxPente - 1)
            {
                Monte = true;
            }
            if (pente <= maxPente * -1 + 1)
            {
                Monte = false;
            }
        }

        time += Time.deltaTime;
        if (!isTuto)
        {
            
            // The swing has a period of 1 s: at 0.25 s the angle is 45°, and at 0.75 s it is -45°,
            // rotating gravity about the z axis.
            float angleDegrees = 45f * Mathf.Sin(time * 2 * Mathf.PI);
            Physics2D.gravity = Quaternion.AngleAxis(angleDegrees, new Vector3(0, 0, 1)) * initialGravity;
        }

        // Once TimeLeft drops below timeForLightOff, the overlay stays on for durationLightOff
        // seconds and then goes off. With 5 and 2, the screen is dark from 5 s left until 3 s
        // left.
        if (TimeLeft < timeForLightOff && lightOffLevel == true)
        {
            timeLightOn += Time.deltaTime;
            if (timeLightOn <= durationLightOff)
            {

                lightCanvas.SetActive(true);
            }
            else
            {
                lightCanvas.SetActive(false);
            }
        }

        if (TimeLeft < timeForTrainPassing && trainPassingLevel == true)
        {
            
            // From then on, the train moves left at speedTrainPassing units per second until the
            // scene changes.
            TrainPassing.transform.Translate(Vector2.left * Time.deltaTime * speedTrainPassing);
            
        }

        if (TimeLeft > 0)
        {
            TimeLeft -= Time.deltaTime;
            // The display is rounded: 7.4 shows as 7, and Mathf.Round sends halves to the even
            // number, so 6.5 shows as 6.
            textTimer.text = ""+Mathf.Round(TimeLeft);
        }
        if (TimeLeft <= 0)
        {

            TimeLeft = 0;

            // The outcome is decided on the first frame that time runs out and then latched, so
            // later grabs or releases do not change it.
            if (shouldComputeWinOrLose)
            {
                if (isPlayerAttached())
                {
                    hasWon = true;
                }
                else
                {
                    hasWon = false;
                }
            }
            shouldComputeWinOrLose = false;
            if (hasWon)
            {
            
                // This runs every frame while the result is shown. GetKeyDown makes a single
                // Return press trigger the load.
                GameObject.Find("Win").GetComponent<Animator>().Play("YouLose");
                
                    if(Input.GetKeyDown(KeyCode.Return)){
                        changeScene();
                }
            }
            else
            {
                // After a loss, the death animation plays first. The "Perdu" panel appears only
                // once timerLost (2 s) has run down, and Return does nothing before that.
                GameObject.Find("Player").GetComponent<Animator>().Play("DeathAnim2");
                timerLost -= Time.deltaTime;
                if (timerLost <= 0)
                {
                
                    GameObject.Find("Perdu").GetComponent<Animator>().Play("YouLose");
                
                    if(Input.GetKeyDown(KeyCode.Return)){
                        restart();
                    }
                }
            }

        }
    }

    /// <summary>
    /// Checks the left hand and then the right. A missing hand is logged and skipped, and the
    /// method returns true as soon as either hand holds a "Grabbable" body.
    /// </summary>
    bool isPlayerAttached()
    {
        GameObject playerLHand = GameObject.Find("PlayerLhand");
        if (playerLHand)
        {
            CatchScript playerLHandScript = playerLHand.GetComponent<CatchScript>();
            if (playerLHandScript.isGrabbingSomething())
            {
                return true;
            }
        }
        else
        {
            Debug.Log("WARNING: did not find player's left hand");
        }

        GameObject playerRHand = GameObject.Find("PlayerRhand");
        if (playerRHand)
        {
            CatchScript playerRHandScript = playerRHand.GetComponent<CatchScript>();
            if (playerRHandScript.isGrabbingSomething())
            {
                return true;
            }
        }
        else
        {
            Debug.Log("WARNING: did not find player's right hand");
        }

        return false;
    }
}
