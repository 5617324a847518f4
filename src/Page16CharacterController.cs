/*
 * Moves a 2D character sideways each physics step by the Animator "speed" float times walkSpeed,
 * and flips its x scale when the sign of speed disagrees with characterFacingRight. Trigger hits
 * set stopCharacter, which eases speed to zero and then fires kneel, throw, turn or crouch-lift
 * triggers depending on levelController.targetSeat. startCharacter eases speed toward ±1 instead,
 * and iTween tweens drive speed for the seat walks. Other methods read and update levelController
 * state: countClicks picks which daisy is shown and thrown, seatLiftsCounter counts lifts, and
 * touchEnabled is restored after each throw or lift.
 */
using UnityEngine;
using UnityEngine.UI;

public class Page16CharacterController : MonoBehaviour
{

    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public float characterWalkSpeed;
    [HideInInspector]
    public bool stopCharacter;
    [HideInInspector]
    public bool startCharacter;
    [HideInInspector]
    public GameObject currentCharacter;
    [HideInInspector]
    public Page14PhotoController currentPhoto;
    [HideInInspector]
    public Animator currentCharAnim;
    public Page16Controller levelController;
 
    [HideInInspector]
    public bool characterFacingRight = true;
    public float walkSpeed = 0.03f;
    [HideInInspector]
    public bool characterShouldStay;
    [HideInInspector]
    public bool fixSwingEnable;
    private float slowSpeedMulti = 0.0175f;
    private bool introReach = true;
    [HideInInspector]
    public bool characterWalkRight = true;
    [HideInInspector]
    public bool firstKneel = true;
    [HideInInspector]
    public bool fixedSeatRightLeftPart;
    [HideInInspector]
    public bool triggerCrouchLiftOnComplete;

    int exampleInt = 0;



    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        currentCharacter = this.gameObject;

        //Get Screen Ratio
        float screenRatio = 1f;
        // The steps below reduce to (4/3) divided by the screen aspect, e.g. orthographicSize 5 at
        // 1024x768 gives width 13.33 and a ratio of exactly 1.
        float gameSizeFloat = Camera.main.orthographicSize * 2.0f;
        float width = gameSizeFloat /Screen.height * Screen.width;
        screenRatio = 2 - gameSizeFloat / width/0.75f;
        screenRatio = 1- screenRatio;
        screenRatio ++;


       	// Any aspect other than 4:3 is compressed around 0.8, e.g. 16:9 gives 0.75, then
       	// 0.75/2+0.8 = 1.175.
       	if(Mathf.Round(screenRatio*100f)/100f!=1f){
			screenRatio = screenRatio /2f +0.8f;
		}
        // Both the walk distance and the ease step scale together, so stopping and starting take
        // the same number of steps on any screen.
        walkSpeed = walkSpeed * screenRatio;
        slowSpeedMulti = slowSpeedMulti * screenRatio;
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        // Disabling the collider makes this stop fire only once.
        if (hit.gameObject == levelController.buttercupStop.gameObject)
        {
            stopCharacter = true;
            levelController.buttercupStop.collider2D.enabled = false;

        }

