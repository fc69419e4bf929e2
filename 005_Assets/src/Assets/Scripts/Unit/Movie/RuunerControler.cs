/*
 * Drives an endless-runner scene with three heroes. Each frame Update reads touch swipes and taps,
 * keyboard axes and device tilt, then plays attacks, jumps and rolls, slides the heroes between
 * three lane x positions and moves the track sections toward -z while the heroes stay in place.
 * The track is a chain of three section instances (last, current, next). After 54 units on the
 * current section, BuildNext shifts the chain; a turning next section rotates the world only if
 * the player swiped the matching way while inside a turn trigger. HeroControllerRunner calls
 * SetTurnTrigger, HeroLanded, HeroRollTriggered and HeroCrashed from physics callbacks, and these
 * set the per-hero dead flags that Update checks.
 */
using UnityEngine;
using System.Collections;

public class RuunerControler : MonoBehaviour
{

    public Transform heroCenter;
    public Transform heroleft;
    public Transform heroRight;
    /// <summary>
    /// Lane anchors captured in Start; the tilt logic moves heroes between these x values.
    /// </summary>
    private Vector3 heroCenterPos;
    private Vector3 heroleftPos;
    private Vector3 heroRightPos;

    /// <summary>
    /// Section prefabs. Start uses indexes 0 and 1; each instance needs a child named nextPos,
    /// where the following section is placed, and BuildNext also looks up a crashCollider child on
    /// it.
    /// </summary>
    public GameObject[] sections;
    /// <summary>
    /// Per-hero targets that Update lerps toward; only their x is applied.
    /// </summary>
    private Vector3 heroCenterTargetPos;
    private Vector3 heroleftTargetPos;
    private Vector3 heroRightTargetPos;
    public UILabel distLabel;

    /// <summary>
    /// Set when a jump starts and cleared by HeroLanded when any hero touches the ground, so one
    /// landing re-enables jumping for the whole group.
    /// </summary>
    private bool Jumped;
    /// <summary>
    /// 0 none, 1 left third, 2 middle, 3 right third of the screen; reset at the start and end of
    /// each Update.
    /// </summary>
    private int WasTap = 0;
    /// <summary>
    /// 0 none, 1 left, 2 right, 3 up (jump), 4 down (roll); cleared at the end of Update.
    /// </summary>
    private int WasSwipe = 0;

    private GameObject lastSection;
    private GameObject currentSection;
    private GameObject nextSection;
    /// <summary>
    /// Turn of the next section: -1 faces -x, 0 is straight, 1 faces +x, matching the rotation it
    /// was spawned with.
    /// </summary>
    private int nextSectionState = 0;
    /// <summary>
    /// While true, the sections rotate around the origin instead of moving forward.
    /// </summary>
    private bool SectionsRotating = false;
    /// <summary>
    /// Distance covered since the current section became current; going past 54 triggers the
    /// switch.
    /// </summary>
    private float runedDistanceOnSection = 0;
    private float runDistanceTotal = 0;

    private Vector2 touchPos;
    /// <summary>
    /// Set when the matching swipe happens while stayInTurnTriger is true; a turn cannot start
    /// rotating without it.
    /// </summary>
    private bool swipeMadeInTime = false;
    /// <summary>
    /// Set from a hero's OnTriggerStay and cleared at the end of every Update, so it holds only for
    /// the frame after a physics step inside the turn trigger.
    /// </summary>
    private bool stayInTurnTriger = false;

    /// <summary>
    /// Counts HeroCrashed calls.
    /// </summary>
    private int DeadCount;
    private bool cDead = false;
    private bool lDead = false;
    private bool rDead = false;

    /// <summary>
    /// Grows by 1 for every 50 seconds of play in Update, and also scales the coroutine delays.
    /// </summary>
    public float HeroesRunSpeed = 2f;
    public float tiltLow = 0.2f;
    public float tiltHigh = 0.5f;
    public float SwipeMagnitude = 200f;
    public float heroTiltSpeed = 3f;

    /// <summary>
    /// Called from OnTriggerStay on turnTrigger; the flag lasts until the end of the next Update.
    /// </summary>
    public void SetTurnTrigger()
    {

        stayInTurnTriger = true;
    }

