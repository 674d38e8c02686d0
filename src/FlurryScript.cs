using UnityEngine;
using System.Diagnostics;


public class FlurryScript : MonoBehaviour{

    [Header("Flurry Settings")]
    [SerializeField]    
    string _androidApiKey = string.Empty;
    void Awake(){
    #if UNITY_ANDROID && !UNITY_EDITOR //example to insert proper api key for each plaform
        Analytics.FlurryAndroid.SetLogEnabled(true);
        Analytics.FlurryAndroid.Init (_androidApiKey);
        Analytics.FlurryAndroid.OnStartSession();
    #endif
    }
    [Conditional("UNITY_EDITOR")]//calls are only compiled in editor
    void Assert(bool condition, string message, Object context){
        if (condition)
            return;
        UnityEngine.Debug.LogError(message, context);
    }
    [Conditional("UNITY_EDITOR")]//calls are only compiled in editor
    void AssertNotNull(object target, string message, Object context){
    }

   
}
