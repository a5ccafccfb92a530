/*
 * Shows the speed limit and live speed for a path-following test. Y raises and U lowers the limit
 * by 5, or 10 with Left Shift held, never below 1. Each change goes to the AutoCarPath tg. AutoCar
 * reports its speed through the static Singleton.
 */
using UnityEngine;
using UnityEngine.UI;


public class UITestFollowPath : MonoBehaviour
{
    public static UITestFollowPath Singleton;

    public AutoCarPath tg;
    public Text txtMaxSpeed;
    public Text txtCurSpeed;

    /// <summary>
    /// Start only displays this; tg gets it on the first key press.
    /// </summary>
    float maxSpeed = 20.0f;
    // Use this for initialization
    void Start()
    {
        refresh();
    }

    void refresh()
    {
        txtMaxSpeed.text = "Max speed: " + maxSpeed + " (change Y,U)";
    }

    public void setCurSpeed(string s)
    {
        txtCurSpeed.text = s;
    }

    // Update is called once per frame
    void Update()
    {
        float step = 5.0f;

        if (Input.GetKey(KeyCode.LeftShift))
        {
            step *= 2;
        }



        if (Input.GetKeyDown(KeyCode.Y))
        {
            changeMaxSpeed(step);
        }

        if (Input.GetKeyDown(KeyCode.U))
        {

            changeMaxSpeed(-step);
        }
    }

    void Awake()
    {
        // Set in Awake so AutoCar's FixedUpdate can find it.
        Singleton = this;
    }

    void changeMaxSpeed(float f)
    {
        maxSpeed += f;
        // At 5, pressing U with Shift gives -5, which is raised back to 1.
        if (maxSpeed < 1)
            maxSpeed = 1;

        tg.maxSpeed = maxSpeed;
        refresh();
    }
}
