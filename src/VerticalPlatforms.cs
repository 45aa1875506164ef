/*
 * Turns a one-way platform effector from the keys: A and D turn it sideways, W sets it upright,
 * and holding S long enough turns it to 180 so its one-way side faces down.
 */
using UnityEngine;

public class VerticalPlatforms : MonoBehaviour
{
    #region Variables

    PlatformEffector2D effector;
    float waitTime = 0.25f;

    #endregion

    #region Start & Update

    private void Start()
    {
        effector = GetComponent<PlatformEffector2D>();
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            effector.rotationalOffset = 90f;
        }
        if (Input.GetKey(KeyCode.D))
        {
            effector.rotationalOffset = -90f;
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            waitTime = 0.25f;
        }

        // Holding S counts down 0.25 seconds before the turn and then starts a new count;
        // releasing S resets the count.
        if (Input.GetKey(KeyCode.S))
        {
            if (waitTime <= 0)
            {
                effector.rotationalOffset = 180f;
                waitTime = 0.25f;
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
        }
        if (Input.GetKey(KeyCode.W))
        {
            effector.rotationalOffset = 0f;
        }
    }

    #endregion
}