    /// <summary>
    /// Resumes the run animation for the hero that touched the ground unless it is dead, then
    /// clears Jumped for all heroes.
    /// </summary>
    public void HeroLanded(Transform deadMeshTransform)
    {
        if (deadMeshTransform == heroCenter)
        {
            if (!cDead)
                deadMeshTransform.GetChild(0).animation.Play("run");
            Debug.Log("cLanded");
        }

        if (deadMeshTransform == heroleft)
        {
            if (!lDead)
                deadMeshTransform.GetChild(0).animation.Play("run");
            Debug.Log("lLanded");
        }

        if (deadMeshTransform == heroRight)
        {
            if (!rDead)
                deadMeshTransform.GetChild(0).animation.Play("run");
            Debug.Log("rLanded");
        }
        Jumped = false;
    }

    /// <summary>
    /// Handles the side crash trigger. A hero dies unless its child is playing its roll animation:
    /// escape for the center hero, evasion for the side heroes. Dying plays death1 at once, turns
    /// gravity off, pushes the hero toward -z and disables its sphere collider, so it sets off no
    /// further contacts.
    /// </summary>
    public void HeroRollTriggered(Transform deadMeshTransform)
    {
        Debug.Log("Roll trigered");
        if (!deadMeshTransform.GetChild(0).animation.IsPlaying("escape"))
            if (deadMeshTransform == heroCenter)
            {

                cDead = true;
                Debug.Log("cDEAD");
                deadMeshTransform.GetChild(0).animation.PlayQueued("death1", QueueMode.PlayNow);
                deadMeshTransform.rigidbody.useGravity = false;
                deadMeshTransform.rigidbody.AddForce(-Vector3.forward * 250f);
                deadMeshTransform.GetComponent<SphereCollider>().enabled = false;

            }

        if (!deadMeshTransform.GetChild(0).animation.IsPlaying("evasion"))
            if (deadMeshTransform == heroleft)
            {

                lDead = true;
                Debug.Log("lDEAD");
                deadMeshTransform.GetChild(0).animation.PlayQueued("death1", QueueMode.PlayNow);
                deadMeshTransform.rigidbody.useGravity = false;
                deadMeshTransform.rigidbody.AddForce(-Vector3.forward * 250f);
                deadMeshTransform.GetComponent<SphereCollider>().enabled = false;
            }

        if (!deadMeshTransform.GetChild(0).animation.IsPlaying("evasion"))
            if (deadMeshTransform == heroRight)
            {

                rDead = true;
                Debug.Log("rDEAD");
                deadMeshTransform.GetChild(0).animation.PlayQueued("death1", QueueMode.PlayNow);
                deadMeshTransform.rigidbody.useGravity = false;
                deadMeshTransform.rigidbody.AddForce(-Vector3.forward * 250f);
                deadMeshTransform.GetComponent<SphereCollider>().enabled = false;

            }
    }

    /// <summary>
    /// Death from a crash collision, with no animation check: marks the matching hero dead and
    /// applies the same effects as a failed roll.
    /// </summary>
    public void HeroCrashed(Transform deadMeshTransform)
    {
        DeadCount++;
        if (deadMeshTransform == heroCenter)
        {

            cDead = true;
            Debug.Log("cDEAD");

        }

        if (deadMeshTransform == heroleft)
        {

            lDead = true;
            Debug.Log("lDEAD");

        }

        if (deadMeshTransform == heroRight)
        {

            rDead = true;
            Debug.Log("rDEAD");

        }

        deadMeshTransform.GetChild(0).animation.PlayQueued("death1", QueueMode.PlayNow);
        deadMeshTransform.rigidbody.useGravity = false;
        deadMeshTransform.rigidbody.AddForce(-Vector3.forward * 250f);
        deadMeshTransform.GetComponent<SphereCollider>().enabled = false;
    }


