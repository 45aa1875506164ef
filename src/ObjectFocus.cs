/*
 * Toggles the effect object on each physics step that a collider stays in this trigger: on for
 * Player-tagged colliders, off for any other.
 */
using UnityEngine;

public class ObjectFocus : MonoBehaviour
{
    public GameObject effect;
    private CircleCollider2D myCol;
    // Start is called before the first frame update
    void Start()
    {
        // The effect starts hidden until a Player-tagged collider is inside.
        effect.SetActive(false);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
            effect.SetActive(true);
        else
        {
            effect.SetActive(false);
        }
    }
}
