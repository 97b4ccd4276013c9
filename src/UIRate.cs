using UnityEngine;

public class UIRate : MonoBehaviour {
    public MyButton yes;
    public MyButton no;

    /// <summary>
    /// Marks the rate prompt as shown once this component starts, and the flag persists in
    /// PlayerPrefs.
    /// </summary>
    void Start() {        
        HasShowRate = true;
    }

    void Update() {
        // Each click flag is reset so one press acts once; outside debug mode, yes also opens the
        // market.
        if (yes.isClick) {
            yes.isClick = false;
            gameObject.SetActiveRecursively(false);
            if (!GameController.isDebugMode) {
                GameController.currentActivity.Call("internalDirectToMarket");
            }
            UIController.instance.RateBack();
        }
        if (no.isClick) {
            no.isClick = false;
            gameObject.SetActiveRecursively(false);
            UIController.instance.RateBack();
        }
    }

    public static bool HasShowRate {
        get {
            return PlayerPrefs.GetInt("HasShowRate", 0) == 1;
        }
        // Any assignment, even false, stores 1.
        set {
            PlayerPrefs.SetInt("HasShowRate", 1);
        }
    }
    public void Show() {
        gameObject.SetActiveRecursively(true);
    }
}
