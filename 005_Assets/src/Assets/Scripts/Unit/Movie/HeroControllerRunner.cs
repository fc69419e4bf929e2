/*
 * Passes a runner hero's physics contacts to RuunerControler by the other object's name: crash
 * colliders report a crash, ground reports a landing, entering the side crash trigger asks for a
 * roll check, and staying in turnTrigger marks the turn window.
 */
using UnityEngine;

public class HeroControllerRunner : MonoBehaviour {

    public RuunerControler Gamemanagaer;
	// Use this for initialization
	void Start () {
        
	}

    void OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.name == "crashCollider" || collision.gameObject.name == "crashColliderSide")
        {
            Gamemanagaer.HeroCrashed(this.transform);
            
        }
        if (collision.gameObject.name == "ground")
        {

            Gamemanagaer.HeroLanded(this.transform);
        }

    }

    void OnTriggerEnter(Collider collision)
    {

        if (collision.gameObject.name == "crashColliderSide")
        {

            Gamemanagaer.HeroRollTriggered(this.transform);
        }


    }

    void OnTriggerStay(Collider collisionInfo)
    {

        if (collisionInfo.gameObject.name == "turnTrigger")
        {

            // Fires on every physics step the hero stays inside, because the controller clears
            // this flag at the end of each Update.
            Gamemanagaer.SetTurnTrigger();
        }


    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
