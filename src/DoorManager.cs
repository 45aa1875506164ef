using UnityEngine;

public class DoorManager : MonoBehaviour
{
    #region Variables

    public GameObject nextDoor;
    Vector3 nextDoorPos;

    [Header("This Door")]
    public GameObject starts;

    PlayerMovement thePlayer;

    #endregion

    #region Start&Update

    private void Start()
    {
        starts.SetActive(false);
        thePlayer = FindObjectOfType<PlayerMovement>();
        // The destination is cached once, so moving the linked door after Start does not change
        // where the player lands.
        nextDoorPos = nextDoor.transform.position;
    }
    // Update is called once per frame
    void Update()
    {

    }

    #endregion


    #region Βοηθητικές Συναρτήσεις

    /// <summary>
    /// Another collider staying in the trigger hides the hint only while the player is not inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            starts.SetActive(true);//αν είναι το player φαίνεται η ένδειξη για να πάει από εκεί
            //aν ο χαρακτήρας έχει πατήσει space στην πόρτα τότε περνάει 
            //νέα θέση του player το άλλο άκρο της πόρτας
            if (thePlayer.openDoor && thePlayer.openMode)
            {
                Debug.Log(other.gameObject.tag);
                thePlayer.gameObject.transform.position = nextDoorPos;
                thePlayer.openMode = false;
                thePlayer.openDoor = false;
            }
        }
        else if (!thePlayer.myCol.IsTouching(GetComponent<Collider2D>()))
        {
            starts.SetActive(false);
        }

    }

    /// <summary>
    /// Leaving the door resets openMode but not openDoor, so a Space press made elsewhere does not
    /// carry over.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("bhke");
        if (other.gameObject.tag == "Player")
        {
            thePlayer.openMode = false;
            starts.SetActive(false);
        }
    }
    #endregion
}
