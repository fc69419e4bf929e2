/*
 * Plays the camera's CameraCinematic clip forward or backward, and can jump straight to its final
 * pose; the camera must carry an Animation component that holds that clip.
 */
using UnityEngine;

public class CinematicCameraAction
{
    private Camera _camera;
    private Animation _animation;
    private bool _fadeIn;
    private bool _immedeately;
    
    public CinematicCameraAction(Camera camera, bool fadeIn, bool immediately = false)
    {
        _camera = camera;
        _fadeIn = fadeIn;
        _immedeately = immediately;
        
        _animation = _camera.GetComponent<Animation>();
    }
    
    public bool Perform()
    {
        // While the clip runs, a call does nothing and still reports done, so a running transition
        // is never restarted.
        if (_animation.isPlaying) return true;

        if(_fadeIn)
        {
            _animation["CameraCinematic"].speed = 1;
            _animation["CameraCinematic"].time = 0;
            
            if(_immedeately)
            {
                // Starting at the clip's end while moving forward lands on the final pose at once.
                // The reverse branch does the same with time 0 and speed -1.
                _animation["CameraCinematic"].time = _animation["CameraCinematic"].length;
            }
        }
        else
        {
            _animation["CameraCinematic"].time = _animation["CameraCinematic"].length;
            _animation["CameraCinematic"].speed = -1;
            if(_immedeately)
            {
                _animation["CameraCinematic"].time = 0;
            }
        }
        
        _animation.Play();
        
        return true;
    }
}