    // Use this for initialization
    void Start()
    {
        // Resets state and records the hero positions from the scene as the three lane anchors.
        DeadCount = 0;
        cDead = false;
        lDead = false;
        rDead = false;
        heroCenterPos = heroCenter.position;
        heroleftPos = heroleft.position;
        heroRightPos = heroRight.position;
        heroCenterTargetPos = heroCenterPos;
        heroleftTargetPos = heroleftPos;
        heroRightTargetPos = heroRightPos;

        // The first upcoming section always turns toward +x, so of the three branches below only
        // the state 1 branch runs here.
        nextSectionState = 1;
        // A copy of sections[1] parked 100 units behind fills the lastSection slot, so the first
        // BuildNext call has an instance to destroy.
        lastSection = (GameObject)Instantiate(sections[1], new Vector3(0, 0, -100), Quaternion.identity);
        currentSection = (GameObject)Instantiate(sections[0], Vector3.zero, Quaternion.identity);


        if (nextSectionState == 0)
        {
            nextSection = (GameObject)Instantiate(sections[1], currentSection.transform.FindChild("nextPos").transform.position, Quaternion.identity);


        }
        else if (nextSectionState == 1)
        {
            nextSection = (GameObject)Instantiate(sections[1], currentSection.transform.FindChild("nextPos").transform.position, Quaternion.LookRotation(Vector3.right));
        }
        else if (nextSectionState == -1)
        {
            nextSection = (GameObject)Instantiate(sections[1], currentSection.transform.FindChild("nextPos").transform.position, Quaternion.LookRotation(-Vector3.right));
        }



    }
    /// <summary>
    /// Staggers the jump by hero index: with HeroesRunSpeed 2, the center hero jumps at once, the
    /// left one after 0.5 s and the right one after 1 s. It then plays attack1 and pushes up with
    /// force 450; the landing comes back through HeroLanded.
    /// </summary>
    IEnumerator jumpMove(int hero)
    {
        yield return new WaitForSeconds(hero / HeroesRunSpeed);

        if (hero == 0)
        {
            heroCenter.GetChild(0).animation.Play("attack1");
            heroCenter.rigidbody.AddForce(Vector3.up * 450f);

        }
        if (hero == 1)
        {
            heroleft.GetChild(0).animation.Play("attack1");
            heroleft.rigidbody.AddForce(Vector3.up * 450f);

        }
        if (hero == 2)
        {
            heroRight.GetChild(0).animation.Play("attack1");
            heroRight.rigidbody.AddForce(Vector3.up * 450f);

        }

    }


    /// <summary>
    /// Same stagger as jumpMove. Plays the roll animation (escape or evasion), which
    /// HeroRollTriggered checks before killing a hero, then after 3 / HeroesRunSpeed seconds (1.5 s
    /// at speed 2) queues run again if the hero is still alive.
    /// </summary>
    IEnumerator escapeMove(int hero)
    {
        yield return new WaitForSeconds(hero / HeroesRunSpeed);

        if (hero == 0)
        {
            heroCenter.GetChild(0).animation.Play("escape");
            heroCenter.GetChild(0).animation.PlayQueued("escape", QueueMode.CompleteOthers);
            yield return new  WaitForSeconds(3f/HeroesRunSpeed);
            if (!cDead)
            {
                heroCenter.GetChild(0).gameObject.animation.PlayQueued("run", QueueMode.CompleteOthers);
            }
        }
        if (hero == 1)
        {
            heroleft.GetChild(0).animation.Play("evasion");
            heroleft.GetChild(0).animation.PlayQueued("evasion", QueueMode.CompleteOthers);
            yield return new WaitForSeconds(3f / HeroesRunSpeed);
            if (!lDead)
            {
                heroleft.GetChild(0).gameObject.animation.PlayQueued("run", QueueMode.CompleteOthers);

            }

        }


        if (hero == 2)
        {
            heroRight.GetChild(0).animation.Play("evasion");
            heroRight.GetChild(0).animation.PlayQueued("evasion", QueueMode.CompleteOthers);
            yield return new WaitForSeconds(3f / HeroesRunSpeed);
            if (!rDead)
            {
                heroRight.GetChild(0).gameObject.animation.PlayQueued("run", QueueMode.CompleteOthers);

            }

        }


    }



    
	
	// Update is called once per frame
	void Update ()
    {
        WasTap = 0;
        // Speed rises by deltaTime/50 each frame: it starts at 2 and is about 4 after 100 seconds.
        HeroesRunSpeed += Time.deltaTime / 50;
        distLabel.text = "Run Distance :" + runDistanceTotal.ToString("F2") + " m";
        // Input and movement run while at least one hero is alive; once all three are dead the
        // world stops.
        if (!cDead || !rDead || !lDead)
        {

            #region TapSwiping
            if (Input.touchCount > 0)
            {

                // Only the first touch is tracked; its start position is kept to measure the
                // gesture on release.
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    touchPos = Input.touches[0].position;

                }

                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    // A release more than SwipeMagnitude pixels from the start is a swipe,
                    // classified by its dominant axis; anything shorter is a tap.
                    if (Vector3.Magnitude(Input.touches[0].position - touchPos) > SwipeMagnitude)
                    {
                        if (Mathf.Abs(Input.touches[0].position.x - touchPos.x) > Mathf.Abs(Input.touches[0].position.y - touchPos.y))
                        {

                            if (Input.touches[0].position.x > touchPos.x)
                            {
                                WasSwipe = 2;
                            }
                            else
                            {
                                WasSwipe = 1;
                            }
                        }
                        else
                        {
                            if (Input.touches[0].position.y > touchPos.y)
                            {
                                WasSwipe = 3;
                            }
                            else
                            {
                                WasSwipe = 4;
                            }
                        }

                    }
                    else
                    {
                        // Taps pick a hero by screen third, using integer division: on a
                        // 1080-pixel-wide screen, x below 360 is left, x above 720 is right,
                        // anything else is middle.
                        if (Input.touches[0].position.x < Screen.width / 3)
                        {
                            WasTap = 1;
                        }
                        else if (Input.touches[0].position.x > (Screen.width / 3) * 2)
                        {

                            WasTap = 3;
                        }
                        else
                        {
                            WasTap = 2;
                        }

                    }

                }
            }
            #endregion
            #region Tap


