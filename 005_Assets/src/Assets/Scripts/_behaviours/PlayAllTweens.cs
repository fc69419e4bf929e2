using UnityEngine;

public class PlayAllTweens : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
    }

    public void Play()
    {
        var tweeners = GetComponentsInChildren<UITweener>();
        foreach (var tweener in tweeners)
        {
            tweener.Reset();
            tweener.Play(true);
        }
    }
}
