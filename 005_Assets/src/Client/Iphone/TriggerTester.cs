/*
 * Tracks whether one chosen target object is inside this trigger collider; IsInside reports the
 * result.
 */
using UnityEngine;

public class TriggerTester : MonoBehaviour
{
  private GameObject _other;
  private bool _inside;
  
  public bool IsInside()
  {
	return _inside;
  }
  
  public GameObject Target
  {
    get{ return _other; }
	set{
	  // Switching to a different target clears _inside until the new target enters or stays.
	  if (_other != value)
	  {
	    _other = value;
		_inside = false;
      }
	}
  }
  
  void Awake()
  {
    _other = null;
	_inside = false;
  }
  
  void OnTriggerEnter(Collider other)
  {
	  // Unity's bool conversion is false for a null or destroyed target, so nothing is tracked in
	  // that case.
	  if( _other )
	  {
        if( other.gameObject == _other )
		{
		  _inside = true;
		}
	  }
  }
  
  void OnTriggerExit(Collider other)
  {
    if( _other )
	{
      if( other.gameObject == _other )
	  {
        _inside = false;
      }
    }
  }
  
  void OnTriggerStay(Collider other)
  {
    if( _other )
	{
      if( other.gameObject == _other )
	  {
        _inside = true;
      }
    }
  }
  
}
