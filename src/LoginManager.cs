/*
 * Runs sign-in and sign-out against a game service through one persistent MonoBehaviour. It shows
 * an optional loading object while a request is pending and tells a caller by SendMessage when the
 * request ends. LoginCheck and LogOut store the caller's loading object, listener and method name
 * in fields, then either finish at once or wait for connect or disconnect events. Both event
 * handlers end in EndLoginWork, which hides the loader, sends the message, clears the stored
 * fields, then loads leaderboard info or hides the rank labels. Only one request's caller data is
 * held at a time, so a second call before the first ends overwrites it.
 */
using UnityEngine;
using SA.Common.Pattern;

public class LoginManager : MonoBehaviour {
    private static LoginManager _instance = null;
    /// <summary>
    /// Uses an existing LoginManager in the scene if there is one; otherwise it creates a new
    /// GameObject that survives scene loads.
    /// </summary>
    public static LoginManager Instance {
        get {
            if( null == _instance ) {
                _instance = FindObjectOfType( typeof( LoginManager ) ) as LoginManager;
                if( !_instance ) {
                    var obj = new GameObject();
                    obj.name = "LoginManager";
                    _instance = obj.AddComponent( typeof( LoginManager ) ) as LoginManager;
                    DontDestroyOnLoad( obj );
                }
            }
            return _instance;
        }
    }

    private bool    resetAdmob = false;
    private GameObject  loadingObject;
    private GameObject  eventListenerObject;
    private string  listenerFuncName;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Clears the stored request state without hiding the loader or calling the listener.
    /// </summary>
    public void Initialize ()
    { 
        resetAdmob         = false;
        loadingObject      = null;
        eventListenerObject = null;
        listenerFuncName    = string.Empty;
    }

    public void LoginCheck ( GameObject loadingObject = null, GameObject eventListenerObject = null, string listenerFuncName = "", bool resetAdmob = false )
    {
        this.resetAdmob = resetAdmob;
        this.loadingObject = loadingObject;
        this.eventListenerObject = eventListenerObject;
        this.listenerFuncName = listenerFuncName;

        // When offline, the request ends at once, and the listener is still called even though no
        // connection was tried.
        if ( Application.internetReachability == NetworkReachability.NotReachable ) {
            EndLoginWork ();
            return;
        }

        if ( UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED ) {
            if ( loadingObject != null ) {
                loadingObject.SetActive ( true );
            }

            UM_GameServiceManager.Instance.Connect     ();

            // Removing each handler before adding it keeps one subscription per handler, so
            // repeated calls fire EndLoginWork only once per event.
            UM_GameServiceManager.OnPlayerConnected    -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
            UM_GameServiceManager.OnPlayerConnected    += OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        }
        else {
            EndLoginWork ();
        }

    }


    public void LogOut ( GameObject loadingObject = null, GameObject eventListenerObject = null, string listenerFuncName = "" )
    {
        this.loadingObject      = loadingObject;
        this.eventListenerObject = eventListenerObject;
        this.listenerFuncName   = listenerFuncName;
        
        // When already disconnected or offline, EndLoginWork runs here and again in the else
        // branch below; the second run finds the listener cleared, so the message is sent only
        // once. Offline while connected, this run clears the loading object, so none is shown for
        // the disconnect that follows.
        if ( UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED ||
             Application.internetReachability == NetworkReachability.NotReachable ) {
            EndLoginWork ();
        }

        if ( UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED ) {
            if ( this.loadingObject != null ) {
                this.loadingObject.SetActive ( true );
            }
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
            UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
            UM_GameServiceManager.Instance.Disconnect();
        }
        else {
            EndLoginWork ();
        }
    }


    public void OnPlayerConnected()
    {
        // Cloud save is set up before EndLoginWork, so it is ready by the time the listener is
        // called.
        GameCloudSaveManager.Instance.Initialize ();

        EndLoginWork();
    }


    public void OnPlayerDisconnected()
    {
        EndLoginWork();
    }


    public void EndLoginWork ()
    {
        if ( loadingObject != null ) {
            loadingObject.SetActive ( false );
        }

        if ( eventListenerObject != null && 
            !string.IsNullOrEmpty ( listenerFuncName ) ) {
            // The listener gets this manager as its argument, and a listener without that method
            // raises no error.
            eventListenerObject.SendMessage ( listenerFuncName, this, SendMessageOptions.DontRequireReceiver );
        }

        resetAdmob = false;
        // Clearing after the send means a later EndLoginWork, such as one from a stray event,
        // hides nothing and sends nothing.
        loadingObject = null;
        eventListenerObject = null;
        listenerFuncName = string.Empty;

        if ( UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED ) {
            // The same remove-then-add step keeps the leaderboard callback from being registered
            // twice.
            UM_GameServiceManager.ActionLeaderboardsInfoLoaded -= SocialManager.Instance.OnLeaderBoardsInfoLoaded;
            UM_GameServiceManager.ActionLeaderboardsInfoLoaded += SocialManager.Instance.OnLeaderBoardsInfoLoaded;
            UM_GameServiceManager.Instance.LoadLeaderboardsInfo ();
        }
        else {
            // Without a connection there are no ranks to show, so both rank labels are hidden.
            Common.InGameManager.stageRankLabel.gameObject.SetActive    ( false );
            Common.InGameManager.infinityRankLabel.gameObject.SetActive ( false );
        }
    }
}
