/*
 * Spawns one copy of the collectable item at a spawn marker chosen at random, after hiding all the
 * markers. It hides its own object when the player is inside its trigger, presses Space, and has
 * the grabIt flag set.
 */
using UnityEngine;

public class ItemPosGenerator : MonoBehaviour
{

    #region Variables

    public GameObject[] randomPos;
    public GameObject itemToCollect;

    int posCount;
    public bool destroyIt;
    CircleCollider2D myCol;
    PlayerMovement thePlayer;

    #endregion

    #region StartAndUPdate

    private void Start()
    {
        destroyIt = false;
        thePlayer = FindObjectOfType<PlayerMovement>();
        CreateItem();
        // Hides every spawn marker and counts them; posCount ends equal to the array length.
        foreach (GameObject i in randomPos)
        {
            posCount++;
            randomPos[(posCount - 1)].SetActive(false);
        }
        // Random.Range with int arguments leaves out the upper bound, so the index runs from 0 to
        // posCount - 1. An empty array gives index 0, and that lookup throws.
        int randomIndex = Random.Range(0, posCount);
        Vector3 pos = randomPos[randomIndex].transform.position;
        GameObject instantiated = Instantiate(itemToCollect, pos, Quaternion.identity);
        instantiated.SetActive(true);

        Debug.Log("edw" + randomPos[randomIndex]);
        if (destroyIt)
        {
            Destroy(instantiated);
        }
    }

    #endregion



    #region Συναρτήσεις Βοηθητικές

    public void CreateItem()
    {

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && Input.GetKeyDown(KeyCode.Space) && thePlayer.grabIt)
        {
            gameObject.SetActive(false);

        }
    }



    #endregion

}
