/*
 * Each frame asks its Closeup12_7 owner to test for a hit; Fire slides it upward and then destroys
 * it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public Closeup12_7 main;
	
	void Update ()
	{
        main.CheckHit(this);
	}

    public void Fire()
    {
        LeanTween.moveLocalY(gameObject, 3.41f, 0.5f)
            .setOnComplete(Kill);
    }

    public void Kill()
    {
        Destroy(gameObject);
    }
}
