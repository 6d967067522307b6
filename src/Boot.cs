/*
 * Startup scene. It shows a localized welcome toast, then, unless devSkipDownload is set, starts
 * DataDownload and waits for it to finish, and finally loads the "Main" scene. Because Start is a
 * coroutine, the scene change waits for the download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using Supersonic;

public class Boot : MonoBehaviour
{
    private static Boot _instance;

    public bool devSkipDownload = false;

    public static Boot instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private IEnumerator Start()
    {

        ShowWelcomeToast();

        if (devSkipDownload)
        {
        }
        else
        {
            
            bool isLive = false;
            string bundleId = AndroidUtils.bundleid;
            // With AndroidUtils.bundleid as assigned there, this check is true.
            isLive = bundleId.Contains("com.valterix");
            DataDownload.instance.BeginDownload(isLive);

            yield return StartCoroutine(DataDownload.instance.WaitUntilCompleted());

            // Waits one more frame before the scene load.
            yield return null;
        }

        UnityEngine.Application.LoadLevel("Main");
    }

    private void ShowWelcomeToast()
    {
        string str = "Welcome";

        Example.lang lang = Example.GetLanguageEnum();

        // Any language not listed keeps "Welcome".
        switch (lang)
        {
            case Example.lang.FRENCH:
                str = "Bienvenue";
                break;
            case Example.lang.GERMAN:
                str = "Willkommen";
                break;
            case Example.lang.ITALIAN:
                str = "Benvenuto";
                break;
            case Example.lang.PORTUGUESE:
                str = "Bem vindo";
                break;            
            case Example.lang.RUSSIAN:
                str = "Добро пожаловать";
                break;            
            case Example.lang.SPANISH:
                str = "Bienvenido";
                break;
        }
        
        EtceteraAndroid.showToast(str, false);
    }
}
