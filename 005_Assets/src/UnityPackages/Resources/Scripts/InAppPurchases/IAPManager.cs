/*
 * A lazily created singleton that also lazily creates a single IAPAndroid as the current purchase
 * backend. Init skips the call when that backend already reports Inited. While a request is still
 * pending, the backend's own Init ignores the call.
 */
using Obravel.Logger;
using UnityEngine;

public class IAPManager {
    private IIAP _currentIap = null;
    private static IAPManager _instance = null;

    private IAPManager () {
    }

    public static IAPManager Instance {
        get {
            if (_instance == null) {
                _instance = new IAPManager();
            }
            return _instance;
        }
    }

    public void Init() {
        if (!Current.Inited) {
            Current.Init();
        }
    }

    public IIAP Current {
        get {
            if (_currentIap != null) {
                return _currentIap;
            }

            _currentIap = new IAPAndroid();
            return _currentIap;
        }
    }
}
