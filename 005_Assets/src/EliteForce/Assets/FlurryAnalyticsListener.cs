/*
 * Keeps one persistent listener: the first instance survives scene loads and initialises
 * FlurryAnalytics, and any later instance destroys its GameObject.
 */
using UnityEngine;

public class FlurryAnalyticsListener : MonoBehaviour 
{
	//----------------------------------------------
    // Private
    //----------------------------------------------
	
    private static bool _instanceFound = false;
    
    void Awake()
    {
        if(!_instanceFound)
        {
            _instanceFound = true;
            DontDestroyOnLoad(this);
			FlurryAnalytics.Instance();
        }
        else
        {
            Destroy(gameObject);   
        }
    }
}
