/*
 * Routes the Escape key, which Unity also reports for the Android back button, through a priority
 * chain of UI closers. The first handler that reports it acted stops the chain, and the registered
 * delegate runs only if none did.
 */
using UnityEngine;

public delegate void OnEscapeButton();

public class InputManager { 
    
    
    public static bool PopupAllowEscape { get; set; }
    
    static InputManager() {
        PopupAllowEscape = true;
    }

    /// <summary>
    /// GetKeyUp is true only in the frame of release, so this must be polled every frame.
    /// </summary>
    public static void ProcessInput() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            EscapeActions();
        }

    }



	protected static void EscapeActions() {
		if(AlertManager.ProcessEscapeAction())
			return;


		if( ChatUI.CloseChat() ){
			return;
		}

		if( PersonalMessagesUI.CloseSelf() ){
			return;
		}

		// An open popup always consumes Escape, even when PopupAllowEscape is false.
		if( PopUpController.IsAnyPopupActive() ) {
			if(PopupAllowEscape)
				PopUpController.ClosePopUp();
			return;
		}

		if( UIManager.CloseTutorialScroll() ){
			return;
		}

		if( ScreenController.ProcessEscapeAction() ){
			return;
		}

		if(BaseGameManager.ProcessEscapeAction())
		{
			return;
		}


		if (onEscapeButtonDelegate != null) {
			onEscapeButtonDelegate();
		}

	}
    
    public static OnEscapeButton onEscapeButtonDelegate;
    
    
}