            // Defaults to the left hero but is used only when a tap occurred.
            Transform HeroToAttack = heroleft.GetChild(0);
            if (WasTap == 1)
            {
                HeroToAttack = heroleft.GetChild(0);
            }
            else if (WasTap == 2)
            {
                HeroToAttack = heroCenter.GetChild(0);

            }
            else if (WasTap == 3)
            {
                HeroToAttack = heroRight.GetChild(0);
            }

            if (WasTap != 0)
            {
                // The attack plays now and run resumes after it completes.
                HeroToAttack.animation.Play("attack1");
                HeroToAttack.animation.PlayQueued("run", QueueMode.CompleteOthers);

            }

            #endregion
            #region Jump

            // A swipe up or a Vertical axis of at least 0.5 starts a jump for each living hero,
            // once until some hero lands.
            if (WasSwipe == 3 || Input.GetAxis("Vertical") >= 0.5f)
            {
                if (!Jumped)
                {
                    Jumped = true;

                    if (!cDead)
                    {
                        StartCoroutine("jumpMove", 0);
                    }
                    if (!lDead)
                    {
                        StartCoroutine("jumpMove", 1);
                    }
                    if (!rDead)
                    {
                        StartCoroutine("jumpMove", 2);
                    }
                }
            }
            #endregion
            #region RollCheck
            // A turn counts only if the swipe or the Horizontal axis matches the next section's
            // direction (left for -1, right for 1) while a hero is in the turn trigger this frame.
            if (((WasSwipe == 1 || Input.GetAxis("Horizontal") < -0.2) && nextSectionState == -1 || (WasSwipe == 2 || Input.GetAxis("Horizontal") > 0.2) && nextSectionState == 1))
            {
                if (stayInTurnTriger)
                {

                    swipeMadeInTime = true;

                }
            }
            #endregion
            #region Roll

            // Rolling is blocked during a jump; otherwise new escapeMove coroutines start on every
            // frame the input is held.
            if (WasSwipe == 4 || Input.GetAxis("Vertical") <= -0.5f)
            {
                if (!Jumped)
                {
                    if (!cDead)
                    {
                        StartCoroutine("escapeMove", 0);
                    }
                    if (!lDead)
                    {
                        StartCoroutine("escapeMove", 1);
                    }
                    if (!rDead)
                    {
                        StartCoroutine("escapeMove", 2);
                    }
                }
            }
            #endregion
            #region Moving
            // Device tilt drives lane shifts; a reading of exactly zero falls back to the
            // Horizontal axis.
            float tilt = Input.acceleration.x;
            if (tilt==0)
                tilt = Input.GetAxis("Horizontal");
            // Tilt past tiltHigh gathers the center hero and the far-side hero onto the outer lane
            // on the tilted side. Tilt between tiltLow and tiltHigh moves only the far-side hero
            // to the center lane, and near-zero tilt resets every target. Example with defaults:
            // tilt -0.3 sets only the right hero's target to the center x and leaves the other
            // targets as they were.
            if(tilt<-tiltHigh)
            {
                heroCenterTargetPos.x = heroleftPos.x;
                heroRightTargetPos.x = heroleftPos.x;
            }
            else if (tilt>tiltHigh)
            {
				heroCenterTargetPos.x = heroRightPos.x;
                heroleftTargetPos.x = heroRightPos.x;
            }
            else if (tilt<-tiltLow)
            {
                heroRightTargetPos.x = heroCenterPos.x;
            }
            else if (tilt>tiltLow)
            {
                heroleftTargetPos.x = heroCenterPos.x;
                
            }
            else
            {
                heroCenterTargetPos = heroCenterPos;
                heroRightTargetPos = heroRightPos;
                heroleftTargetPos = heroleftPos;
            }
            Vector3 heroCenterPosCurrent = heroCenter.position;
            Vector3 heroLeftPosCurrent = heroleft.position;
            Vector3 heroRightPosCurrent = heroRight.position;
			
