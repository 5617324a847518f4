/*
 * Drives a single photo on page 14, with all shared game state held on the Page14Controller it is
 * given. grabPhoto turns off the photo's collider and fires one of four pull-down animation
 * triggers chosen by reach and direction. deletePhoto removes the photo from the controller's
 * photo lists and uses the remaining counts to decide whether Ben walks to his photo, Buttercup
 * returns to centre, or the page ends. The removals must come before those count checks, because
 * the checks read the lists after this photo is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class Page14PhotoController : MonoBehaviour
{
	public Page14Controller levelController;
	/// <summary>
	/// reach1 and reach2 only pick which numbered pull-down trigger grabPhoto fires.
	/// </summary>
	public enum reachSelect {reach1, reach2};
	public reachSelect reachChoice;

	/// <summary>
	/// inputDirection true selects the right-hand triggers and false the left. The four branches
	/// cover every reach and direction pair, so exactly one trigger fires, for example reach2 with
	/// false gives pulldown2left.
	/// </summary>
	public void grabPhoto (bool inputDirection)
	{
		if(gameObject)
		{
			// Disabling the collider first takes the photo out of 2D collider hit tests while its
			// animation plays.
			gameObject.collider2D.enabled = false;
			if(reachChoice == reachSelect.reach1 && inputDirection)
			{
				gameObject.GetComponent<Animator>().SetTrigger("pulldown1right");
			}
			else if(reachChoice == reachSelect.reach2 && inputDirection)
			{
				gameObject.GetComponent<Animator>().SetTrigger("pulldown2right");
			}
			else if(reachChoice == reachSelect.reach1 && !inputDirection)
			{
				gameObject.GetComponent<Animator>().SetTrigger("pulldown1left");
			}
			else if(reachChoice == reachSelect.reach2 && !inputDirection)
			{
				gameObject.GetComponent<Animator>().SetTrigger("pulldown2left");
			}
		}
	}
	
	void deletePhoto()
	{
		gameObject.collider2D.enabled = false;
		levelController.buttercupAnim.GetComponent<Page14CharacterController>().characterShouldStay = false;
		levelController.benHasTargetPhoto = false;

		// The lists hold the photo's BoxCollider2D, not the GameObject, so removal matches on that
		// component. The else-if removes it from at most one Buttercup wave list.
		levelController.allPhotoChoices.Remove(gameObject.GetComponent<BoxCollider2D>());
		
		if(levelController.buttercupPhotoChoicesWave1.Contains(gameObject.GetComponent<BoxCollider2D>()))
		{
			levelController.buttercupPhotoChoicesWave1.Remove(gameObject.GetComponent<BoxCollider2D>());
		}
		else if(levelController.buttercupPhotoChoicesWave2.Contains(gameObject.GetComponent<BoxCollider2D>()))
		{
			levelController.buttercupPhotoChoicesWave2.Remove(gameObject.GetComponent<BoxCollider2D>());
		}
		
		// The game is re-enabled here, and the Ben branches below disable it again when his walk
		// starts.
		levelController.enableGame();
		
		// Ben's turn starts only once Buttercup has cleared every wave-1 photo and exactly one Ben
		// photo is still pending, other than this one, so this block runs once per wave.
		if(levelController.buttercupPhotoChoicesWave1.Count == 0 && levelController.benPhotoChoice1.Count == 1 && levelController.benPhotoChoice1[0].gameObject != gameObject)
		{
			// Ben Walks over to the first 2 targets
			levelController.currentTargetPhoto = levelController.benPhotoChoice1[0];
			
			// The walk direction comes from Ben's position relative to his target and is copied
			// into his character controller before he starts moving.
			levelController.characterTargetDirectionRight = levelController.calculateDirection(levelController.benjaminCharController.transform,levelController.currentTargetPhoto.transform);
			
			levelController.benjaminCharController.characterWalkRight = levelController.characterTargetDirectionRight;
			levelController.benjaminCharController.currentCharacter = levelController.benjaminAnim.gameObject;
			levelController.benjaminAnim.collider2D.enabled = true;
			levelController.buttercupAnim.collider2D.enabled = false;
			
			levelController.benjaminCharController.startCharacter = true;
			levelController.characterInFocus = levelController.benjaminAnim.gameObject;
			
			levelController.checkBenjaminCameraLock = true;
			levelController.waitForBenToWalkCentreCam = true;
			
			levelController.disableGame();
			
		}
		
		// This is the same hand-over as wave 1, using Ben's second pending photo once Buttercup's
		// wave-2 list is empty.
		if(levelController.buttercupPhotoChoicesWave2.Count == 0 && levelController.benPhotoChoice2.Count == 1 && levelController.benPhotoChoice2[0].gameObject != gameObject)
		{
			// Ben Walks over to the second 2 targets
			levelController.currentTargetPhoto = levelController.benPhotoChoice2[0];
			
			levelController.characterTargetDirectionRight = levelController.calculateDirection(levelController.benjaminCharController.transform,levelController.currentTargetPhoto.transform);
			
			levelController.benjaminCharController.characterWalkRight = levelController.characterTargetDirectionRight;
			levelController.benjaminCharController.currentCharacter = levelController.benjaminAnim.gameObject;
			levelController.benjaminAnim.collider2D.enabled = true;
			levelController.buttercupAnim.collider2D.enabled = false;
			
			levelController.benjaminCharController.startCharacter = true;
			levelController.characterInFocus = levelController.benjaminAnim.gameObject;
			
			levelController.checkBenjaminCameraLock = true;
			levelController.waitForBenToWalkCentreCam = true;
			
			levelController.disableGame();
			
		}
		
		// Clearing the list when this is Ben's own photo drops its count to 0, which the Buttercup
		// and end-of-page checks below treat as his turn being done.
		if(levelController.benPhotoChoice1.Count > 0 && levelController.benPhotoChoice1[0].gameObject == gameObject)
		{
			levelController.benPhotoChoice1.Clear();
			levelController.enableGame();
		}
		
		if(levelController.benPhotoChoice2.Count > 0 && levelController.benPhotoChoice2[0].gameObject == gameObject)
		{
			levelController.benPhotoChoice2.Clear();
			levelController.enableGame();
		}
		
		// Unity defers Destroy until the end of the frame, so the code after it can still read
		// this object.
		Destroy(gameObject);
		
		// Buttercup goes back to the centre
		
		if(((levelController.buttercupPhotoChoicesWave1.Count == 0 && levelController.benPhotoChoice1.Count == 0) && (levelController.buttercupPhotoChoicesWave2.Count != 0 && levelController.benPhotoChoice2.Count != 0)) || (levelController.buttercupPhotoChoicesWave1.Count == 0 && levelController.benPhotoChoice1.Count == 0 && levelController.buttercupPhotoChoicesWave2.Count == 0 && levelController.benPhotoChoice2.Count == 0))
		{
			// This runs when wave 1 is fully cleared on both sides while both wave-2 lists still
			// hold photos, or when all four lists are empty. Either way, focus and the collider
			// return to Buttercup.
			levelController.enableGame();
			levelController.buttercupCharController.currentCharacter = levelController.buttercupAnim.gameObject;
			levelController.benjaminAnim.collider2D.enabled = false;
			levelController.buttercupAnim.collider2D.enabled = true;
			
			levelController.benjaminCharController.startCharacter = false;
			levelController.buttercupCharController.startCharacter = false;
			levelController.characterInFocus = levelController.buttercupAnim.gameObject;
			
			levelController.checkButtercupCameraLock = true;
			levelController.waitForButtercupToWalkCentreCam = true;
		}
		
		if(levelController.allPhotoChoices.Count == 0)
		{
			// With no photos left, input stays off while the daisy grows and the page fades out.
			levelController.disableGame();
			
			// Grow Daisy
			float toPosX = levelController.daisy.transform.position.x;
			
			// The daisy is placed 2 units ahead of Buttercup on the side she faces, keeping its
			// own y and z. For example, at x = 5 facing left it moves to x = 3.
			if(levelController.buttercupAnim.GetComponent<Page14CharacterController>().characterFacingRight)
			{
				toPosX = levelController.buttercupAnim.transform.position.x + 2f;
			}
			else
			{
				toPosX = levelController.buttercupAnim.transform.position.x - 2f;
			}
			
			Vector3 temp = levelController.daisy.transform.position;
			levelController.daisy.transform.position = new Vector3(toPosX,temp.y,temp.z);
			
			levelController.daisy.GetComponent<Animator>().SetBool("grow",true);	
			levelController.daisy.GetComponent<AudioSource>().PlayOneShot(levelController.daisy.GetComponent<Page1DaisyController>().daisyGrowSFX);
			// Both coroutines run on levelController, so they keep going after this photo is
			// destroyed.
			levelController.StartCoroutine(levelController.daisyGlow(1.0f));
			levelController.StartCoroutine(levelController.endGameFadeToNextPage(0f));
		}
		
	}

}
