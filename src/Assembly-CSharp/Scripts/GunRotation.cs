/*
 * While the static checkGun flag is 1, every instance spins about its z axis each frame. It also
 * spawns one bullet at the spooner's pose, pushes it along its forward axis and punches its own
 * position with iTween. gunOn and gunOff flip the flag, and gunOff also hides the fire effect.
 */
using UnityEngine;

public class GunRotation : MonoBehaviour {
    public GameObject bullet;
    private GameObject Bullet;
    public GameObject spooner;
    /// <summary>
    /// Static, so gunOn or gunOff on any one instance starts or stops every gun.
    /// </summary>
    public static int checkGun = 0;
    public float rotatator = 100;
    public float bulletSpeed;
    public GameObject fireEffect;
    // Use this for initialization
    void Start ()
    {
     
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (checkGun == 1)
        {
            gameObject.transform.Rotate(0, 0, (rotatator*Time.deltaTime));
            // Fire rate follows the frame rate, one bullet per frame; Bullet holds only the latest
            // spawn.
            Bullet = Instantiate(bullet, spooner.transform.position, spooner.transform.rotation) as GameObject;
            Bullet.GetComponent<Rigidbody>().AddForce(Bullet.transform.forward * bulletSpeed);
            iTween.PunchPosition(gameObject, iTween.Hash("z", -0.5F, "time", 0.2, "easetype", iTween.EaseType.easeInElastic));
            if (!fireEffect.activeSelf)
            {
                fireEffect.SetActive(true);
            }
        }
	}
    
    public void gunOn()
    {
        checkGun = 1;
        
    }

    public void gunOff()
    {
        checkGun = 0;
        fireEffect.SetActive(false);
    }
}
