/*
 * Any 2D collider entering this trigger returns the game to the main menu.
 */
using UnityEngine;

public class CreditsEndCollider : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        NavigationButtonController.GotoMainMenuStatic();
    }
}
