/*
 * Makes the camera follow the object tagged Player, easing x and y separately on every physics
 * step and keeping the camera's own z.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    #region Variables

    Vector2 velocity;
    public float smoothTimeY;
    public float smoothTimeX;
    public GameObject player;

    #endregion

    #region Start&UPdate

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void FixedUpdate()
    {
        // Each axis keeps its own damping velocity, which SmoothDamp reads and updates on every
        // call.
        float posX = Mathf.SmoothDamp(transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
        float posY = Mathf.SmoothDamp(transform.position.y, player.transform.position.y, ref velocity.y, smoothTimeY);

        transform.position = new Vector3(posX, (posY + 0.01f), transform.position.z);
    }
    #endregion
}