            // Each frame covers heroTiltSpeed*deltaTime of the remaining gap, about 5% at speed 3
            // and 60 fps; dead heroes are not moved.
            heroCenterPosCurrent.x = Mathf.Lerp(heroCenterPosCurrent.x, heroCenterTargetPos.x, heroTiltSpeed * Time.deltaTime);
			heroLeftPosCurrent.x = Mathf.Lerp(heroLeftPosCurrent.x, heroleftTargetPos.x, heroTiltSpeed * Time.deltaTime);
            heroRightPosCurrent.x = Mathf.Lerp(heroRightPosCurrent.x, heroRightTargetPos.x, heroTiltSpeed * Time.deltaTime);
            if (!cDead)
                heroCenter.position = heroCenterPosCurrent;
            if (!lDead)
                heroleft.position = heroLeftPosCurrent;
            if (!rDead)
                heroRight.position = heroRightPosCurrent;
            #endregion
            #region WorldMoving
            // The three sections slide toward -z, and both distance counters advance by the same
            // amount.
            if (!SectionsRotating)
            {
                currentSection.transform.position -= Vector3.forward * Time.deltaTime * HeroesRunSpeed;
                nextSection.transform.position -= Vector3.forward * Time.deltaTime * HeroesRunSpeed;
                lastSection.transform.position -= Vector3.forward * Time.deltaTime * HeroesRunSpeed;
                runDistanceTotal+=Time.deltaTime*HeroesRunSpeed;
                runedDistanceOnSection += Time.deltaTime * HeroesRunSpeed;
            }
            else
            {
                // During a turn, all three sections swing 5 degrees per frame around the origin,
                // opposite to the turn direction. This continues until the next section's rotation
                // quaternion y component, scaled by 180/π, is 2.5 or less; BuildNext then makes
                // that section current and resets its rotation.
                if (Mathf.Abs((nextSection.transform.rotation.y / Mathf.PI) * 180) > 2.5f)
                {
                    currentSection.transform.RotateAround(Vector3.zero, Vector3.up, -5 * nextSectionState);
                    nextSection.transform.RotateAround(Vector3.zero, Vector3.up, -5 * nextSectionState);
                    lastSection.transform.RotateAround(Vector3.zero, Vector3.up, -5 * nextSectionState);
                }
                else
                {
                    BuildNext();

                }
            }

            // Past 54 units, a straight next section is adopted at once. A turning one starts
            // rotating only if the matching swipe was made; otherwise the sections keep moving
            // forward.
            if (runedDistanceOnSection > 54f)
            {
                if (nextSectionState != 0)
                {
                    if (swipeMadeInTime)
                    {
                        SectionsRotating = true;
                    }
                }
                else
                {

                    BuildNext();
                }
            }
            #endregion
            // Clears the one-frame inputs; stayInTurnTriger has to be renewed by the next
            // OnTriggerStay.
            WasSwipe = 0;
            WasTap = 0;
            stayInTurnTriger = false;
        }

    }

    /// <summary>
    /// Advances the chain: destroys the oldest section, shifts current and next down one slot,
    /// resets the per-section distance and spawns a new next section at current's nextPos.
    /// Random.Range(-1, 2) with ints yields -1, 0 or 1 as the new turn.
    /// </summary>
    void BuildNext()
    {
        swipeMadeInTime = false;
        // Clearing the rotation straightens a section that was swung during a turn.
        nextSection.transform.rotation = Quaternion.identity;
        SectionsRotating = false;
        Destroy(lastSection);
        lastSection = currentSection;
        currentSection = nextSection;
        runedDistanceOnSection = 0;
        nextSectionState = Random.Range(-1, 2);
        Debug.Log(nextSectionState);
        if (nextSectionState == 0)
        {
            nextSection = (GameObject)Instantiate(sections[Random.Range(0, sections.Length - 1)], currentSection.transform.FindChild("nextPos").transform.position, Quaternion.identity);


        }
        else if (nextSectionState == 1)
        {
            nextSection = (GameObject)Instantiate(sections[Random.Range(0, sections.Length - 1)], currentSection.transform.FindChild("nextPos").transform.position, Quaternion.LookRotation(Vector3.right));
        }
        else if (nextSectionState == -1)
        {
            nextSection = (GameObject)Instantiate(sections[Random.Range(0, sections.Length - 1)], currentSection.transform.FindChild("nextPos").transform.position, Quaternion.LookRotation(-Vector3.right));
        }
        // When the next piece continues straight, the current section's crashCollider is turned
        // off; before a turn it stays active.
        if (nextSectionState == 0)
        {
            currentSection.transform.FindChild("crashCollider").gameObject.SetActive(false);
        }
    }
}
