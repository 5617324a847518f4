/*
 * Snaps a dragged bully sprite onto a matching one when their 2D triggers meet, then swaps in a
 * replacement piece and reports the match to the level controller. OnTriggerEnter2D checks the
 * pairing, ends the drag and disables both objects' colliders. animateToCollider then reparents
 * the dragged object under this one and tweens it to the centre. OnCompletedSnapToCollider hides
 * the dragged sprite, spawns bullyswap and counts the match. delaySnapCamera then resets the
 * camera and, once every match is made, moves to the next scene.
 */
using UnityEngine;
using System.Collections;

public class Page19DragController : MonoBehaviour {

    public enum bully
    {
        bully1,
        bully2,
        bully3,
        bully4
    }
    /// <summary>
    /// Two pieces lock together only when their values are equal.
    /// </summary>
    public bully bullyChoice;
    public Page19Controller levelController;
    public bool isDraggable;
    [HideInInspector]
    public Vector3 startPos;
    [HideInInspector]
    public int origSortOrder;
    /// <summary>
    /// Read in Start from this object's own SpriteRenderer; FlashSprites fades between it and
    /// targetColor.
    /// </summary>
    private Color originalColor;
    public Color targetColor = Color.white;
    public GameObject bullyswap;
	public float tweenDuration = 0.1f;
    public float targetScale;

    void Start () {
        startPos = gameObject.transform.localPosition;
        origSortOrder = gameObject.renderer.sortingOrder;
        originalColor = gameObject.GetComponent<SpriteRenderer>().color;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the other object's isDraggable is checked, so this object acts as the stationary
        // target the dragged piece lands on.
        if (other.gameObject.GetComponent<Page19DragController>() && other.gameObject.GetComponent<Page19DragController>().isDraggable == true && other.gameObject.GetComponent<Page19DragController>().bullyChoice == gameObject.GetComponent<Page19DragController>().bullyChoice)
        {
            // Clearing the drag state here stops the controller from moving the piece while the
            // snap tween runs.
            levelController.dragObject = null;
            levelController.isDragging = false;

            //disable colliders
            Collider2D[] otherColliders = other.GetComponents<Collider2D>();
            foreach (Collider2D c in otherColliders){
                c.enabled = false;
            }
            Collider2D[] ownColliders = gameObject.GetComponents<Collider2D>();
            foreach (Collider2D c in ownColliders){
                c.enabled = false;
            }

            animateToCollider(other.gameObject, gameObject);
        }
    }

    private void animateToCollider(GameObject movedInput, GameObject targetInput)
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(levelController.daisyLockSFX);
        levelController.currTarget = targetInput;
        // Passing true keeps its world position, so the following tween to local zero slides it
        // onto the target's centre.
        movedInput.transform.SetParent(targetInput.transform, true);

        StartCoroutine(FlashSprites(targetInput.GetComponent<SpriteRenderer>(), 1, 0.2f));

        // oncomplete names OnCompletedSnapToCollider and passes the moved object as its parameter
        // once the 1.25 s move ends.
        iTween.MoveTo(movedInput, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", 1.25f, "delay", 0, "easetype", "easeInOutExpo", "oncomplete", "OnCompletedSnapToCollider", "oncompleteparams", movedInput, "looptype", "none"));
        // Same time and easing as the move, so size and position finish together.
        iTween.ScaleTo(movedInput, iTween.Hash("x", targetScale, "y", targetScale, "time", 1.25f, "islocal", true, "easetype", "easeInOutExpo"));
    }

    private void OnCompletedSnapToCollider(GameObject inputGameObject)
    {
        inputGameObject.GetComponent<SpriteRenderer>().enabled = false;

        // Spawned at the hidden piece's position, then placed at local origin with unit scale
        // under currTarget.
        GameObject newPiece = Instantiate(bullyswap, inputGameObject.transform.position, Quaternion.identity) as GameObject;
        newPiece.transform.SetParent(levelController.currTarget.transform, true);
        newPiece.transform.localPosition = new Vector3(0, 0, 0);
        newPiece.transform.localScale = new Vector3(1, 1, 1);

        StartCoroutine("delaySnapCamera");

        levelController.incrementMatchesCount();
    }

    IEnumerator delaySnapCamera()
    {
        // Waits the same 1.25 s as the snap tween before handing the camera back.
        yield return new WaitForSeconds(1.25f);
        levelController.isDragging = false;
        levelController.cameraMoveScript.target = levelController.defaultCameraPosTarget;
        levelController.largeHintTimer = 0;

        // The level is done when currentMatches reaches totalMatches.
        if (levelController.currentMatches == levelController.totalMatches)
        {
            levelController.buttercupAnim.SetTrigger("raisearms");
            StartCoroutine(levelController.gotoNextScene());//level is completed if this condition is true
        }
    }

    IEnumerator FlashSprites(SpriteRenderer sprite, int numTimes, float delay, bool disable = false)
    {
        int loop = 0;
        while (loop < numTimes)
        {
            // With tweenDuration 0.1, speedin is 10, so t reaches 1 after about 0.1 s of frames;
            // the fade back uses twice the duration, about 0.2 s.
            float speedin = 1 / tweenDuration;
            float colorr = originalColor.r;
            float colorg = originalColor.g;
            float colorb = originalColor.b;
            float colora = originalColor.a;

            for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speedin)
            {
                colorr = Mathf.Lerp(originalColor.r, targetColor.r, t);
                colorg = Mathf.Lerp(originalColor.g, targetColor.g, t);
                colorb = Mathf.Lerp(originalColor.b, targetColor.b, t);
                colora = Mathf.Lerp(originalColor.a, targetColor.a, t);

                sprite.color = new Color(colorr, colorg, colorb, colora);

                yield return 0;
            }
            yield return new WaitForSeconds(0);

            float speedout = 1 / (tweenDuration * 2f);

            for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speedout)
            {
                colorr = Mathf.Lerp(targetColor.r, originalColor.r, t);
                colorg = Mathf.Lerp(targetColor.g, originalColor.g, t);
                colorb = Mathf.Lerp(targetColor.b, originalColor.b, t);
                colora = Mathf.Lerp(targetColor.a, originalColor.a, t);

                sprite.color = new Color(colorr, colorg, colorb, colora);

                yield return 0;
            }

            // The loops stop just short of t = 1, so the exact original colour is set again here.
            colorr = originalColor.r;
            colorg = originalColor.g;
            colorb = originalColor.b;
            colora = originalColor.a;
            sprite.color = new Color(colorr, colorg, colorb, colora);
            // Pause between flashes; animateToCollider asks for one flash with a 0.2 s pause.
            yield return new WaitForSeconds(delay);
            loop++;
        }
    }
}
