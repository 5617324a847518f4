/*
 * Scatters copies of a template daisy at startup. Each clone shares the template's parent and gets
 * a random scale of 0.75–1.25 times the template's, a random nearby position and a random
 * animation speed; the template itself stays in the scene.
 */
using UnityEngine; 

public class DaisyFlowerController : MonoBehaviour
{
    public GameObject daisies;
    public int amountOfDaisies;
    public Vector2 randomSpeedRange; 

    void Awake()
    {

    }

    // Use this for initialization
	void Start ()
    {
        for (int c = 0; c < amountOfDaisies; c ++)
        {
            GameObject daisy = (GameObject)Instantiate(daisies, daisies.transform.position, daisies.transform.rotation);

            float newScale = daisies.transform.localScale.x * Random.Range(0.75f, 1.25f);

            daisy.transform.parent = daisies.transform.parent; 
            // The z scale is taken from this controller's transform, not from the template.
            daisy.transform.localScale = new Vector3(newScale, newScale, this.transform.localScale.z);

            // The x spread grows with the count. For example, 8 daisies with the template at x = 0
            // land between -2 and 4; y stays within -0.3 to +0.2 of the template.
            daisy.transform.position = new Vector3(Random.Range(daisies.transform.position.x - amountOfDaisies * 0.25f, daisies.transform.position.x + amountOfDaisies * 0.5f),
                                                  Random.Range(daisies.transform.position.y - 0.3f,daisies.transform.position.y + 0.2f),
                                                  daisies.transform.position.z);

            Animator sway = daisy.GetComponent<Animator>();
            // randomSpeedRange.x is the minimum and y the maximum animator speed.
            sway.speed = Random.Range(randomSpeedRange.x,randomSpeedRange.y); 
        }
	}
}
