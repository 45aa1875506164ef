using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;


public class TimerScript : MonoBehaviour
{

    #region Variables

    public AudioSource lose;
    int pointS = 5;
    [Header("Other Scripts")]
    public PlayerMovement thePlayer;

    [Header("Public Objects")]
    public Text timerText;
    [Header("Public Objects")]
    public Text touchText;

    public bool canCount;
    public bool stopAct;
    public bool playTimerSong;
    [Space]

    [SerializeField] float mainTimer;

    bool doOnce;
    bool touchToPlay;

    public float gameTimer;
    public float point;
    public Text pointText;
    public GameObject losePanel;
    [SerializeField] bool didILost;

    #endregion

    #region Start&Update
    // Start is called before the first frame update
    void Start()
    {


        touchText.gameObject.SetActive(true);
        touchToPlay = true;
        timerText.text = "00:00";
        didILost = false;
        stopAct = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Until F is pressed the round waits; afterwards movement is re-enabled every frame it has
        // been turned off.
        if (touchToPlay)
        {
            WaitToSpace();
        }
        else if (!thePlayer.canIMove)
        {//μόλις έχει πατηθεί το άλλο κουμπί αρκεί να μπορεί να κινηθεί ο χαρακτίρας
            thePlayer.canIMove = true;
        }

        if (!touchToPlay)//κατά το παιχνίδι που περιμένει να κινηθεί για να τρέξει το ωρολόγιο
        {
            touchText.gameObject.SetActive(false);
            
            if (gameTimer >= 0 && canCount == true)
            {
                // Adds 125 points a second; the text shows whole points, with no decimals.
                point += (25 * pointS) * Time.deltaTime;//οι πόντοι σύμφωνα με το ωρολόγιο
                pointText.text = ((int)point).ToString();//μετατρέπει την μεταβλητή σε string για χρήση στο Text element στο ui
                didILost = false;//Απλή boolean
                gameTimer -= Time.deltaTime;
                // Only the seconds remaining are shown; a timer above 60 wraps, e.g. 75 shows 15.
                int seconds = (int)(gameTimer % 60);//μένουν τα δευτερόλεπτα στο βρόγχο

                timerText.text = string.Format("{00:00}", seconds);//αλλαγή φορμά στην μεταβλητή για χρήση στο ui(Text)
                // Marks the loss on the frame the time reaches zero; the next frame enters the
                // branch below.
                if (gameTimer <= 0)
                {
                    didILost = true;
                }
            }
            else if (gameTimer <= 0 && doOnce == false)//σε περίπτωση που τέλειωσε ο χρόνος κατ συνέπεια και ο χαρακτήρας θα έχασε
            {
                canCount = false;
                doOnce = true;
                gameTimer = 0;
                if (didILost == true)
                {
                    Lose();//Εντολή εμφάνισης πανελ.
                }
            }
        }
    }

    #endregion


    #region Signatures

    /// <summary>
    /// Starts a new round: restores time, refills gameTimer from mainTimer, moves the player to
    /// this object and waits for F again.
    /// </summary>
    public void ResetTimer()//Για την επαναφορά σε νέο κύκλο
    {
        losePanel.SetActive(false);
        if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }
        doOnce = false;
        canCount = true;
        gameTimer = mainTimer;
        thePlayer.transform.position = this.transform.position;
        touchText.gameObject.SetActive(true);
        thePlayer.canIMove = false;
        WaitToSpace();
    }

    private void WaitToSpace()//Ελεγχος αν πατήθηκε το f τότε αρχίζει το κύκλωμα
    {
        if (Input.GetKeyDown(KeyCode.F) && touchToPlay)
        {
            touchText.gameObject.SetActive(false);
            touchToPlay = false;
            thePlayer.canIMove = true;
        }
    }

    /// <summary>
    /// Sets touchToPlay, so the round is frozen until F is pressed or ResetTimer runs.
    /// </summary>
    public void Lose()//Η τελευταία συνάρτηση για την απώλεια
    {
        lose.Play();
        touchToPlay = true;
        thePlayer.canIMove = false;
        canCount = false;
        losePanel.SetActive(true);
        didILost = true;
    }
    #endregion
}
