/*
 * Each frame, turns the A, D and W keys into one action word, applies it as a horizontal speed or
 * a jump on a Rigidbody2D, and drives an Animator through an integer State. Other scripts share
 * its public flags: canIMove gates movement, openDoor and openMode let a door move the player, and
 * grabIt is set by touching Candy.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public AudioSource jump;
    public AudioSource walk;
    public AudioSource win;

    #region Variables

    public float speedX;
    public float jumpSpeedY;
    public GameObject WinPanel;

    bool facingRight;
    bool Jumping;
    bool isGrounded;
    bool canDoubleJump;
    bool move;
    private float speed;
    Animator playerAnim;
    Rigidbody2D rb;

    public bool openDoor;
    public bool openMode;
    public bool canIMove;
    public bool grabIt;

    public CapsuleCollider2D myCol;
    #endregion

    #region Start&Update

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1f;
        WinPanel.SetActive(false);
        myCol = GetComponent<CapsuleCollider2D>();
        playerAnim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        facingRight = true;
        openDoor = false;
        grabIt = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            if (isGrounded)
            {
                walk.Play();
            }
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            walk.Stop();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            if (isGrounded)
            {
                walk.Play();
            }
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            walk.Stop();
        }
        if (canIMove)
        {
            // Flip and MovePlayer use the speed from the previous frame, because the switch below
            // sets speed afterwards, so a new direction takes effect one frame later.
            Flip();
            MovePlayer(speed);
            if (Input.GetKeyDown(KeyCode.Space))//για να ανοιγοκλείνουν οι πόρτες
            {
                openMode = true;
            }

            switch (Action())
            {
                case "Left":
                    WalkLeft();
                    break;
                case "Right":
                    WalkRight();
                    break;
                // Jump leaves speed as it was, since neither walk method runs. The sound plays
                // only when grounded, which matches Jump's own check.
                case "Jump":
                    if (isGrounded)
                    {
                        jump.Play();
                    }
                    Jump();
                    break;
                case "Idle":
                    move = false;
                    StopMoving();
                    break;
            }
        }

    }

    //Το κύριο φερε και για να συμπεριφέροται αντίστοιχα
    private void Search(string nameOfObject)
    {
        // Matches the whole object name exactly, so a name such as "Door (1)" matches no case.
        switch (nameOfObject)
        {
            case "Door":
                Debug.Log("Doooor");
                openDoor = true;
                // A Space pressed before reaching this door does not open it.
                openMode = false;
                break;
            case "Ground":
                isGrounded = true;
                Jumping = false;
                jump.Play();
                playerAnim.SetInteger("State", 0);
                break;
            case "Table":
                Debug.Log("Hit Table");
                break;
            case "Candy":
                // An object named exactly Candy freezes time and sets grabIt here, before the
                // caller shows the win panel.
                Time.timeScale = 0f;   
                if (nameOfObject.Contains("Candy"))
               {
                   grabIt = true;
                   Debug.Log("Hit Candy!!!!!!!!!!!!!!!");
               }
                break;
        }
    }

    #endregion

    #region Συνάρτηση Βοηθητική για τον χαρακτήρα

    private string Action()
    {
        string action = "Idle";
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKeyDown(KeyCode.W))
        {
            // Later checks overwrite earlier ones, so holding A and D together gives Right, and a
            // W press in that frame gives Jump.
            if (Input.GetKey(KeyCode.A))
            {
                action = "Left";
            }
            if (Input.GetKey(KeyCode.D))
            {
                action = "Right";
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                action = "Jump";
            }
        }
        return action;
    }

    void Flip()
    {
        // Flips only when the sign of speed disagrees with the facing, so zero speed never flips.
        // Negating localScale.x mirrors the object and its children.
        if (((speed > 0) && !facingRight) || ((speed < 0) && facingRight))
        {
            facingRight = !facingRight;
            Vector3 flippedScale = transform.localScale;
            flippedScale.x *= -1;
            transform.localScale = flippedScale;
        }
    }
    void MovePlayer(float playerSpeed)
    {
        move = true;

        // State is 1 while moving and not jumping, and 0 when still and not jumping. During a jump
        // it stays at the 3 that Jump set.
        if (((playerSpeed < 0) && !Jumping) || ((playerSpeed > 0) && !Jumping))
        {
            playerAnim.SetInteger("State", 1);
        }

        if (playerSpeed == 0 && !Jumping)
        {
            playerAnim.SetInteger("State", 0);
        }
        // Uses the field speed, which Update passes in as the argument. Keeping velocity.y lets
        // gravity and jump force carry on.
        rb.velocity = new Vector3(speed, rb.velocity.y, 0);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // Landing on Ground clears Jumping and sets isGrounded, so Jump works again.
            isGrounded = true;
            Jumping = false;
            playerAnim.SetInteger("State", 0);

        }

    }

    //Οι συγκρούσεις που τρέχουν όταν ενε΄ργοποιηθεί ο φυσικός χαρακτήρας
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Reacts only when the player's capsule collider itself touches the other object.
        if (myCol.IsTouching(other.gameObject.GetComponent<Collider2D>()))
        {
            //τότε παίρνει το όνομα
            string Name = other.gameObject.name;
            Debug.Log(Name);
            //ψάχνει το αντικείμενο φέρνει το όνομα δυνητικά ( Πχ Πόρτα )
            Search(Name);
            //Καλεί το Search το οποίο εξετάζει αν ταυτίζονται κλάσεις όπως το Door ...
            if (Name.Contains("Candy"))
            {
                //πολύ απλό αν ο χαρακτήρας πέσει πάνω στο αντικείμενο Candy τότε εμφανίζεται το ανάλογο Panel
                win.Play();
                // Names that only contain Candy skip Search's grabIt step but still show the win
                // panel and freeze time.
                WinPanel.SetActive(true);
                Time.timeScale = 0f;
            }
        }
        if (other.gameObject.tag == "Vaze")
        {

            Debug.Log("Hit Vaze");
        }
        if (other.gameObject.name.Contains("Door"))
        {
             Debug.Log("Hit Door");

        }

    }

    #endregion

    #region Κίνηση προς τις Κατέυθυξεις

    public void WalkLeft()
    {
        speed = -speedX;
    }

    public void WalkRight()
    {
        speed = speedX;
    }

    public void StopMoving()
    {
        speed = 0f;
    }

    public void Jump()
    {
        if (isGrounded)
        {
            Jumping = true;
            isGrounded = false;
            // The x part of the force is the current x velocity, and the upward part is ten times
            // jumpSpeedY; for example, jumpSpeedY 30 pushes up with 300.
            rb.AddForce(new Vector2(rb.velocity.x, jumpSpeedY * 10));
            playerAnim.SetInteger("State", 3);

        }

    }

    #endregion
}
