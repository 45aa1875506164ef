using UnityEngine;

public class MenuLoader : MonoBehaviour
{
    #region Variables
    public string NameOfLevel;

    #endregion

    #region Function to Load

    /// <summary>
    /// Loads the scene by the name set in the inspector; an unknown name fails at load time.
    /// </summary>
    public void LoadLevel()
    {
        //φορτώνει το όνομα του επιπέδου που θα επιλεχθει
        Application.LoadLevel(NameOfLevel);

    }
    #endregion

}