        // Seat triggers count only after fixSwingEnable (set once the third daisy is thrown) and
        // only for the trigger belonging to the current target seat; the right seat has two
        // triggers, each spent once.
        if (fixSwingEnable && hit.gameObject == levelController.seatLeftTrigger.gameObject && levelController.targetSeat == levelController.seatLeftCollider.gameObject)
        {
            stopCharacter = true;
            levelController.seatLeftTrigger.collider2D.enabled = false;

        }
        else if (fixSwingEnable && hit.gameObject == levelController.seatRightTrigger1.gameObject && levelController.targetSeat == levelController.seatRightCollider.gameObject)
        {

            stopCharacter = true;
            levelController.seatRightTrigger1.collider2D.enabled = false;

        }
        else if (fixSwingEnable && hit.gameObject == levelController.seatRightTrigger2.gameObject && levelController.targetSeat == levelController.seatRightCollider.gameObject)
        {

            stopCharacter = true;
            levelController.seatRightTrigger2.collider2D.enabled = false;

        }


    }

    void FixedUpdate()
    {

        // At speed 1 and the base walkSpeed of 0.03, the character moves 0.03 units per fixed
        // step; negative speed moves it left.
        anim.transform.position += new Vector3(anim.GetFloat("speed") * walkSpeed, 0, 0);

        characterWalkSpeed = anim.GetFloat("speed");
        // Zero speed never flips, so the character keeps its last facing when standing.
        if (characterWalkSpeed > 0 && !characterFacingRight)
        {
            flipCharacter();
        }
        else if (characterWalkSpeed < 0 && characterFacingRight)
        {
            flipCharacter();
        }

        if (stopCharacter && currentCharacter)
        {

            // animSpeed is read before this step's change, so the threshold tests below see the
            // previous step's value.
            currentCharAnim = this.gameObject.GetComponent<Animator>();
            float animSpeed = currentCharAnim.GetFloat("speed");
            if (characterFacingRight && !characterShouldStay)
            {
                // Speed moves toward zero by slowSpeedMulti per step; from 1 at the base 0.0175 it
                // needs about 55 steps to reach 0.05.
                currentCharAnim.SetFloat("speed", animSpeed - slowSpeedMulti);
            }
            else if (!characterFacingRight && !characterShouldStay)
            {
                currentCharAnim.SetFloat("speed", animSpeed + slowSpeedMulti);
            }

            if (animSpeed <= 0.05f && characterFacingRight)
            {
                stopCharacter = false;
                introReach = false;

                currentCharAnim.SetFloat("speed", 0);
                // The right seat needs a turn first while its left part is unfixed;
                // triggerCrouchLiftOnComplete tells triggerCrouchLift to fire crouchlift1 after
                // that turn.
                if (levelController.targetSeat == levelController.seatRightCollider.gameObject && !firstKneel)
                {
                    if (!fixedSeatRightLeftPart)
                    {
                        anim.SetTrigger("turnr2l");
                        triggerCrouchLiftOnComplete = true;

                    }
                    else
                    {
                        currentCharAnim.SetTrigger("crouchlift2");
                    }
                }
            }
            else if (animSpeed >= -0.05f && !characterFacingRight)
            {
                stopCharacter = false;
                introReach = false;
                currentCharAnim.SetFloat("speed", 0);
                // The first left-facing stop kneels and throws instead of lifting a seat.
                if (firstKneel)
                {
                    currentCharAnim.SetTrigger("kneel");
                    currentCharAnim.SetTrigger("throw");
                    firstKneel = false;
                }
                // firstKneel is cleared just above, so this check also passes on that same step if
                // the left seat is already the target.
                if (levelController.targetSeat == levelController.seatLeftCollider.gameObject && !firstKneel)
                {

                    anim.SetTrigger("turnr2l");
                    triggerCrouchLiftOnComplete = true;
                }
            }

        }
        // Start character action
        if (startCharacter && currentCharacter)
        {
            currentCharAnim = currentCharacter.GetComponent<Animator>();
            float animSpeed = currentCharAnim.GetFloat("speed");
            // Direction comes from characterWalkRight, but the end tests below use
            // characterFacingRight; FixedUpdate's flip keeps these aligned once speed changes
            // sign.
            if (characterWalkRight && !characterShouldStay)
            {
                currentCharAnim.SetFloat("speed", animSpeed + slowSpeedMulti);
            }
            else if (!characterWalkRight && !characterShouldStay)
            {
                currentCharAnim.SetFloat("speed", animSpeed - slowSpeedMulti);
            }

            if (animSpeed >= 0.95f && characterFacingRight)
            {
                startCharacter = false;
                // Speed snaps to exactly ±1 once within 0.05 so the ramp ends at a steady walk.
                currentCharAnim.SetFloat("speed", 1);
            }
            else if (animSpeed <= -0.95f && !characterFacingRight)
            {
                startCharacter = false;
                currentCharAnim.SetFloat("speed", -1);
            }
        }


    }

    /// <summary>
    /// Always flips, but fires crouchlift1 only when a stop queued it; clearing the flag means a
    /// second call only flips.
    /// </summary>
    public void triggerCrouchLift()
    {
        flipCharacter();

        if (triggerCrouchLiftOnComplete)
        {
            triggerCrouchLiftOnComplete = false;
            anim.SetTrigger("crouchlift1");
        }


    }

    void walkToSecondSeat()
    {
        // Tweens speed from 0 to -0.75 over 0.6 s with a quadratic ease-in; each update writes it
        // back to the Animator.
        iTween.ValueTo(anim.gameObject, iTween.Hash("from", 0f, "to", -0.75f, "time", 0.6f, "easetype", "easeInQuad", "onupdatetarget", this.gameObject
            , "onupdate", "walkToSecondSeatOnUpdateCallBack"));
    }

    void walkToSecondSeatOnUpdateCallBack(float inputFloat)
    {
        anim.SetFloat("speed", inputFloat);
    }



    public void flipCharacter()
    {
        characterFacingRight = !characterFacingRight;
        Vector3 charScale = anim.transform.localScale;
        charScale.x *= -1;
        anim.transform.localScale = charScale;
    }

    /// <summary>
    /// Mirrors only the first child but toggles the same facing flag that FixedUpdate compares with
    /// speed.
    /// </summary>
    public void flipChildCharacter()
    {
        characterFacingRight = !characterFacingRight;
        Vector3 charScale = anim.transform.GetChild(0).localScale;
        charScale.x *= -1;
        anim.transform.GetChild(0).localScale = charScale;
    }

    void triggerThrowAnim()
    {
    }

    void triggerThrowDaisy()
    {
        // A count of 0 is raised to 1 so the first throw uses daisy one.
        if (levelController.countClicks == 0)
        {
            levelController.countClicks++;
        }

        // Counts 1 to 3 each pick a throw animation and hide the matching in-hand daisy; higher
        // counts do nothing.
        if (levelController.countClicks == 1)
        {
            levelController.throwAnim1();
            levelController.throwDaisyInHand1.renderer.enabled = false;
        }
        else if (levelController.countClicks == 2)
        {
            levelController.throwAnim2();
            levelController.throwDaisyInHand2.renderer.enabled = false;
        }
        else if (levelController.countClicks == 3)
        {
            levelController.throwAnim3();
            levelController.throwDaisyInHand3.renderer.enabled = false;
        }

    }

    void throwDaisyComplete()
    {
        // Touch is re-enabled after every throw.
        levelController.touchEnabled = true;

        // After the third throw the seat triggers in OnTriggerEnter2D become live and the
        // character stands.
        if (levelController.countClicks == 3)
        {
            fixSwingEnable = true;
            anim.SetTrigger("getup");
        }



    }

    void liftSeat()
    {
        // Every lift counts toward the three that liftComplete waits for.
        levelController.seatLiftsCounter++;

        if (levelController.targetSeat == levelController.seatRightCollider.gameObject)
        {
            // The right seat lifts in two parts; marking the left part fixed makes the next
            // right-seat stop in FixedUpdate use crouchlift2 directly.
            if (!fixedSeatRightLeftPart)
            {
                levelController.seatRightAnim.SetTrigger("liftrightleft");
                fixedSeatRightLeftPart = true;
            }
            else
            {
                levelController.seatRightAnim.SetTrigger("liftrightright");
            }
        }
        else if (levelController.targetSeat == levelController.seatLeftCollider.gameObject)
        {

            levelController.seatLeftAnim.SetTrigger("liftleft");
        }
        anim.GetComponent<AudioSource>().PlayOneShot(levelController.connectSwingSFX);
    }

    void liftComplete()
    {

        // Below three lifts, control returns to touch; from the third on, the daisy spawns start
        // instead.
        if (levelController.seatLiftsCounter < 3)
        {
            levelController.touchEnabled = true;

        }
        else
        {
            // The coroutines run on levelController, so they follow that object's lifetime rather
            // than this one's.
            levelController.StartCoroutine(levelController.spawnGroundDaisies());
            levelController.StartCoroutine(levelController.spawnVineDaisies());
        }

    }

    public void walkToLeftSeat()
    {
        // Tweens speed from 0 to -1 over 0.5 s, so FixedUpdate flips the character to face left
        // and walks it there.
        iTween.ValueTo(anim.gameObject, iTween.Hash("from", 0f, "to", -1f, "time", 0.5f, "easetype", "easeInQuad", "onupdatetarget", this.gameObject
			, "onupdate", "walkToLeftSeatOnUpdateCallBack"));

    }

    void  walkToLeftSeatOnUpdateCallBack(float inputFloat)
    {
        anim.SetFloat("speed", inputFloat);
    }

    public void walkToRightSeat()
    {
        // Same as walkToLeftSeat but toward +1, walking right.
        iTween.ValueTo(anim.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "easetype", "easeInQuad", "onupdatetarget", this.gameObject
			, "onupdate", "walkToRightSeatOnUpdateCallBack"));


    }

    void  walkToRightSeatOnUpdateCallBack(float inputFloat)
    {
        anim.SetFloat("speed", inputFloat);
    }


    void revealDaisyInHand()
    {


        // Uses <= 1 so a count still at 0, before triggerThrowDaisy raises it, also reveals daisy
        // one.
        if (levelController.countClicks <= 1)
        {
            levelController.throwDaisyInHand1.renderer.enabled = true;
        }
        else if (levelController.countClicks == 2)
        {
            levelController.throwDaisyInHand2.renderer.enabled = true;
        }
        else if (levelController.countClicks == 3)
        {
            levelController.throwDaisyInHand3.renderer.enabled = true;
        }

    }

}
